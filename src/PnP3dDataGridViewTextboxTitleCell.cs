/*
 * A plain text cell type that adds no behaviour beyond its own class.
 */
using System.Windows.Forms;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd
{
    public class PnP3dDataGridViewTextboxTitleCell : DataGridViewTextBoxCell
    {
        public PnP3dDataGridViewTextboxTitleCell() : base()
        {
        }
    }
}
