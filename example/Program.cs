// Example program: does the host's part for the library's property grid and menu button.
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.PlantInstance;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd.Example
{
    /// <summary>
    /// A menu button whose menu lists its Items, each menu item tagged with its item.
    /// </summary>
    public class ItemMenuButton : PnP3dMenuButton
    {
        /// <summary>
        /// Each argument becomes an entry of Items and a menu item whose text is its ToString and
        /// whose Tag is the entry itself. The menu tests show a tagged menu item selecting its tag
        /// and an untagged one being ignored.
        /// </summary>
        public ItemMenuButton(params object[] items)
        {
            Items.AddRange(items);
            m_Menu = new ContextMenuStrip();
            foreach (object item in Items)
            {
                m_Menu.Items.Add(item.ToString()).Tag = item;
            }
            // Subscribed only after m_Menu is assigned; the tests' MenuButton pairs the same two
            // steps whenever it sets a menu.
            m_Menu.ItemClicked += m_Menu_ItemClicked;
        }
    }

    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Adds the display text Pipe material for property Material of the Pipe table, which
            // the Material row further down names. In the stub, every part name shares one
            // PlantProject.
            PlantApplication.ProjectPart("Piping").OwnerPlantProject.GetStringTableReader()
                .AddLocalizedString(AppStringTableReader.StringTableType.PptableStrings, "Pipe", "Material", "Pipe material");

            Form form = new Form();
            form.Text = "PnP3dCommonUIMgd example";
            form.ClientSize = new Size(420, 330);

            // A property grid: name and value columns, no headers, names read-only.
            PropDataGridView grid = new PropDataGridView();
            grid.Dock = DockStyle.Fill;
            grid.ColumnHeadersVisible = false;
            grid.RowHeadersVisible = false;
            grid.AllowUserToAddRows = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.Columns.Add("Name", "Name");
            grid.Columns.Add("Value", "Value");
            grid.Columns[0].ReadOnly = true;

            BaseInfo owner = new BaseInfo { Name = "Pipe" };
            // A name starting SEPARATE_ with an empty type, like the painting test's SEPARATE_Geo
            // row, whose value cell that test expects painted in the theme's list hover colour.
            DataGridViewUtils.AddRow(grid, owner, new ParameterInfo("SEPARATE_Geometry", "Geometry", "", "", "", "", ""));
            DataGridViewUtils.AddRow(grid, owner, new ParameterInfo("L", "Length", "Length", "", "250", "Pick two points", "mm") { UseMouse = true });
            DataGridViewUtils.AddRow(grid, owner, new ParameterInfo("D", "Diameter", "Length", "", "100", "", "mm") { valueMode = true });
            DataGridViewRow angleRow = DataGridViewUtils.AddRow(grid, owner, new ParameterInfo("A", "Angle", "Angle", "", "45", "", ""));
            // A non-null Tag marks the row. The painting test expects such a row outlined in red
            // at its left edge, and the edit test expects an edit that changes the value to clear
            // the Tag.
            angleRow.Tag = "changed";
            DataGridViewUtils.AddRow(grid, owner, new ParameterInfo("I", "Insulated", "Bool", "0", "1", "", ""));
            // The pipe-separated Data lists the choices; the combo test edits such a cell through
            // an editable drop-down that does not add a chosen item twice.
            DataGridViewUtils.AddRow(grid, owner, new ParameterInfo("S", "Spec", "ComboBox", "CS150|CS300|SS150", "CS300", "", ""));
            DataGridViewUtils.AddRow(grid, owner, new ParameterInfo("E", "End type", "PickList", "Butt weld|Flanged|Threaded", "1", "", ""));
            // A "Button" parameter is left out: Mono's button cell refuses the FlatStyle that AddRow gives it.
            DataGridViewUtils.AddRow(grid, owner, new PropertyInfo { Name = "Material", Value = "Steel" }, "Pipe");
            DataGridViewUtils.AddButtonRow(grid, owner, "Ports", "Edit ports");
            grid.CellContentClick += (s, e) => Console.WriteLine("CellContentClick row {0} column {1}", e.RowIndex, e.ColumnIndex);
            grid.CellValueChanged += (s, e) => Console.WriteLine("CellValueChanged row {0}: {1}", e.RowIndex, grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);

            ItemMenuButton view = new ItemMenuButton("Plan", "Front", "Iso");
            view.Dock = DockStyle.Top;
            view.Height = 24;
            view.SelectedIndex = 0;
            // Subscribed after SelectedIndex is set, so the initial selection is not logged.
            view.SelectionChangeCommitted += (s, e) => Console.WriteLine("SelectionChangeCommitted: " + view.SelectedItem);

            // Mono paints the selection over the grid's own painting of read-only cells.
            form.Shown += delegate { grid.ClearSelection(); };
            // The filling grid is added before the top-docked button because docking is laid out
            // from the last control in the collection back to the first. The button therefore
            // takes the top strip and the grid fills what remains.
            form.Controls.Add(grid);
            form.Controls.Add(view);
            Application.Run(form);
        }
    }
}
