using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

using Autodesk.Windows.Palettes;
using PaletteTheme = Autodesk.Windows.Palettes.PaletteTheme;
using Autodesk.Windows.Themes;
using Autodesk.ProcessPower.HiPPI;
using Autodesk.ProcessPower.PnPCommonUIMgdCs;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd
{
    /// <summary>
    /// Class PnP3dMenuButton (member) Button that has additional members to create
    /// a button and combination drop-menu ui element.  This type is used where a button
    /// requires to exist within its own cell in a tablelayoutpanel so that it can match
    /// the size of the tablelayoutpanel's cell it resides in.  Clicking the button shows
    /// the context menu below it; clicking a menu item makes its tag the selected item.
    ///
    /// Code supports the theming aware button contents that can be displayed using the data member Text.
    /// The button text is displayed and self-draws to look like a ComboBox.
    /// </summary>

    public class PnP3dMenuButton : Button {

        #region Members

        // "Storage" for Items list for
        protected System.Collections.ArrayList m_Items;

        // "Storage" for SelectedItem property for
        protected object m_selectedItem;

        // control used to pop up items list
        protected ContextMenuStrip m_Menu;

        // add an event for notifying when the selected item changes
        public event EventHandler SelectionChangeCommitted;

        // override for OnPaint which renders the combo and drop-button
        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting starts at the control origin and covers the whole client area; the
            // drop-button part is a square whose side is the control height, on the right edge.
            int x = 0, y = 0, w = Width, h = Height;

            // Visual styles path draws with palette theme colours. The fallback below uses classic
            // control painting and ignores the theme.
            if (ComboBoxRenderer.IsSupported)
            {
                PaletteTheme Theme;
                Theme = ThemeManager.PaletteSettings.CurrentTheme;

                TextFormatFlags textFlags = TextFormatFlags.Left;
                textFlags |= TextFormatFlags.VerticalCenter;

                // The border pen is centred on each rectangle edge, so the rectangles are inset by
                // half the pen width (1 pixel) to keep the whole stroke inside the control.
                float borderPenWidth = 2;



                // Colours come from the palette theme as media colours and must be converted to
                // GDI colours before drawing.
                using (Pen borderPen = new System.Drawing.Pen(PnPCommonUtilClass.FromMediaColor(Theme.ComboBoxBorderColor), borderPenWidth))
                {
                    using (SolidBrush backgroundBrush = new System.Drawing.SolidBrush(PnPCommonUtilClass.FromMediaColor(Theme.ComboBoxBackgroundTopColor))) // entire buttonarea fill color
                    {
                        //left portion 
                        e.Graphics.FillRectangle(backgroundBrush, e.ClipRectangle);

                        // rect for Draw for the pop down button region - put combolike bounds around the textregion
                        Rectangle oTextRegion = new Rectangle(Convert.ToInt32(x + (borderPenWidth / 2)), Convert.ToInt32(y + (borderPenWidth / 2)),
                                            Convert.ToInt32(w - h - (borderPenWidth /2)), Convert.ToInt32(h - borderPenWidth)); //left margin adjust

                        //rect for Draw for the pop down button region - put combolike bounds around the buttonregion
                        Rectangle oButtonRegion = new Rectangle(Convert.ToInt32(x + w - h), Convert.ToInt32(y + (borderPenWidth / 2)),
                                            Convert.ToInt32(h - (borderPenWidth /2)), Convert.ToInt32(h - borderPenWidth)); //left margin adjust

                        // draw the borders around these regions the same way that combobox does - 
                        TextRenderer.DrawText(e.Graphics, Text, Font,
                            oTextRegion, PnPCommonUtilClass.FromMediaColor(Theme.ComboBoxTextColor), textFlags);
                        e.Graphics.DrawRectangle(borderPen, oTextRegion);
                        e.Graphics.DrawRectangle(borderPen, oButtonRegion);


                    }
                }

                // draw depending on theme , light or dark
                Image buttonbitmap;
                // The arrow image is chosen per theme so it contrasts with the themed background.
                if (Theme.IsDark)
                {
                    buttonbitmap = HiPPiUtils.GetBitmap("RCDATA_ICO_DARK_ARROW_DOWN_16");
                }
                else
                {
                    buttonbitmap = HiPPiUtils.GetBitmap("RCDATA_ICO_LIGHT_ARROW_DOWN_16");
                }

                // center the arrow bitmap in the button drop button region.
                x = x + w - h + (h - buttonbitmap.Width) / 2;
                // Example: a control 24 high with a 16 pixel arrow gives an offset of (24 - 16) /
                // 2 = 4, both inside the button square and from the top.
                y = (h - buttonbitmap.Height) / 2;

                Rectangle dest = new Rectangle(x, y, buttonbitmap.Width, buttonbitmap.Height);

                // draw it
                e.Graphics.DrawImage(buttonbitmap, dest);

            }
            else
            {
                // The classic path draws the button part one pixel wider than w - h so it overlaps
                // the combo button edge and leaves no gap.
                ButtonState state = (Enabled) ? ButtonState.Normal : ButtonState.Inactive;
                ControlPaint.DrawComboButton(e.Graphics, x + w - h, y, h, h, state);

                ControlPaint.DrawButton(e.Graphics, x, y, w - h + 1, h, state);
                Size sz = e.Graphics.MeasureString(Text, Font).ToSize();
                // The text is indented by a tenth of the height. Example: a height of 30 gives a 3
                // pixel indent.
                int d = h / 10;

                Rectangle rect;
                Brush foreBrush = new SolidBrush(ForeColor);

                rect = new Rectangle(x + d, y + sz.Height / 2 - 1, w - d - h, sz.Height);
                e.Graphics.DrawString(Text, Font, foreBrush, rect);
                foreBrush.Dispose();
            }
        }

        // override for OnClick, to show the context menu with a click of the button
        protected override void OnClick(EventArgs e)
        {

            // The menu opens at the button's bottom-left corner. m_Menu must be assigned before
            // the first click, because it is never created here.
            this.m_Menu.Show(this, 0, this.Height);
            
        }

        #endregion // Members

        #region Properties

        /// <summary>
        /// Property Items: property that allows adding items to a combobox
        /// </summary>
        ///
        public virtual System.Collections.ArrayList Items
        {
            get
            {
                // Items is created on first access, so it is never null for callers.
                if (m_Items == null)
                {
                    m_Items = new System.Collections.ArrayList();
                }
                return m_Items;
            }
        }

        /// <summary>
        /// The event is raised only when a menu is attached, so a button without a menu raises no
        /// selection event.
        /// </summary>
        public virtual void OnSelectionChangeCommitted()
        {
            // check for the right sort of delegate, and the current menu is set, then invoke it
            if (SelectionChangeCommitted != null && m_Menu != null)
            {
                SelectionChangeCommitted(this, new EventArgs());
            }
        }
        /// <summary>
        /// Property SelectedItem: the item within the combobox currently checked
        /// </summary>
        ///
        public virtual object SelectedItem
        {
            get
            {
                return m_selectedItem;
            }
            set
            {
                // Set value by putting the value into the member
                m_selectedItem = value;

                // display the value in  control
                Text = (value != null) ? value.ToString() : string.Empty;

                // Every assignment raises the event, even when the value is the same or null,
                // including assignments made through SelectedIndex.
                OnSelectionChangeCommitted();
            }
        }

        /// <summary>
        /// Property: SelectedIndex 
        /// </summary>
        ///
    
        public virtual int SelectedIndex
        {
            get
            {
                // Returns -1 both when nothing is selected and when the selected object is not in
                // Items.
                if (m_selectedItem == null)
                    return -1;
                else
                    return Items.IndexOf(m_selectedItem);
            }
            set
            {
                // check the bounding conditions
                if (value < 0 || value >= Items.Count)
                {
                    // An index out of range clears the selection instead of throwing, and still
                    // raises the change event.
                    SelectedItem = null;
                }
                else
                {
                    // otherwise pick the item from the list of submenu items and try to select it
                    SelectedItem = Items[value];
                }
            }
        }

        #endregion // Properties

        #region Methods


        /// <summary>
        /// Menu items without a tag are ignored, so they can act as captions or separators that
        /// never change the selection.
        /// </summary>
        protected void m_Menu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag != null)
            {
                SelectedItem = e.ClickedItem.Tag;
            }
        }

        #endregion Methods
    }
}
