/*
 * Hosts a text box and a square button in a panel so that a DataGridView cell can be edited as
 * text with a side button. The grid drives it through IDataGridViewEditingControl: it sets the
 * grid and row, applies the cell style and reads the formatted value from the text box. When the
 * text box is validated with unsaved edits, the text is written into the grid's current cell and
 * the cell is marked dirty. Button clicks are forwarded to whatever delegate is assigned to
 * ButtonClicked.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd
{
    public class PnP3dDataGridViewLengthEditControl : Panel, IDataGridViewEditingControl
    {
        public delegate void ButtonClickedHandler(object sender, EventArgs e);

        private DataGridView dataGridView;
        /// <summary>
        /// Row index assigned by the grid through EditingControlRowIndex; it is only stored and
        /// returned.
        /// </summary>
        private int rowIndex = 0;

        private TextBox m_textBox;
        private Button m_button;
        private ToolTip m_buttonTooltip;
        /// <summary>
        /// Target of button clicks, set by the owner through ButtonClicked.
        /// </summary>
        private ButtonClickedHandler m_buttonClicked;

        public PnP3dDataGridViewLengthEditControl()
        {
            this.BorderStyle = BorderStyle.None;
            m_textBox = new TextBox();
            // Starts one pixel above the panel's top edge, and OnResize changes only its size, so
            // this offset stays.
            m_textBox.Location = new Point(0,0 - 1);
            // Neither child is a tab stop; focus reaches the text box through OnGotFocus instead.
            m_textBox.TabStop = false;
            // The cell is updated on validation rather than on each keystroke, once per edit.
            m_textBox.Validated += new EventHandler(m_textBox_Validated);

            m_button = new Button();
            m_button.TabStop = false;
            m_button.ImageAlign = ContentAlignment.MiddleCenter;
            m_button.FlatStyle = FlatStyle.Flat;
            m_button.Click += new EventHandler(m_button_Click);

            this.Controls.Add(m_textBox);
            this.Controls.Add(m_button);

            m_buttonTooltip = new ToolTip();
        }

        public object Value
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

        public override string Text
        {
            get
            {
                return this.m_textBox.Text;
            }
            set
            {
                this.m_textBox.Text = value;
                // Marking the text box modified makes EditingControlValueChanged true and lets the
                // next validation push the text into the cell.
                this.m_textBox.Modified = true;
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

        public ButtonClickedHandler ButtonClicked
        {
            set
            {
                this.m_buttonClicked = value;
            }
            get
            {
                return this.m_buttonClicked;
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
            // The button is a square whose side equals the panel height, placed at the right edge,
            // and the text box takes the remaining width. For a 120x20 panel, the button is 20x20
            // at x=100 and the text box is 100x20.
            int ButtonSize = this.Size.Height;
            int TextBoxSize = this.Size.Width - ButtonSize;

            m_textBox.Size = new Size(TextBoxSize, ButtonSize);
            m_button.Location = new Point(TextBoxSize, 0);
            m_button.Size = new Size(ButtonSize, ButtonSize);

            base.OnResize(eventargs);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Focus that arrives at the panel is handed to the text box so typing goes straight
            // into it; the base handler is not called.
            m_textBox.Focus();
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
            // The style goes to the panel as well as the text box so the panel area around the
            // text box matches the cell.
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
            // modifiers, since they are stripped first; Shift+Left becomes Left and is kept. Any
            // other key goes to the grid whenever the grid asks for it.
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
                // Mirrors the text box's Modified flag, which typing or the Text setter sets, so
                // the grid sees user edits.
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
            // Forwards the click, with the button as sender, to the delegate set through
            // ButtonClicked.
            ButtonClicked.Invoke(sender,e);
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
    }
}
