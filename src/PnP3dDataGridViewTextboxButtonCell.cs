/*
 * A text cell that carries an image and a nullable acquire-or-override mode, and is edited through
 * PnP3dDataGridViewTextboxButtonControl. When editing starts, it copies its mode, image, disabling
 * flag, tag and value into the editor and hooks the editor's menu callbacks to its own handlers;
 * detaching unhooks them. Choosing a menu item stores the new mode and icon on the cell and raises
 * a value-changed event at the cell's position.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd
{
    public class PnP3dDataGridViewTextboxButtonCell : DataGridViewTextBoxCell
    {
        private bool m_canDisabled;
        /// <summary>
        /// Null means no mode is chosen, true means acquire and false means override.
        /// </summary>
        private bool? m_isAcquire;
        private Image m_buttonImage;

        public Image ButtonImage
        {
            get
            {
                return m_buttonImage;
            }
            set
            {
                m_buttonImage = value;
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

        public bool? IsAcquire
        {
            get
            {
                return m_isAcquire;
            }
            set
            {
                m_isAcquire = value;
            }
        }

        public override Type EditType
        {
            get
            {
                return typeof(PnP3dDataGridViewTextboxButtonControl);
            }
        }

        private void AcquireItemClicked(object sender, EventArgs e)
        {
            // Runs when the editor's acquire menu item is picked; the stored state and icon let
            // the next edit session start in acquire mode.
            IsAcquire = true;
            ButtonImage = HiPPI.HiPPiUtils.GetBitmap("RCDATA_ICO_ACQUIRINGMODE_16");
            DataGridViewCellEventArgs eventargs = new DataGridViewCellEventArgs(this.ColumnIndex, this.RowIndex);
            this.RaiseCellValueChanged(eventargs);
        }

        private void OverrideItemClicked(object sender, EventArgs e)
        {
            IsAcquire = false;
            ButtonImage = HiPPI.HiPPiUtils.GetBitmap("RCDATA_ICO_LOCALMODE_16");
            DataGridViewCellEventArgs eventargs = new DataGridViewCellEventArgs(this.ColumnIndex, this.RowIndex);
            this.RaiseCellValueChanged(eventargs);
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            PnP3dDataGridViewTextboxButtonControl editor = this.DataGridView.EditingControl as PnP3dDataGridViewTextboxButtonControl;
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            // The handlers are bound to this cell, so a shared editor reports menu choices to the
            // cell currently being edited.
            editor.AcquireItemClicked = new PnP3dDataGridViewTextboxButtonControl.AcquireItemClickedHandler(AcquireItemClicked);
            editor.OverrideItemClicked = new PnP3dDataGridViewTextboxButtonControl.OverrideItemClickedHandler(OverrideItemClicked);
            editor.CanDisabled = CanDisabled;
            // Setting the state also enables or disables the editor's text box, depending on
            // CanDisabled.
            editor.IsAcuqireState = IsAcquire;
            editor.ButtonImage = ButtonImage;
            editor.Tag = this.Tag;

            // With a null state both menu items are unchecked.
            if (editor.IsAcuqireState == true)
            {
                editor.AcquireToolStripMenuItem.Checked = true;
                editor.OverrideModeToolStripMenuItem.Checked = false;
            }
            else if(editor.IsAcuqireState == false)
            {
                editor.AcquireToolStripMenuItem.Checked = false;
                editor.OverrideModeToolStripMenuItem.Checked = true;
            }
            else
            {
                editor.AcquireToolStripMenuItem.Checked = false;
                editor.OverrideModeToolStripMenuItem.Checked = false;
            }
            // The value is set last; a null cell value becomes an empty string in the editor.
            editor.Value = this.Value;
        }

        public override void DetachEditingControl()
        {
            PnP3dDataGridViewTextboxButtonControl editor = this.DataGridView.EditingControl as PnP3dDataGridViewTextboxButtonControl;
            // Clearing the callbacks stops a reused editor from reporting menu clicks to this cell
            // after its edit ends.
            editor.AcquireItemClicked = null;
            editor.OverrideItemClicked = null;
            base.DetachEditingControl();
        }
    }
}
