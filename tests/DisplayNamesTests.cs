/*
 * Checks two lookups that read the host: display names taken from the Piping project's string
 * table, with fallbacks, and the system variables that decide whether the Iso and Ortho commands
 * may run.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.PlantInstance;
using Xunit;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd.Tests
{
    public class DisplayNamesTests : HostState
    {
        [Fact]
        public void NamesComeFromThePipingStringTableOrFallBack()
        {
            AppStringTableReader table = PlantApplication.ProjectPart("Piping").OwnerPlantProject.GetStringTableReader();
            // A null property name registers the table's own name. A table or property with no
            // entry, or with an empty one, falls back to the name asked for.
            table.AddLocalizedString(AppStringTableReader.StringTableType.PptableStrings, "Pipe", null, "Rohr");
            table.AddLocalizedString(AppStringTableReader.StringTableType.PptableStrings, "Pipe", "Size", "Größe");
            table.AddLocalizedString(AppStringTableReader.StringTableType.PptableStrings, "Pipe", "Blank", "");
            Assert.Equal("Rohr", DisplayNames.FindTableName("Pipe"));
            Assert.Equal("Größe", DisplayNames.FindPropertyName("Pipe", "Size"));
            Assert.Equal("Valve", DisplayNames.FindTableName("Valve"));
            Assert.Equal("Blank", DisplayNames.FindPropertyName("Pipe", "Blank"));
        }
    }

    public class IsoOrthoUtilsTests : HostState
    {
        [Fact]
        public void SystemVariablesDecideWhetherIsoAndOrthoMayRun()
        {
            // SetBooleanSystemVar reports whether the variable exists. CommandCanBeExecuted
            // compares command names case-sensitively, so iso is refused even while ISOTBEDITOR is
            // 1.
            Assert.True(IsoOrthoUtils.SetBooleanSystemVar("ISOTBEDITOR", 1));
            Assert.True(IsoOrthoUtils.CommandCanBeExecuted("Iso"));
            Assert.False(IsoOrthoUtils.CommandCanBeExecuted("iso"));
            Assert.False(IsoOrthoUtils.CommandCanBeExecuted("Ortho"));
            Assert.True(IsoOrthoUtils.SetBooleanSystemVar("ISOTBEDITOR", 0));
            Assert.False(IsoOrthoUtils.CommandCanBeExecuted("Iso"));
            Assert.False(IsoOrthoUtils.SetBooleanSystemVar("NOSUCHVAR", 1));
        }
    }
}
