/*
 * A DataGridView editing control: a panel holding a borderless text box and a flat button that
 * opens a two-item menu for choosing acquire or override mode. Before editing, the owning cell
 * sets the mode, image, disabling flag, tag and callbacks. Picking a menu item updates the button
 * image, the check marks and the mode, then invokes the matching callback so the cell can store
 * the choice. With CanDisabled set, acquire mode disables the text box. Text edits reach the
 * current cell when the text box is validated with its Modified flag set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.ProcessPower.PnP3dCommonUIMgd.Properties;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd
{
    public class PnP3dDataGridViewTextboxButtonControl : Panel, IDataGridViewEditingControl
    {
        public delegate void AcquireItemClickedHandler(object sender, EventArgs e);
        public delegate void OverrideItemClickedHandler(object sender, EventArgs e);

        /// <summary>
        /// The grid and row index are set by the DataGridView through the interface properties
        /// below.
        /// </summary>
        private DataGridView dataGridView;
        private int rowIndex = 0;

        private TextBox m_textBox;
        public Button m_button;
        private ToolTip m_buttonTooltip;
        /// <summary>
        /// Opened beside the button on a left click, and also attached as the button's context menu
        /// so a right click shows it too.
        /// </summary>
        private ContextMenuStrip m_ContextMenuStrip;
        private ToolStripMenuItem m_acquireToolStripMenuItem;
        private ToolStripMenuItem m_overrideModeToolStripMenuItem;

        private AcquireItemClickedHandler m_acquireItemClicked;
        private OverrideItemClickedHandler m_overrideItemClicked;
        private bool m_canDisabled = false;
        /// <summary>
        /// Null means no mode is chosen; the setter also decides whether the text box is enabled.
        /// </summary>
        private bool? m_isAcquireState;

        public PnP3dDataGridViewTextboxButtonControl()
        {
            this.BorderStyle = BorderStyle.None;
            m_textBox = new TextBox();
            // Initial position only; OnResize moves the text box to a vertically centred position.
            m_textBox.Location = new Point(0,0 - 1);
            m_textBox.TabStop = false;
            m_textBox.BorderStyle = BorderStyle.None;
            m_textBox.Validated += new EventHandler(m_textBox_Validated);

            m_button = new Button();
            m_button.TabStop = false;
            m_button.ImageAlign = ContentAlignment.MiddleCenter;
            m_button.FlatStyle = FlatStyle.Flat;
            // A zero border makes the flat button show only its image.
            m_button.FlatAppearance.BorderSize=0;
            m_button.Click += new EventHandler(m_button_Click);

            m_ContextMenuStrip = new ContextMenuStrip();
            m_acquireToolStripMenuItem = new ToolStripMenuItem();
            m_overrideModeToolStripMenuItem = new ToolStripMenuItem();

            m_acquireToolStripMenuItem.Image = HiPPI.HiPPiUtils.GetBitmap("RCDATA_ICO_ACQUIRINGMODE_16");
            m_overrideModeToolStripMenuItem.Image = HiPPI.HiPPiUtils.GetBitmap("RCDATA_ICO_LOCALMODE_16");
            m_acquireToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
            m_overrideModeToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
            m_acquireToolStripMenuItem.Text = Resources.IDS_ACQUIRE_DIAMETER_ITEM;
            m_overrideModeToolStripMenuItem.Text = Resources.IDS_OVERRIDE_DIAMETER_ITEM;
            m_ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { m_acquireToolStripMenuItem, m_overrideModeToolStripMenuItem });
            // The check margin leaves room for the check marks that show the current mode.
            m_ContextMenuStrip.ShowCheckMargin = true;
            m_ContextMenuStrip.Size = new System.Drawing.Size(218, 70);

            m_acquireToolStripMenuItem.Click += new EventHandler(m_acquireToolStripMenuItem_Clicked);
            m_overrideModeToolStripMenuItem.Click += new EventHandler(m_overrideModeToolStripMenuItem_Clicked);

            m_button.ContextMenuStrip = m_ContextMenuStrip;

            this.Controls.Add(m_textBox);
            this.Controls.Add(m_button);

            m_buttonTooltip = new ToolTip();
            m_canDisabled = false;
        }

        public object Value
        {
            get
            {
                return this.m_textBox.Text;
            }
            set
            {
                // Null becomes an empty string, so a cell with no value opens with an empty text
                // box.
                this.m_textBox.Text = value == null ? string.Empty : value.ToString();
            }
        }

        public Image ButtonImage
        {
            get
            {
                return this.m_button.Image;
            }
            set
            {
                this.m_button.Image = value;
            }
        }

        /// <summary>
        /// Exposed so the cell can set check marks when it initializes the editor. Assigning a new
        /// item only replaces the field; the menu keeps its original item and click wiring.
        /// </summary>
        public ToolStripMenuItem AcquireToolStripMenuItem
        {
            get
            {
                return this.m_acquireToolStripMenuItem;
            }
            set
            {
                this.m_acquireToolStripMenuItem = value;
            }
        }

        public ToolStripMenuItem OverrideModeToolStripMenuItem
        {
            get
            {
                return this.m_overrideModeToolStripMenuItem;
            }
            set
            {
                this.m_overrideModeToolStripMenuItem = value;
            }
        }

        public override string Text
        {
            get
            {
                return this.m_textBox.Text;
            }
            set
            {
                this.m_textBox.Text = value;
                // Setting Modified lets the next validation copy this text into the cell.
                this.m_textBox.Modified = true;
            }
        }

        public bool CanDisabled
        {
            get
            {
                return m_canDisabled;
            }
            set
            {
                m_canDisabled = value;
            }
        }

        public bool? IsAcuqireState
        {
            get
            {
                return m_isAcquireState;
            }
            set
            {
                m_isAcquireState = value;
                // Equals(true) on a bool? is true only for a stored true, so null and false both
                // leave the box enabled; true with CanDisabled false also leaves it enabled.
                if (m_isAcquireState.Equals(true) && CanDisabled)
                {
                    this.m_textBox.Enabled = false;
                }
                else
                {
                    this.m_textBox.Enabled = true;
                }
            }
        }

        public AcquireItemClickedHandler AcquireItemClicked
        {
            set
            {
                m_acquireItemClicked = value;
            }
            get
            {
                return m_acquireItemClicked;
            }
        }

        public OverrideItemClickedHandler OverrideItemClicked
        {
            set
            {
                m_overrideItemClicked = value;
            }
            get
            {
                return m_overrideItemClicked;
            }
        }

        public string ToolTip
        {
            get
            {
                return m_buttonTooltip.GetToolTip(this.m_button);
            }
            set
            {
                m_buttonTooltip.SetToolTip(this.m_button,value);
            }
        }

        protected override void OnResize(EventArgs eventargs)
        {
            int ButtonSize = this.Size.Height;
            int TextBoxSize = this.Size.Width - ButtonSize;

            m_textBox.Size = new Size(TextBoxSize, ButtonSize);
            // The text box is centred vertically using its height after sizing. For a 24-pixel
            // panel and a 20-pixel text box, the offset is (24-20)/2 = 2.
            m_textBox.Location = new Point(0, (ButtonSize - m_textBox.Height) / 2);
            m_button.Location = new Point(TextBoxSize, 0);
            m_button.Size = new Size(ButtonSize, ButtonSize);

            base.OnResize(eventargs);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Focus moves into the text box and all text is selected, so typing replaces the
            // current value.
            m_textBox.Focus();
            m_textBox.SelectAll();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Notify the DataGridView that the contents of the cell have changed.
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
            // Writes to the grid's current cell, the one being edited, rather than to a cell
            // looked up by row index.
            EditingControlDataGridView.CurrentCell.Value = Value;

            base.OnTextChanged(e);
        }

        // Implements the IDataGridViewEditingControl.EditingControlFormattedValue 
        // property.
        public object EditingControlFormattedValue
        {
            get
            {
                return this.m_textBox.Text;
            }
            set
            {
                this.m_textBox.Text = value.ToString();
            }
        }

        // Implements the IDataGridViewEditingControl.GetEditingControlFormattedValue method.
        public object GetEditingControlFormattedValue(
            DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        // Implements the IDataGridViewEditingControl.ApplyCellStyleToEditingControl method.
        public void ApplyCellStyleToEditingControl(
            DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
            this.m_textBox.Font = dataGridViewCellStyle.Font;
            this.m_textBox.ForeColor = dataGridViewCellStyle.ForeColor;
            this.m_textBox.BackColor = dataGridViewCellStyle.BackColor;
            this.ForeColor = dataGridViewCellStyle.ForeColor;
            this.BackColor = dataGridViewCellStyle.BackColor;
        }

        // Implements the IDataGridViewEditingControl.EditingControlRowIndex property.
        public int EditingControlRowIndex
        {
            get
            {
                return rowIndex;
            }
            set
            {
                rowIndex = value;
            }
        }

        // Implements the IDataGridViewEditingControl.EditingControlWantsInputKey method.
        public bool EditingControlWantsInputKey(
            Keys key, bool dataGridViewWantsInputKey)
        {
            // Let the TextBox handle the input if it is focused
            Keys strippedkey = key & Keys.KeyCode;

            // Let the TextBox handle the input if it is focused
            if (strippedkey == Keys.End || strippedkey == Keys.Home || strippedkey == Keys.Left || strippedkey == Keys.Right)
                return true;
            // Home, End, Left and Right stay in the text box for caret movement, even with
            // modifiers, since they are stripped first; any other key goes to the grid whenever
            // the grid asks for it.
            return !dataGridViewWantsInputKey;
        }

        // Implements the IDataGridViewEditingControl.PrepareEditingControlForEdit method.
        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        // Implements the IDataGridViewEditingControl
        // .RepositionEditingControlOnValueChange property.
        public bool RepositionEditingControlOnValueChange
        {
            get
            {
                return false;
            }
        }

        // Implements the IDataGridViewEditingControl
        // .EditingControlDataGridView property.
        public DataGridView EditingControlDataGridView
        {
            get
            {
                return dataGridView;
            }
            set
            {
                dataGridView = value;
            }
        }

        // Implements the IDataGridViewEditingControl
        // .EditingControlValueChanged property.
        public bool EditingControlValueChanged
        {
            get
            {
                return m_textBox.Modified;
            }
            set
            {
                m_textBox.Modified = value;
            }
        }

        // Implements the IDataGridViewEditingControl
        // .EditingPanelCursor property.
        public Cursor EditingPanelCursor
        {
            get
            {
                return base.Cursor;
            }
        }

        private void m_button_Click(object sender, EventArgs e)
        {
            // Show menu for window mode
            Point pt = new Point( m_button.Location.X + m_button.Width, m_button.Location.Y);
            // Convert parent control point to screen point
            pt = PointToScreen(pt);

            // Opens at the button's top-right corner, converted from panel to screen coordinates,
            // so the menu appears to the right of the button. For a button at (96,0) that is 24
            // wide, the panel point is (120,0).
            m_ContextMenuStrip.Show(pt);
        }

        private void m_textBox_Validated(object sender, EventArgs e)
        {
            // Pushes only when the text was changed, so leaving an untouched cell does not mark
            // the grid dirty.
            if (this.m_textBox.Modified == true)
            {
                OnTextChanged(e);
            }
        }

        private void m_acquireToolStripMenuItem_Clicked(object sender, EventArgs e)
        {
            // Image, state and check marks are updated before the callback, so the cell's handler
            // runs with the editor already in acquire mode; the state change may also disable the
            // text box.
            m_button.Image = HiPPI.HiPPiUtils.GetBitmap("RCDATA_ICO_ACQUIRINGMODE_16");
            IsAcuqireState = true;

            m_acquireToolStripMenuItem.Checked = true;
            m_overrideModeToolStripMenuItem.Checked = false;
            // The cell assigns this callback in InitializeEditingControl and clears it on detach.
            AcquireItemClicked.Invoke(sender, e);
        }

        private void m_overrideModeToolStripMenuItem_Clicked(object sender, EventArgs e)
        {
            m_button.Image = HiPPI.HiPPiUtils.GetBitmap("RCDATA_ICO_LOCALMODE_16");
            // Any state other than true enables the text box, so switching to override always
            // makes it editable again.
            IsAcuqireState = false;
            
            m_acquireToolStripMenuItem.Checked = false;
            m_overrideModeToolStripMenuItem.Checked = true;
            OverrideItemClicked.Invoke(sender, e);
        }
    }
}
