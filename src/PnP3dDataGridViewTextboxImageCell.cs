/*
 * A text cell that carries a bitmap, starting with the acquiring-mode icon, and keeps that bitmap
 * when the grid clones the cell.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd
{
    public class PnP3dDataGridViewTextboxImageCell : DataGridViewTextBoxCell
    {
        Bitmap imageValue;

        public PnP3dDataGridViewTextboxImageCell() : base()
        {
            imageValue = HiPPI.HiPPiUtils.GetBitmap("RCDATA_ICO_ACQUIRINGMODE_16");
        }

        public Bitmap Image
        {
            get
            {
                return imageValue;
            }
            set
            {
                imageValue = value;
            }
        }

        public override object Clone()
        {
            // The bitmap is assigned onto the clone here, so the clone and the original share the
            // same Bitmap object.
            PnP3dDataGridViewTextboxImageCell cell = (PnP3dDataGridViewTextboxImageCell)base.Clone();
            cell.Image = Image;
            return cell;
        }
    }
}
