/*
 * Checks the property grid, the two value editors and the menu button through Windows Forms; the
 * three test classes derive from HostState. Grid rows come from DataGridViewUtils.AddRow under one
 * BaseInfo owner, into grids made by DataGridViewUtilsTests.NewGrid. The grid tests follow an
 * edited value back into its PropertyInfo, and read painted colours back out of a bitmap. The
 * editor tests reach their text box and button by index in Controls. The menu-button tests reach
 * the protected menu through small nested subclasses.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.HiPPI;
using Autodesk.ProcessPower.PnPCommonUIMgdCs;
using Autodesk.Windows.Themes;
using Xunit;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd.Tests
{
    public class PropDataGridViewTests : HostState
    {
        /// <summary>
        /// The owner that every row in these tests is added under.
        /// </summary>
        private readonly BaseInfo m_owner = new BaseInfo { Name = "Pipe" };

        [Fact]
        public void EndingAnEditWritesThePropertyBackAndClearsTheRowMarkOnlyWhenChanged()
        {
            using (Form form = new Form())
            {
                PropDataGridView grid = DataGridViewUtilsTests.NewGrid();
                form.Controls.Add(grid);
                form.Show();
                PropertyInfo prp = new PropertyInfo { Name = "Mat", Value = "Steel" };
                DataGridViewRow row = DataGridViewUtils.AddRow(grid, m_owner, prp);
                row.Tag = "mark";
                // Makes the value cell (column 1) current, so BeginEdit edits the value and not
                // the name.
                grid.CurrentCell = row.Cells[1];

                // A first edit ended without typing leaves the value unchanged, so the row keeps
                // its mark.
                Assert.True(grid.BeginEdit(true));
                grid.EndEdit();
                Assert.Equal("mark", row.Tag);

                // A second edit that types a new value writes it into PropertyInfo.Value and
                // clears the row's mark.
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl.Text = "Iron";
                grid.EndEdit();
                Assert.Equal("Iron", prp.Value);
                Assert.Null(row.Tag);
            }
        }

        [Fact]
        public void EditableComboDoesNotAddAChosenListItemAgain()
        {
            using (Form form = new Form())
            {
                PropDataGridView grid = DataGridViewUtilsTests.NewGrid();
                form.Controls.Add(grid);
                form.Show();
                Assert.NotNull(form.BindingContext); // made first, else Mono's rebind ends the edit
                ParameterInfo par = new ParameterInfo("P", "Param", "ComboBox", "A|B", "A", "", "");
                DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)DataGridViewUtils.AddRow(grid, m_owner, par).Cells[1];
                grid.CurrentCell = cell;

                Assert.True(grid.BeginEdit(true));
                // A ComboBox parameter is edited through a DropDown combo, so text can also be
                // typed.
                Assert.Equal(ComboBoxStyle.DropDown, ((ComboBox)grid.EditingControl).DropDownStyle);
                ((ComboBox)grid.EditingControl).SelectedItem = "B";
                grid.EndEdit();
                Assert.Equal("B", cell.Value);
                // Picking B, which is already listed, leaves the list as A, B with no second B.
                Assert.Equal(new object[] { "A", "B" }, cell.Items.Cast<object>());
            }
        }

        /// <summary>
        /// Samples the first four pixels from the row's left edge on its middle line; with a row at
        /// X 0, Y 44, height 22, it reads (0..3, 55) and passes if any of them is exactly red.
        /// </summary>
        private static bool RedAtLeftEdge(Bitmap bitmap, Rectangle row)
        {
            return Enumerable.Range(row.X, 4).Any(x => bitmap.GetPixel(x, row.Y + row.Height / 2).ToArgb() == Color.Red.ToArgb());
        }

        [Fact]
        public void PaintsReadOnlyTitleAndImageCellsAndOutlinesMarkedRowsInRed()
        {
            PropDataGridView grid = DataGridViewUtilsTests.NewGrid();
            grid.Size = new Size(200, 100);
            grid.ColumnHeadersVisible = grid.RowHeadersVisible = true;
            grid.Columns[0].ReadOnly = true;
            DataGridViewUtils.AddRow(grid, m_owner, new ParameterInfo("SEPARATE_Geo", "Geometry", "", "", "", "", ""));
            DataGridViewUtils.AddRow(grid, m_owner, new ParameterInfo("D", "Diameter", "Length", "", "100", "", "") { valueMode = true });
            DataGridViewUtils.AddRow(grid, m_owner, new ParameterInfo("A", "Angle", "Angle", "", "45", "", "")).Tag = "mark";
            // Gives the grid a handle without a form before it is drawn into the bitmap.
            grid.CreateControl();
            // Without this, the current cell's selection colour could cover the sampled pixels.
            grid.ClearSelection();

            using (Bitmap bitmap = new Bitmap(grid.Width, grid.Height))
            {
                grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, grid.Size));
                var theme = ThemeManager.PaletteSettings.CurrentTheme;
                // The arguments are column then row: the title row's value cell, and the name cell
                // of the Diameter row in the read-only column. Pixels three in from each corner
                // avoid the grid lines.
                Rectangle title = grid.GetCellDisplayRectangle(1, 0, false);
                Rectangle readOnly = grid.GetCellDisplayRectangle(0, 1, false);
                Assert.Equal(PnPCommonUtilClass.FromMediaColor(theme.ListBoxHoverBackgroundTopColor).ToArgb(), bitmap.GetPixel(title.X + 3, title.Y + 3).ToArgb());
                Assert.Equal(PnPCommonUtilClass.FromMediaColor(theme.MenuBackgroundColor).ToArgb(), bitmap.GetPixel(readOnly.X + 3, readOnly.Y + 3).ToArgb());
                // Only row 2 carries a Tag, so only it should be outlined in red.
                Assert.True(RedAtLeftEdge(bitmap, grid.GetRowDisplayRectangle(2, false)));
                Assert.False(RedAtLeftEdge(bitmap, grid.GetRowDisplayRectangle(1, false)));
            }
            // The expected length is 16 times DpiY/96, rounded by Convert.ToInt32 to the nearest
            // even on a tie; at 120 DPI that is 16 × 1.25 = 20.
            Assert.Equal(Convert.ToInt32(16 * HiPPiUtils.GetMonitorDpiYScale(IntPtr.Zero)), grid.HippiScaleControlLength(16));
        }
    }

    public class EditorControlTests : HostState
    {
        [Fact]
        public void LengthEditorButtonCallsButtonClickedAndTheValueReachesTheTextBox()
        {
            using (Form form = new Form())
            {
                PnP3dDataGridViewLengthEditControl editor = new PnP3dDataGridViewLengthEditControl();
                form.Controls.Add(editor);
                form.Show();
                int clicks = 0;
                editor.ButtonClicked = delegate { clicks++; };
                ((Button)editor.Controls[1]).PerformClick();
                Assert.Equal(1, clicks);

                TextBox textBox = (TextBox)editor.Controls[0];
                // Setting Value fills the text box without setting EditingControlValueChanged.
                editor.Value = "12.5";
                Assert.Equal("12.5", textBox.Text);
                Assert.False(editor.EditingControlValueChanged);
                // Setting Text fills the text box and does set EditingControlValueChanged.
                editor.Text = "30";
                Assert.Equal("30", textBox.Text);
                Assert.True(editor.EditingControlValueChanged);
            }
        }

        [Fact]
        public void ModeMenuItemsSetTheStateChecksAndImageAndCallTheirHandler()
        {
            // Not put on a form; PerformClick on the menu items works without one.
            PnP3dDataGridViewTextboxButtonControl editor = new PnP3dDataGridViewTextboxButtonControl();
            string called = null;
            editor.AcquireItemClicked = delegate { called = "acquire"; };
            editor.OverrideItemClicked = delegate { called = "override"; };

            editor.AcquireToolStripMenuItem.PerformClick();
            Assert.Equal("acquire", called);
            Assert.True(editor.IsAcuqireState);
            Assert.True(editor.AcquireToolStripMenuItem.Checked);
            Assert.False(editor.OverrideModeToolStripMenuItem.Checked);
            // Assert.Same holds because the stub GetBitmap keeps one bitmap per name.
            Assert.Same(HiPPiUtils.GetBitmap("RCDATA_ICO_ACQUIRINGMODE_16"), editor.ButtonImage);

            editor.OverrideModeToolStripMenuItem.PerformClick();
            Assert.Equal("override", called);
            Assert.False(editor.IsAcuqireState);
            Assert.False(editor.AcquireToolStripMenuItem.Checked);
            Assert.True(editor.OverrideModeToolStripMenuItem.Checked);
            Assert.Same(HiPPiUtils.GetBitmap("RCDATA_ICO_LOCALMODE_16"), editor.ButtonImage);
        }

        [Fact]
        public void CanDisabledDisablesTheTextOnlyInAcquireMode()
        {
            PnP3dDataGridViewTextboxButtonControl editor = new PnP3dDataGridViewTextboxButtonControl();
            Control textBox = editor.Controls[0];
            // Acquire state alone leaves the text box enabled while CanDisabled is false.
            editor.IsAcuqireState = true;
            Assert.True(textBox.Enabled);
            // With CanDisabled on, acquire state disables the text box, and null or false enable
            // it again.
            editor.CanDisabled = true;
            editor.IsAcuqireState = true;
            Assert.False(textBox.Enabled);
            editor.IsAcuqireState = null;
            Assert.True(textBox.Enabled);
            editor.IsAcuqireState = false;
            Assert.True(textBox.Enabled);
        }
    }

    public class PnP3dMenuButtonTests : HostState
    {
        /// <summary>
        /// Exposes the protected OnItemClicked, so a click on a menu item can be raised without the
        /// user.
        /// </summary>
        private class Menu : ContextMenuStrip
        {
            public void ClickItem(ToolStripItem item)
            {
                OnItemClicked(new ToolStripItemClickedEventArgs(item));
            }
        }

        /// <summary>
        /// Exposes m_Menu; the setter also hooks the base class's item handler, as ItemMenuButton's
        /// constructor does.
        /// </summary>
        private class MenuButton : PnP3dMenuButton
        {
            public Menu Menu
            {
                get { return (Menu)m_Menu; }
                set { m_Menu = value; m_Menu.ItemClicked += m_Menu_ItemClicked; }
            }
        }

        [Fact]
        public void SelectedIndexPicksAnItemAndShowsIt()
        {
            MenuButton button = new MenuButton();
            button.Items.AddRange(new object[] { "Plan", "Iso" });
            int commits = 0;
            button.SelectionChangeCommitted += delegate { commits++; };

            // An index in range selects the item and shows its text, and raises no
            // SelectionChangeCommitted.
            button.SelectedIndex = 1;
            Assert.Equal("Iso", button.SelectedItem);
            Assert.Equal("Iso", button.Text);
            Assert.Equal(1, button.SelectedIndex);
            Assert.Equal(0, commits);

            // Once a menu is set, index 2 is out of range for two items: the selection clears to
            // null, empty text and -1, and one commit is raised.
            button.Menu = new Menu();
            button.SelectedIndex = 2;
            Assert.Null(button.SelectedItem);
            Assert.Equal(string.Empty, button.Text);
            Assert.Equal(-1, button.SelectedIndex);
            Assert.Equal(1, commits);
        }

        [Fact]
        public void MenuItemsSelectTheirTagAndUntaggedItemsAreIgnored()
        {
            using (Form form = new Form())
            {
                MenuButton button = new MenuButton();
                button.Items.Add("Iso");
                button.Menu = new Menu();
                ToolStripItem caption = button.Menu.Items.Add("Views");
                ToolStripItem iso = button.Menu.Items.Add("Iso");
                iso.Tag = "Iso";
                form.Controls.Add(button);
                form.Show();
                int commits = 0;
                button.SelectionChangeCommitted += delegate { commits++; };

                // Clicking the button opens its menu.
                button.PerformClick();
                Assert.True(button.Menu.Visible);
                // The caption item has no Tag, so clicking it selects nothing and commits nothing.
                button.Menu.ClickItem(caption);
                Assert.Equal(0, commits);
                Assert.Null(button.SelectedItem);
                // The Iso item's Tag matches Items[0], so index 0 is selected and one commit is
                // raised.
                button.Menu.ClickItem(iso);
                Assert.Equal(1, commits);
                Assert.Equal(0, button.SelectedIndex);
                button.Menu.Close();
            }
        }
    }
}
