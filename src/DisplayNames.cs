/*
 * Looks up localized display names for piping table and property keys in the project's string
 * table, falling back to the key itself when no entry is found. Both methods fetch the Piping
 * project part on each call; one looks up a table name, the other a property within a table.
 */
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.PlantInstance;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd
{
    public class DisplayNames
    {
        public static string FindTableName(string name)
        {
            Project proj = PlantInstance.PlantApplication.ProjectPart("Piping");
            string outstr = null;

            // just ptable name, no embedded map name
            proj.OwnerPlantProject.GetStringTableReader().FindLocalizedString(Autodesk.ProcessPower.Common.AppStringTableReader.StringTableType.PptableStrings, name, out outstr);
            // A null or empty result means no localized entry, so the raw name is shown instead.
            if (string.IsNullOrEmpty(outstr))
            {
                outstr = name;
            }

            return outstr;
        }

        public static string FindPropertyName(string tableName, string propName)
        {
            Project proj = PlantInstance.PlantApplication.ProjectPart("Piping");
            string outstr = null;

            proj.OwnerPlantProject.GetStringTableReader().FindLocalizedString(Autodesk.ProcessPower.Common.AppStringTableReader.StringTableType.PptableStrings, tableName, propName, out outstr);
            // Same fallback as for tables: with no entry for this table and property pair, the raw
            // property name is returned.
            if (string.IsNullOrEmpty(outstr))
            {
                outstr = propName;
            }
            return outstr;
        }
    }
}
