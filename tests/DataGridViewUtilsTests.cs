/*
 * Checks how DataGridViewUtils turns parameters and properties into two-column grid rows: which
 * cell class holds the value for each parameter type, and what the name cell shows and carries as
 * Tag and tooltip. It also checks which inputs give no row at all, separator and button rows, and
 * the plain text cell used when a distance format is given. Each test adds rows to its own fresh
 * grid and inspects the returned row, with cell 0 for the name and cell 1 for the value.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.AcPp3dObjectsUtils;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.HiPPI;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PlantInstance;
using Xunit;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd.Tests
{
    public class DataGridViewUtilsTests : HostState
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with an empty grid; the
        /// zero row count checked for rejected inputs depends on that.
        /// </summary>
        private readonly DataGridView m_grid = NewGrid();
        private readonly BaseInfo m_owner = new BaseInfo { Name = "Pipe" };

        /// <summary>
        /// With AllowUserToAddRows off the grid holds no blank new-row, so Rows.Count counts only
        /// the rows that were added.
        /// </summary>
        internal static PropDataGridView NewGrid()
        {
            PropDataGridView grid = new PropDataGridView();
            grid.ColumnHeadersVisible = false;
            grid.RowHeadersVisible = false;
            grid.AllowUserToAddRows = false;
            grid.Columns.Add("Name", "Name");
            grid.Columns.Add("Value", "Value");
            return grid;
        }

        /// <summary>
        /// Adds one parameter row and returns its value cell; UseMouse and valueMode select the
        /// button variants.
        /// </summary>
        private DataGridViewCell ValueCell(string type, string data, string value, bool useMouse = false, bool? valueMode = null)
        {
            ParameterInfo par = new ParameterInfo("P", "Param", type, data, value, "", "") { UseMouse = useMouse, valueMode = valueMode };
            return DataGridViewUtils.AddRow(m_grid, m_owner, par).Cells[1];
        }

        [Fact]
        public void AddRowPicksTheValueCellForEachParameterKind()
        {
            // An editable combo keeps a value that is missing from its list by appending it, so C
            // becomes a third item after A and B.
            DataGridViewCell combo = ValueCell("ComboBox", "A|B", "C");
            Assert.IsType<PnP3dDataGridViewEditableComboBoxCell>(combo);
            Assert.Equal(new object[] { "A", "B", "C" }, ((DataGridViewComboBoxCell)combo).Items.Cast<object>());
            Assert.Equal("C", combo.Value);
            Assert.IsType<PnP3dDataGridViewEditableComboBoxCell>(ValueCell("ComboBoxIntAllowZero", "1|2", "2"));

            // A PickList value is an index into its list: 2 shows Z while GetCellValue still
            // returns the index. Text that is not a number shows the first item, while an index
            // out of range gives no row, as tested below.
            DataGridViewCell pick = ValueCell("PickList", "X|Y|Z", "2");
            Assert.IsType<PnP3dDataGridViewComboBoxCell>(pick);
            Assert.Equal("Z", pick.Value);
            Assert.Equal("2", DataGridViewUtils.GetCellValue(pick));
            Assert.Equal("X", ValueCell("PickList", "X|Y|Z", "abc").Value);

            // With an empty value the check box takes 1, which is the data string passed here.
            DataGridViewCell flag = ValueCell("Bool", "1", "");
            Assert.IsType<DataGridViewCheckBoxCell>(flag);
            Assert.Equal("1", flag.Value);

            DataGridViewTextBoxCell text = (DataGridViewTextBoxCell)ValueCell("Text", "", "hello");
            Assert.IsType<DataGridViewTextBoxCell>(text);
            Assert.Equal("hello", text.Value);
            Assert.Equal(508, text.MaxInputLength);

            // Length values are normalised on the way in, so 12.50 shows as 12.5.
            DataGridViewCell length = ValueCell("Length", "", "12.50", useMouse: true);
            Assert.IsType<PnP3dDataGridViewLengthCell>(length);
            Assert.NotNull(((PnP3dDataGridViewLengthCell)length).ButtonImage);
            Assert.Equal("12.5", length.Value);

            // A valueMode of true turns the value cell into an acquire-mode button and the name
            // cell into an image cell; false gives local mode even without UseMouse. Assert.Same
            // expects GetBitmap to return one object for each resource name.
            PnP3dDataGridViewTextboxButtonCell acquired = (PnP3dDataGridViewTextboxButtonCell)ValueCell("Length", "", "100", useMouse: true, valueMode: true);
            Assert.True(acquired.IsAcquire);
            Assert.Same(HiPPiUtils.GetBitmap("RCDATA_ICO_ACQUIRINGMODE_16"), acquired.ButtonImage);
            Assert.IsType<PnP3dDataGridViewTextboxImageCell>(acquired.OwningRow.Cells[0]);
            PnP3dDataGridViewTextboxButtonCell local = (PnP3dDataGridViewTextboxButtonCell)ValueCell("Length", "", "100", valueMode: false);
            Assert.False(local.IsAcquire);
            Assert.Same(HiPPiUtils.GetBitmap("RCDATA_ICO_LOCALMODE_16"), local.ButtonImage);
        }

        [Fact]
        public void AddRowTagsTheCellsAndNamesThemWithTooltips()
        {
            ParameterInfo par = new ParameterInfo("Len", "Length", "Length", "", "5", "Pipe length", "");
            DataGridViewRow row = DataGridViewUtils.AddRow(m_grid, m_owner, par);
            Assert.Same(m_owner, row.Cells[0].Tag);
            Assert.Same(par, row.Cells[1].Tag);
            Assert.Equal("Length", row.Cells[0].Value);
            // The tooltip is the display name, a blank line and then the description, and both
            // cells carry it.
            Assert.Equal("Length\n\nPipe length", row.Cells[0].ToolTipText);
            Assert.Equal("Length\n\nPipe length", row.Cells[1].ToolTipText);

            // Passing false shows the internal name, unless the display name starts with @, which
            // forces the display name and strips the @.
            Assert.Equal("Len", DataGridViewUtils.AddRow(m_grid, m_owner, par, false).Cells[0].Value);
            par.DisplayName = "@Forced";
            Assert.Equal("Forced", DataGridViewUtils.AddRow(m_grid, m_owner, par, false).Cells[0].Value);

            // Without a parameter the tooltip is just the owner's own tooltip, or empty when it
            // has none.
            Assert.Equal("Only tip", DataGridViewUtils.MakeTooltip(new BaseInfo { Tooltip = "Only tip" }, null));
            Assert.Equal(string.Empty, DataGridViewUtils.MakeTooltip(new BaseInfo(), null));
        }

        [Fact]
        public void HiddenParametersAndPickListIndexesOutOfRangeGiveNoRow()
        {
            // A hidden parameter or property, or a PickList index outside the list, makes AddRow
            // return null without adding a row.
            Assert.Null(DataGridViewUtils.AddRow(m_grid, m_owner, new ParameterInfo("H", "", "Text", "", "x", "", "") { Hidden = true }));
            Assert.Null(DataGridViewUtils.AddRow(m_grid, m_owner, new ParameterInfo("P", "", "PickList", "X|Y", "2", "", "")));
            Assert.Null(DataGridViewUtils.AddRow(m_grid, m_owner, new ParameterInfo("P", "", "PickList", "X|Y", "-1", "", "")));
            Assert.Null(DataGridViewUtils.AddRow(m_grid, m_owner, new PropertyInfo { Name = "H", Hidden = true }));
            Assert.Equal(0, m_grid.Rows.Count);
        }

        [Fact]
        public void SeparatorRowsGetTwoReadOnlyTitleCells()
        {
            // A name starting with SEPARATE_ makes a title row, with both cells read-only title
            // cells and the display name as the title.
            DataGridViewRow row = DataGridViewUtils.AddRow(m_grid, m_owner, new ParameterInfo("SEPARATE_Geo", "Geometry", "Text", "", "x", "", ""));
            Assert.Equal("Geometry", row.Cells[0].Value);
            Assert.All(row.Cells.Cast<DataGridViewCell>(), c => Assert.True(c is PnP3dDataGridViewTextboxTitleCell && c.ReadOnly));
        }

        [Fact]
        public void AddRowWithAUnitFormatMakesALengthTextCellInThatFormat()
        {
            ProjectUnits.CurrentLinearUnit = (int)Units.uEnglish;
            ParameterInfo par = new ParameterInfo("L", "Length", "Length", "", "30", "", "");
            // A distance format replaces the value cell with plain text in that format, so 30
            // inches shows in Engineering as 2'-6.0000", and the name cell shows the internal
            // name. With UseMouse set, the length cell is kept.
            DataGridViewRow row = DataGridViewUtils.AddRow(m_grid, m_owner, par, DistanceUnitFormat.Engineering);
            Assert.IsType<DataGridViewTextBoxCell>(row.Cells[1]);
            Assert.Equal("2'-6.0000\"", row.Cells[1].Value);
            Assert.Equal("L", row.Cells[0].Value);
            par.UseMouse = true;
            Assert.IsType<PnP3dDataGridViewLengthCell>(DataGridViewUtils.AddRow(m_grid, m_owner, par, DistanceUnitFormat.Decimal).Cells[1]);
        }

        [Fact]
        public void PropertyRowsShowTheDisplayNameOrTheClassPropertyName()
        {
            // Without a class name the row shows DisplayName; with Valve it shows the string
            // table's entry for Valve and Mat.
            PlantApplication.ProjectPart("Piping").OwnerPlantProject.GetStringTableReader()
                .AddLocalizedString(AppStringTableReader.StringTableType.PptableStrings, "Valve", "Mat", "Valve material");
            PropertyInfo prp = new PropertyInfo { Name = "Mat", DisplayName = "Material", Value = "Steel" };
            DataGridViewRow row = DataGridViewUtils.AddRow(m_grid, m_owner, prp);
            Assert.Equal("Material", row.Cells[0].Value);
            Assert.Equal("Steel", row.Cells[1].Value);
            Assert.Same(prp, row.Cells[1].Tag);
            Assert.Equal("Valve material", DataGridViewUtils.AddRow(m_grid, m_owner, prp, "Valve").Cells[0].Value);
        }

        [Fact]
        public void AddButtonRowAddsALabelAndAButton()
        {
            // The label cell is tagged with the owner, as in a parameter row, and the button cell
            // shows the given text.
            DataGridViewRow row = DataGridViewUtils.AddButtonRow(m_grid, m_owner, "Ports", "Edit");
            Assert.Equal("Ports", row.Cells[0].Value);
            Assert.Same(m_owner, row.Cells[0].Tag);
            Assert.IsType<DataGridViewButtonCell>(row.Cells[1]);
            Assert.Equal("Edit", row.Cells[1].Value);
        }
    }
}
