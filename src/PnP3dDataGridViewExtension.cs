/*
 * Builds two-cell DataGridView rows, a name cell and a value cell, from parameter and property
 * descriptions, and reads edited values back. The kind of value cell follows the parameter's type:
 * an editable or fixed combo box, a button, a check box, or a text cell formatted through
 * Converter.FormatValue. Name cells carry the owner in Tag, and most value cells carry their
 * parameter or property, so handlers can find what a cell belongs to. GetCellValue turns a
 * pick-list choice back into its index. The custom cells switch a combo to free typing and attach
 * a pick button whose click is raised as CellContentClick.
 */
using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.HiPPI;
using Autodesk.ProcessPower.PnP3dCommonUIMgd.Properties;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd
{
    public class DataGridViewUtils
    {
        /// <summary>
        /// Cap on the number of characters typed into text value cells.
        /// </summary>
        const int kMaxInputLength = 508;

        /// <summary>
        /// Uses DisplayName for the name cell when it is set.
        /// </summary>
        public static DataGridViewRow AddRow(DataGridView view, BaseInfo owner, ParameterInfo par)
        { 
            return AddRow(view, owner, par, true);
        }

        /// <summary>
        /// Joins the name and bi.Tooltip with a blank line, so "Size" and "Nominal size" give
        /// "Size\n\nNominal size". Either one alone is used as is, and neither gives an empty
        /// string. A null or empty dname falls back to bi.DisplayName.
        /// </summary>
        public static string MakeTooltip(BaseInfo bi, string dname)
        {
            string retValue = string.Empty;
            if (string.IsNullOrEmpty(dname))
            {
                dname = bi.DisplayName;
            }
            bool bHasDname = !string.IsNullOrEmpty(dname);
            bool bHasTooltip = !String.IsNullOrEmpty(bi.Tooltip);
            if (bHasDname && bHasTooltip)
			{
                retValue = string.Format("{0}\n\n{1}", dname, bi.Tooltip);
            }
            else if (bHasDname)
            {
                retValue = dname;
            }
            else if (bHasTooltip)
            {
                retValue = bi.Tooltip;
            }
            return retValue;
        }

        /// <summary>
        /// Returns the added row. Returns null when the parameter is hidden or no value cell could
        /// be built, and in that case nothing is added to the view.
        /// </summary>
        public static DataGridViewRow AddRow(DataGridView view, BaseInfo owner, ParameterInfo par, bool bUseDisplayName)
        {
            if (par.IsHidden()) return null;

            DataGridViewRow row = null;
            DataGridViewCell valueCell = null;
            if (par.isTypeComboBox() || par.isTypeComboBoxIntAllowZero())
            {
                // The current value is added to the items when missing, since a combo cell's value
                // has to be one of its items to display. This cell also lets the user type new
                // entries.
                PnP3dDataGridViewEditableComboBoxCell cb = new PnP3dDataGridViewEditableComboBoxCell();
                cb.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                cb.Items.AddRange(par.Data.Split('|'));
                if (par.Value != null && !cb.Items.Contains(par.Value))
                    cb.Items.Add(par.Value);
                cb.Value = par.Value;
                cb.Tag = par;
                valueCell = cb;
            }
            else if (par.isTypePickList())
            {
                // For pick lists, Value holds an index into the '|'-separated Data. Non-numeric
                // Value falls back to index 0, and an index outside the list builds no cell and so
                // no row. With Data "A|B|C", Value "1" shows "B", while Value "5" adds nothing.
                if (par.Data == null) return row;
                string[] _items = par.Data.Split('|');
                int _index = 0;
                try
                {
                    _index = Convert.ToInt32(par.Value);
                }
                catch
                {
                    _index = 0;
                }

                if (_items.Length != 0 && _index >= 0 && _items.Length > _index)
                {
                    PnP3dDataGridViewComboBoxCell cb = new PnP3dDataGridViewComboBoxCell();
                    cb.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                    cb.Items.AddRange(_items);
                    cb.Value = _items[_index];
                    cb.Tag = par;
                    valueCell = cb;
                }
            }
            else if (par.isTypeButton())
            {
                DataGridViewButtonCell bc = new DataGridViewButtonCell();
                bc.FlatStyle = FlatStyle.Popup;

                System.Windows.Forms.DataGridViewCellStyle tempCellStyle = new DataGridViewCellStyle();

                // Chooses the caption. Without Data the Value is shown; with Data, a non-empty
                // Value shows "..." and an empty one shows Data.
                if (string.IsNullOrEmpty(par.Data))
                {
                    bc.Value = par.Value;
                }
                else if (!string.IsNullOrEmpty(par.Value))
                {
                    bc.Value = "...";
                }
                else
                {
                    bc.Value = par.Data;
                }
                bc.Tag = par;
                bc.Style = tempCellStyle;
                valueCell = bc;
            }
            else if (par.isTypeBool())
            {
                DataGridViewCheckBoxCell bc = new DataGridViewCheckBoxCell();
                // The check box stores the strings "0" and "1" to match the parameter's text
                // values; an empty Value takes Data as its initial state.
                bc.FalseValue = "0";
                bc.TrueValue = "1";
                bc.Value = (string.IsNullOrEmpty(par.Value) ? par.Data : par.Value);
                bc.Tag = par;
                valueCell = bc;
            }
            else //typeRead
            {
                DataGridViewTextBoxCell tbc = null;
                // A pick button is offered when the parameter accepts mouse input.
                if (par.UseMouse)
                {
                    tbc = new PnP3dDataGridViewLengthCell();
                    PnP3dDataGridViewLengthCell lengthCell = (PnP3dDataGridViewLengthCell)tbc;
                    lengthCell.ButtonImage = Resources.pick_a_point_16x16;
                }
                else
                {
                    tbc = new DataGridViewTextBoxCell();
                }
                // A parameter with valueMode gets a mode button cell instead, replacing the cell
                // chosen above; its icon shows whether valueMode is true.
                if (par.valueMode != null)
                {
                    PnP3dDataGridViewTextboxButtonCell modeCell = new PnP3dDataGridViewTextboxButtonCell();
                    modeCell.IsAcquire = par.valueMode;
                    modeCell.CanDisabled = par.Tag;
                    if (modeCell.IsAcquire == true)
                    {
                        modeCell.ButtonImage = HiPPiUtils.GetBitmap("RCDATA_ICO_ACQUIRINGMODE_16");
                    }
                    else
                    {
                        modeCell.ButtonImage = HiPPiUtils.GetBitmap("RCDATA_ICO_LOCALMODE_16");
                    }
                    tbc = modeCell;
                }
                // FormatValue can rewrite par.Value while validating it.
                tbc.Value = Converter.FormatValue(par);
                tbc.Tag = par;
                tbc.MaxInputLength = kMaxInputLength;
                valueCell = tbc;
            }
            if (valueCell != null)
            {
                // A DisplayName starting with '@' is always used without the '@', even when
                // bUseDisplayName is false, so "@Size" gives "Size". Other display names are used
                // only when bUseDisplayName is true; otherwise Name is used.
                string dname = par.Name;
                if (!string.IsNullOrEmpty(par.DisplayName))
                {
                    if (par.DisplayName[0] == '@')
                    {
                        dname = par.DisplayName.Substring(1);
                    }
                    else if (bUseDisplayName)
                    {
                        dname = par.DisplayName;
                    }
                }
                string tipstr = MakeTooltip(par, dname);
                // Cloning RowTemplate gives the new row the grid's row settings.
                row = (view.RowTemplate.Clone() as DataGridViewRow);
                DataGridViewTextBoxCell keyCell = null;
                // Name cells use an image cell for parameters with valueMode and a title cell for
                // names starting with "SEPARATE_".
                if (par.valueMode != null)
                {
                    keyCell = new PnP3dDataGridViewTextboxImageCell();
                }
                else if (par.Name.StartsWith("SEPARATE_"))
                {
                    keyCell = new PnP3dDataGridViewTextboxTitleCell();
                }
                else
                {
                    keyCell = new DataGridViewTextBoxCell();

                }
                keyCell.Value = dname;
                keyCell.Tag = owner;

                valueCell.ToolTipText = tipstr;
                keyCell.ToolTipText = tipstr;
                // Separator rows show a read-only title cell in place of the value cell built
                // above, so they carry no editable value and no parameter Tag.
                if (par.Name.StartsWith("SEPARATE_"))
                {
                    PnP3dDataGridViewTextboxTitleCell valueCellTitleCell = new PnP3dDataGridViewTextboxTitleCell();
                    row.Cells.AddRange(new DataGridViewCell[] { keyCell, valueCellTitleCell });
                    row.Cells[0].ReadOnly = true; 
                    row.Cells[1].ReadOnly = true; 
                }
                else
                {
                    row.Cells.AddRange(new DataGridViewCell[] { keyCell, valueCell });
                }
                
                view.Rows.Add(row);
            }
            return row;
        }

        /// <summary>
        /// Builds a text-cell row whatever the parameter type and formats lengths in UnitFormat.
        /// Only an '@'-prefixed DisplayName replaces Name, and the name cell is always a plain text
        /// cell. Returns null only for hidden parameters.
        /// </summary>
        public static DataGridViewRow AddRow(DataGridView view, BaseInfo owner, ParameterInfo par, DistanceUnitFormat UnitFormat)
        {
            if (par.IsHidden()) return null;

            DataGridViewRow row = null;
            DataGridViewCell valueCell = null;
            DataGridViewTextBoxCell tbc = null;
            if (par.UseMouse)
            {
                tbc = new PnP3dDataGridViewLengthCell();
                PnP3dDataGridViewLengthCell lengthCell = (PnP3dDataGridViewLengthCell)tbc;
                lengthCell.ButtonImage = Resources.pick_a_point_16x16;
            }
            else
            {
                tbc = new DataGridViewTextBoxCell();
            }
            tbc.Value = Converter.FormatValue(par,UnitFormat);
            tbc.Tag = par;
            tbc.MaxInputLength = kMaxInputLength;
            valueCell = tbc;
         
            if (valueCell != null)
            {
                string dname = par.Name;
                if (!string.IsNullOrEmpty(par.DisplayName))
                {
                    if (par.DisplayName[0] == '@')
                    {
                        dname = par.DisplayName.Substring(1);
                    }
                }
                string tipstr = MakeTooltip(par, dname);
                row = (view.RowTemplate.Clone() as DataGridViewRow);
                DataGridViewTextBoxCell keyCell = new DataGridViewTextBoxCell();
                keyCell.Value = dname;
                keyCell.Tag = owner;
                valueCell.ToolTipText = tipstr;
                keyCell.ToolTipText = tipstr;
                row.Cells.AddRange(new DataGridViewCell[] { keyCell, valueCell });
                view.Rows.Add(row);
            }
            return row;
        }

        public static DataGridViewRow AddRow(DataGridView view, BaseInfo owner, PropertyInfo prp)
        {
            return AddRow(view, owner, prp, string.Empty);
        }

        /// <summary>
        /// The name comes from prp.ToString(), or from DisplayNames for that class when classname
        /// is given. The value is shown raw, without FormatValue.
        /// </summary>
        public static DataGridViewRow AddRow(DataGridView view, BaseInfo owner, PropertyInfo prp, string classname)
        {
            if (prp.IsHidden()) return null;

            string tipstr = MakeTooltip(prp, null);

            DataGridViewTextBoxCell keyCell = new DataGridViewTextBoxCell();
            if (string.IsNullOrEmpty(classname))
            {
                keyCell.Value = prp.ToString();
            }
            else
            {
                keyCell.Value = DisplayNames.FindPropertyName(classname, prp.Name);
            }
            keyCell.Tag = owner;

            keyCell.ToolTipText = tipstr;

            DataGridViewTextBoxCell valueCell = new DataGridViewTextBoxCell();
            valueCell.Value = prp.Value;
            valueCell.Tag = prp;

            valueCell.ToolTipText = tipstr;
            valueCell.MaxInputLength = kMaxInputLength;

            DataGridViewRow row = view.RowTemplate.Clone() as DataGridViewRow;
            row.Cells.AddRange(new DataGridViewCell[] { keyCell, valueCell });

            view.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// The button cell carries no Tag, unlike parameter rows. System control colors give it the
        /// look of a standard button.
        /// </summary>
        public static DataGridViewRow AddButtonRow(DataGridView view, BaseInfo owner, string label, string buttonText)
        {
            DataGridViewTextBoxCell keyCell = new DataGridViewTextBoxCell();
            keyCell.Value = label;
            keyCell.Tag = owner;

            DataGridViewButtonCell valueCell = new DataGridViewButtonCell();
            DataGridViewCellStyle btnStyle = new DataGridViewCellStyle();
            btnStyle.BackColor = System.Drawing.SystemColors.Control;
            btnStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            valueCell.Value = buttonText;
            valueCell.Style = btnStyle;

            DataGridViewRow row = view.RowTemplate.Clone() as DataGridViewRow;
            row.Cells.AddRange(new DataGridViewCell[] { keyCell, valueCell });

            view.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// For pick-list combos, returns the index of the chosen item as text, the inverse of
        /// AddRow: "B" in A|B|C gives "1", and an item not in the list gives "-1". Other cells, the
        /// editable combo included, return their value's text, or an empty string for null.
        /// </summary>
        public static string GetCellValue(DataGridViewCell cell)
        {
            PnP3dDataGridViewComboBoxCell cmb = cell as PnP3dDataGridViewComboBoxCell;
            if (cmb != null)
            {
                return Convert.ToString(cmb.Items.IndexOf(cmb.Value));
            }
            return cell.Value != null ? cell.Value.ToString() : "";
        }

    }

    /// <summary>
    /// Fixed-choice combo cell drawn flat, used for pick lists.
    /// </summary>
    public class PnP3dDataGridViewComboBoxCell : DataGridViewComboBoxCell
    {
        public PnP3dDataGridViewComboBoxCell()
        {
            FlatStyle = FlatStyle.Flat;
        }

        /// <summary>
        /// Always reports DropDownList.
        /// </summary>
        public ComboBoxStyle DropDownStyle
        {
            get { return ComboBoxStyle.DropDownList; }
        }
    }

    /// <summary>
    /// Combo cell that accepts typed text as well as listed items.
    /// </summary>
    public class PnP3dDataGridViewEditableComboBoxCell : DataGridViewComboBoxCell
    {
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // The editing control is looked up before the base call configures it, then switched
            // to DropDown so that text can be typed.
            DataGridViewComboBoxEditingControl cb = DataGridView.EditingControl as DataGridViewComboBoxEditingControl;

            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            cb.DropDownStyle = ComboBoxStyle.DropDown;
        }
        public override void DetachEditingControl()
        {
            // Typed text that is not yet among the items is added and made the value, since a
            // combo cell's value has to be one of its items. The control is read before the base
            // detach.
            DataGridViewComboBoxEditingControl cb = DataGridView.EditingControl as DataGridViewComboBoxEditingControl;
            base.DetachEditingControl();

            if (!Items.Contains(cb.Text))
            {
                Items.Add(cb.Text);
                Value = cb.Text;
            }
        }
    }

    /// <summary>
    /// Text cell whose editor carries a pick button; a click on that button is reported as a
    /// content click on this cell.
    /// </summary>
    public class PnP3dDataGridViewLengthCell : DataGridViewTextBoxCell
    {
        Image m_buttonImage;

        public Image ButtonImage
        {
            get { return m_buttonImage; }
            set { m_buttonImage = value; }
        }

        /// <summary>
        /// Tells the grid which editing control to host when this cell is edited.
        /// </summary>
        public override Type EditType
        {
            get
            {
                return typeof(PnP3dDataGridViewLengthEditControl);
            }
        }

        /// <summary>
        /// Raises CellContentClick with this cell's column and row, so the grid's handlers see a
        /// press of the pick button as a click on this cell.
        /// </summary>
        void ButtonClicked(object sender, EventArgs e)
        {
            RaiseCellContentClick(new DataGridViewCellEventArgs(ColumnIndex, RowIndex));
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Each time editing starts, hands the click handler, icon, parameter Tag, tooltip and
            // current value to the editing control.
            PnP3dDataGridViewLengthEditControl tb = this.DataGridView.EditingControl as PnP3dDataGridViewLengthEditControl;

            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            tb.ButtonClicked = this.ButtonClicked;
            tb.ButtonImage = this.ButtonImage;
            tb.Tag = this.Tag;
            tb.ToolTip = Resources.IDS_GETDISTANCE_TOOLTIP;
            tb.Value = this.Value;
        }

        /// <summary>
        /// Clears the click handler before detaching, since the grid can reuse the same editing
        /// control for other cells of this type.
        /// </summary>
        public override void DetachEditingControl()
        {
            (DataGridView.EditingControl as PnP3dDataGridViewLengthEditControl).ButtonClicked = null;
            base.DetachEditingControl();
        }
    }
}
