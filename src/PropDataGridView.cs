/*
 * Extends the WinForms grid and wraps Autodesk task dialogs for the piping and plant UI.
 * PropDataGridView paints read-only cells itself with colors from the current palette theme, bolds
 * title cells and puts a DPI-scaled image at the right end of image cells. It writes edited cell
 * values back into a PropertyInfo held in the cell's Tag and outlines in red each row whose Tag is
 * set; an edit that changes a value clears that row Tag, so the outline is gone on the next paint.
 * TaskDialogs holds static methods that build a dialog from a keyed entry of a XAML resource
 * dictionary, pass in text values, set the main window icon, show it owned by a control or the
 * AutoCAD main window, and mostly turn exceptions into a default result.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.HiPPI;
using Autodesk.Windows.Themes;
using Autodesk.Windows.Palettes;

using Autodesk.ProcessPower.PnPCommonUIMgdCs;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd
{
    #region PropDataGridView
    /// <summary>
    /// Grid whose three event handlers are hooked in the constructor, so a plain new instance
    /// already has the custom painting and edit handling; no virtual On methods are overridden.
    /// </summary>
    public class PropDataGridView : DataGridView
    {
        #region Constructor
        public PropDataGridView()
        {
            // RowPostPaint draws the red row outline after the row's own painting, and CellEndEdit
            // clears the row Tag that outline depends on.
            this.RowPostPaint += new DataGridViewRowPostPaintEventHandler(PropDataGridView_RowPostPaint);
            this.CellEndEdit += new DataGridViewCellEventHandler(PropDataGridView_CellEndEdit);
            this.CellPainting += new DataGridViewCellPaintingEventHandler(PropDataGridView_CellPainting);

        }
        #endregion
        /// <summary>
        /// Scales a pixel length by the vertical DPI factor HiPPiUtils reports for IntPtr.Zero;
        /// Convert.ToInt32 rounds to the nearest integer, halves to even. Example: 16 at a factor
        /// of 1.5 gives 24, at 1.25 gives 20.
        /// </summary>
        public int HippiScaleControlLength(int length)
        {
            double hippi_scale_factor = HiPPiUtils.GetMonitorDpiYScale(System.IntPtr.Zero);
            return Convert.ToInt32(length * hippi_scale_factor);
        }

        #region Event Functions
        /// <summary>
        /// Custom painting applies only when the Background part is requested for a read-only body
        /// cell; header cells, which have a negative row or column index, and editable cells fall
        /// through to the grid's default painting because Handled stays false.
        /// </summary>
        private void PropDataGridView_CellPainting(Object sender, DataGridViewCellPaintingEventArgs e)
        {
            PaletteTheme Theme;
            Theme = Autodesk.Windows.Themes.ThemeManager.PaletteSettings.CurrentTheme;
            // Default fill for read-only cells; it is replaced below by the hover color when the
            // cell is selected or is a title cell.
            Color cellbg = PnPCommonUtilClass.FromMediaColor(Theme.MenuBackgroundColor);

            // draw the cell painted if it is readonly
            DataGridViewPaintParts paintParts = e.PaintParts;
            Font titleFont = null;
            if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                // Header cells have a negative row or column index and are left to the default
                // painting.
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly)
                {
                    // Selection is read from the cell state flags, so a selected read-only cell
                    // takes the list-box hover color instead of the menu background.
                    if ((e.State & DataGridViewElementStates.Selected) != 0)
                        cellbg = PnPCommonUtilClass.FromMediaColor(Theme.ListBoxHoverBackgroundTopColor);
                    // Title cells always get the hover color and a bold copy of the cell font,
                    // selected or not; the bold font is put into the cell style so the text drawn
                    // below uses it.
                    if (Rows[e.RowIndex].Cells[e.ColumnIndex] is PnP3dDataGridViewTextboxTitleCell)
                    {
                        // apply theming to the cell back color after setting the font in some way 
                        e.CellStyle.Font = titleFont = new System.Drawing.Font(e.CellStyle.Font, FontStyle.Bold);
                        cellbg = PnPCommonUtilClass.FromMediaColor(Theme.ListBoxHoverBackgroundTopColor);
                        using (Brush foreBrush = new SolidBrush(cellbg))    
                        {
                            e.Graphics.FillRectangle(foreBrush, e.CellBounds);
                            // DataGridViewAdvancedBorderStyle is a class, so setting Left and
                            // Right here changes the border style that e.Paint uses below, leaving
                            // title cells without vertical separators.
                            DataGridViewAdvancedBorderStyle borderStyle = e.AdvancedBorderStyle;
                            borderStyle.Right = DataGridViewAdvancedCellBorderStyle.None;
                            borderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;
                        }
                    }
                    else
                    {
                        using (Brush foreBrush = new SolidBrush(cellbg))
                        {
                            e.Graphics.FillRectangle(foreBrush, e.CellBounds);
                        }
                    }

                    // The text is drawn here in the theme's active text color, vertically centered
                    // in the cell bounds; nothing is drawn when the value is null.
                    using (Brush foreBrush = new SolidBrush(PnPCommonUtilClass.FromMediaColor(Theme.ControlActiveTextColor)))
                    {
                        using (StringFormat alignFormat = new StringFormat())
                        {
                            alignFormat.LineAlignment = StringAlignment.Center;

                            if (e.Value != null)
                            {
                                e.Graphics.DrawString((string)e.Value, e.CellStyle.Font, foreBrush, e.CellBounds, alignFormat);
                            }
                        }
                    }

                    // Background and ContentForeground were painted above, so they are removed
                    // before e.Paint; the remaining parts such as borders, focus and error icon
                    // are still drawn by the grid on top. Example: a request for All leaves every
                    // part except those two.
                    paintParts = paintParts & ~(DataGridViewPaintParts.Background | DataGridViewPaintParts.ContentForeground);
                    if (paintParts != DataGridViewPaintParts.None)
                    {
                        e.Paint(e.ClipBounds, paintParts);

                        // The image is drawn only inside the branch where some parts remained for
                        // e.Paint, so it lands on top of those parts.
                        PnP3dDataGridViewTextboxImageCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex] as PnP3dDataGridViewTextboxImageCell;
                        if (cell != null)
                        {
                            Bitmap bitmap = cell.Image;
                            Rectangle displayImageRectangle = e.CellBounds;
                            int cellHeight = e.CellBounds.Height;
                            int imageSidelength = HippiScaleControlLength(16);

                            // The image slot is a square as wide as the cell is high at the right
                            // end of the cell, and the scaled 16-pixel icon is centered in it.
                            // Example: bounds X 0, width 200, height 22 at scale 1.0 give a slot
                            // at X 178 and an icon at X 181, Y plus 3, size 16.
                            displayImageRectangle.X += e.CellBounds.Width - cellHeight;
                            displayImageRectangle.Width = cellHeight;
                            displayImageRectangle.Height = displayImageRectangle.Width;
                            Rectangle displayImageRectangle_HiPPi = displayImageRectangle;
                            displayImageRectangle_HiPPi.Y += (cellHeight - imageSidelength) / 2;
                            displayImageRectangle_HiPPi.X += (cellHeight - imageSidelength) / 2;
                            displayImageRectangle_HiPPi.Size = new Size(imageSidelength, imageSidelength);
                            e.Graphics.DrawImage(bitmap, displayImageRectangle_HiPPi);
                        }
                    }
                    // Marks the cell as painted so the grid skips its own painting; the bold font
                    // made for a title cell is disposed once this cell is done.
                    e.Handled = true;
                    if (titleFont != null) titleFont.Dispose();
                }
                    
            }
        }
        /// <summary>
        /// Runs after each edit ends on a body cell outside the first column. The value read
        /// through DataGridViewUtils.GetCellValue is stored into the PropertyInfo kept in the cell
        /// Tag, if any; when it differs from the stored value the row Tag is cleared, which stops
        /// the red outline in RowPostPaint. Example: stored "10", entered "12": Value becomes "12"
        /// and the row Tag becomes null.
        /// </summary>
        void PropDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex > 0)
            {
                DataGridViewRow currentRow = this.Rows[e.RowIndex];
                DataGridViewCell valueCell = currentRow.Cells[e.ColumnIndex];
                PropertyInfo orgPropinfo = valueCell.Tag as PropertyInfo;
                // With no PropertyInfo in the Tag the old value stays null, so any non-null cell
                // value counts as changed and clears the row Tag.
                string orgPropValue = null;
                string currPropValue = DataGridViewUtils.GetCellValue(valueCell);
                if (orgPropinfo != null)
                {
                    orgPropValue = orgPropinfo.Value;
                    orgPropinfo.Value = currPropValue;
                }
                // String inequality compares contents, so re-entering the same text keeps the row
                // Tag and its outline.
                if (orgPropValue != currPropValue)
                {
                    currentRow.Tag = null;
                }
            }
        }

        /// <summary>
        /// Outlines in red any row whose Tag is non-null; the grid raises this after the row has
        /// been painted, so the line lies over the cells.
        /// </summary>
        void PropDataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView view = sender as DataGridView;
            if (view != null && view.Rows[e.RowIndex].Tag != null)
            {
                using (Pen redPen = new Pen(Brushes.Red, 1))
                {
                    // The rectangle is moved up one pixel and narrowed by one pixel on each side.
                    // Example: row bounds (0, 20, 300, 22) become (1, 19, 298, 22).
                    Rectangle row_border = new Rectangle(e.RowBounds.Location, e.RowBounds.Size);
                    row_border.Offset(0, -1);
                    row_border.Inflate(-1, 0);
                    Graphics graphic = e.Graphics;
                    RectangleF graphicsClip = graphic.ClipBounds;
                    // The current clip is saved, replaced by the event's clip bounds for the
                    // drawing, and put back afterwards so later painting on the same Graphics
                    // keeps its original clip.
                    graphic.SetClip(e.ClipBounds);
                    graphic.DrawRectangle(redPen, row_border);
                    graphic.SetClip(graphicsClip);
                }
            }
        }
        #endregion
    }
    #endregion
    #region TaskDialogs
    /// <summary>
    /// Static helpers around Autodesk.Windows.TaskDialog; each takes its definition from the
    /// resource dictionary at ResourceDictUri by one of the key constants below.
    /// </summary>
    public class TaskDialogs
    {
        /// <summary>
        /// Relative URI of the form assembly full name, then
        /// ";component/Resources/TaskDialogs.xaml", the WPF form for a resource compiled into the
        /// executing assembly.
        /// </summary>
        public static System.Uri ResourceDictUri = new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().FullName.ToString() + ";component/" + "Resources/TaskDialogs.xaml", System.UriKind.Relative);
        /// <summary>
        /// Dialog results as returned by Show and cast to this enum; First to Fourth share the
        /// values 1001 to 1004 used by the button constants, and the alert methods return First
        /// when showing fails.
        /// </summary>
        public enum TaskDialogResult
        {
            OK = 1,
            Cancel = 2,
            Yes = 6,
            No = 7,
            First = 1001,
            Second = 1002,
            Third = 1003,
            Fourth = 1004
        }
        /// <summary>
        /// Result value that ShowOptionalPropertyMismatchDialog treats as consent to connect.
        /// </summary>
        private const int BTN_CONNECT = 1001;
        private const int BTN_BAILOUT = 1002;
        /// <summary>
        /// Keys of dialog entries in the resource dictionary; each is passed to CreateFromFile by
        /// exactly one method below.
        /// </summary>
        private const string PIPE_SPECIFICATION_NOT_LOADED = "PnP3dPipeRoutingUI.PipeSpecificationNotLoaded";
        private const string SPECIFICATION_NOT_MIGRATED = "PnP3dPipeRoutingUI.SpecificationNotMigrated";
        private const string OPTIONAL_PROPERTY_MISMATCH = "PnP3dCommonUIMgd.OptionalPropertyMismatchWarning";
        private const string PLANT_JOINT_CONNECT_ERROR = "PnP3dCommonUIMgd.PlantJointConnectError";
        private const string CANNOT_DETERMINE_AUTOROUTE = "PnP3dPipeRoutingUI.CannotDetermineAutoroute";
        private const string PLANT_XREF_LOCATION = "PnP3dCommonUIMgd.XrefLocation";
        private const string PLANT_XREF_MOVED = "PnP3dCommonUIMgd.XrefMoved";
        private const string SLOPE_ANGLES_EXCEEDED_ALERT = "PnP3dCommonUIMgd.SlopeAnglesExceeded";
        private const string PIPE_IS_LOCKED_ALERT = "PnP3dCommonUIMgd.LineLockedAlert";
        private const string DEST_LINE_LOCKED_ALERT = "PnP3dCommonUIMgd.DestinationLineLockedAlert";
        private const string CONGRUENT_NOZZLES_ALERT = "PnP3dCommonUIMgd.CongruentNozzlesWarning";
        private const string EQUIPMENT_REMOVE_SHAPE_WARNING = "PnP3dCommonUIMgd.EquipmentRemoveShapeWarning";
        private const string IMPERIALMETRICCONNECTIONHASBEENMADE = "PnP3dCommonUIMgd.ImperialMetricConnectionHasBeenMade";

        #region PipeRoutingUI

        /// <summary>
        /// Lists the mismatched property names and one line per value pair, shows them, and returns
        /// true only when the dialog returns BTN_CONNECT; any exception inside the try gives false.
        /// propNames must hold at least one entry, because its first element is read before the
        /// try, and propNames and propValues2 need at least as many entries as propValues1.
        /// </summary>
        public static bool ShowOptionalPropertyMismatchDialog(System.Collections.Specialized.StringCollection propNames, System.Collections.Specialized.StringCollection propValues1, System.Collections.Specialized.StringCollection propValues2)
        {
            //compose the display context
            bool bReturn = false;
            string strPropName = string.Empty;
            string strPropValues = string.Empty;
            System.Text.StringBuilder propsBuilder = new System.Text.StringBuilder(propNames[0]);
            // Names are joined with ", " and the last one with LocalResources.AND. Example: Size,
            // Spec, Material give "Size, Spec", then AND, then "Material"; a single name is used
            // as is.
            for (int i = 1; i < propNames.Count; i++)
            {
                if (i == propNames.Count - 1)
                    propsBuilder.Append(LocalResources.AND);
                else
                    propsBuilder.Append(", ");
                propsBuilder.Append(propNames[i]);
            }
            strPropName = propsBuilder.ToString();
            System.Text.StringBuilder valueBuilder = new System.Text.StringBuilder();
            // One line per entry of propValues1, formatted from the name and its two values,
            // separated by Environment.NewLine with no trailing break.
            for (int i = 0; i < propValues1.Count; i++)
            {
                if (i != 0)
                    valueBuilder.Append(System.Environment.NewLine);
                valueBuilder.Append(string.Format(LocalResources.OPTIONAL_MISMATCH_CONTENT, propNames[i], propValues1[i], propValues2[i]));
            }
            strPropValues = valueBuilder.ToString();

            try
            {
                // The two built strings reach the dialog under the keys "PropNames" and "Content".
                System.Collections.Generic.Dictionary<string, string> VarInst = new System.Collections.Generic.Dictionary<string, string>();
                VarInst["PropNames"] = strPropName;
                VarInst["Content"] = strPropValues;
                Autodesk.Windows.TaskDialog taskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(ResourceDictUri, OPTIONAL_PROPERTY_MISMATCH, VarInst);
                taskDialog.EnableVerificationHandler = false;

                taskDialog.WindowIcon = Autodesk.AutoCAD.Windows.WindowExtension.GetIcon(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow);
                bReturn = (taskDialog.Show(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle) == BTN_CONNECT);
            }
            catch (System.Exception)
            {
            }

            return bReturn;
        }

        /// <summary>
        /// Shows the joint connection error with the given reason under "Reason"; the clicked
        /// button and check box state are discarded, so the result only says whether showing
        /// succeeded.
        /// </summary>
        public static bool ShowPlantConnectJointErrorDialog(string strReason)
        {

            try
            {
                System.Collections.Generic.Dictionary<string, string> VarInst = new System.Collections.Generic.Dictionary<string, string>();
                VarInst["Reason"] = strReason;

                Autodesk.Windows.TaskDialog taskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(ResourceDictUri, PLANT_JOINT_CONNECT_ERROR, VarInst);
                taskDialog.EnableVerificationHandler = false;
                taskDialog.WindowIcon = Autodesk.AutoCAD.Windows.WindowExtension.GetIcon(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow);
                int Result = 0;
                bool hasClickedCheckBox = false;
                taskDialog.Show(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle, out hasClickedCheckBox, out Result);
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the button the user pressed as a TaskDialogResult, or First if creating or
        /// showing the dialog throws. With an owner control the dialog is shown through the Control
        /// overload; otherwise it is parented to the AutoCAD main window handle.
        /// </summary>
        public static TaskDialogResult ShowCannotDetermineAutorouteAlertDialog(Control owner)
        {
            TaskDialogResult Result = TaskDialogResult.First;

            try
            {
                Autodesk.Windows.TaskDialog taskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(ResourceDictUri, CANNOT_DETERMINE_AUTOROUTE, null);
                taskDialog.EnableVerificationHandler = false;
                taskDialog.WindowIcon = Autodesk.AutoCAD.Windows.WindowExtension.GetIcon(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow);

                if (owner != null)
                {
                    Result = (TaskDialogResult)taskDialog.Show(owner);
                }
                else
                {
                    Result = (TaskDialogResult)taskDialog.Show(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle);
                }
            }
            catch (System.Exception)
            {
            }

            return Result;
        }

        /// <summary>
        /// Shows the spec-not-loaded alert with the path under "specName", parented to the owner's
        /// handle when one is given; it returns nothing and any exception is dropped.
        /// </summary>
        public static void ShowPipeSpecificationNotLoadedAlertDialog(Control owner, string specFilePath)
        {
            try
            {

                System.Collections.Generic.Dictionary<string, string> VarInst = new System.Collections.Generic.Dictionary<string, string>();
                VarInst["specName"] = specFilePath;
                Autodesk.Windows.TaskDialog taskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(ResourceDictUri, PIPE_SPECIFICATION_NOT_LOADED, VarInst);

                taskDialog.WindowIcon = Autodesk.AutoCAD.Windows.WindowExtension.GetIcon(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow);
                int Result = 0;
                // The initial value is overwritten by the out parameter, and both outputs are left
                // unused.
                bool hasClickedCheckBox = true;
                if (owner != null)
                {
                    taskDialog.Show(owner.Handle, out hasClickedCheckBox, out Result);
                }
                else
                {
                    taskDialog.Show(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle, out hasClickedCheckBox, out Result);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Same flow as ShowPipeSpecificationNotLoadedAlertDialog, with the migration key.
        /// </summary>
        public static void ShowSpecRequiresMigrationDialog(Control owner, string specFilePath)
        {
            try
            {

                System.Collections.Generic.Dictionary<string, string> VarInst = new System.Collections.Generic.Dictionary<string, string>();
                VarInst["specName"] = specFilePath;
                Autodesk.Windows.TaskDialog taskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(ResourceDictUri, SPECIFICATION_NOT_MIGRATED, VarInst);

                taskDialog.WindowIcon = Autodesk.AutoCAD.Windows.WindowExtension.GetIcon(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow);
                int Result = 0;
                bool hasClickedCheckBox = true;
                if (owner != null)
                {
                    taskDialog.Show(owner.Handle, out hasClickedCheckBox, out Result);
                }
                else
                {
                    taskDialog.Show(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle, out hasClickedCheckBox, out Result);
                }
            }
            catch (System.Exception)
            {
            }
        }

        #endregion

        #region PlantUI

        /// <summary>
        /// Shows the xref location warning with no values and returns true when it was shown
        /// without an exception, false otherwise.
        /// </summary>
        public static bool ShowPlantXrefLocationWarningDialog()
        {

            try
            {
                Autodesk.Windows.TaskDialog taskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(ResourceDictUri, PLANT_XREF_LOCATION, null);
                taskDialog.WindowIcon = Autodesk.AutoCAD.Windows.WindowExtension.GetIcon(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow);

                int Result = 0;
                bool hasClickedCheckBox = false;
                taskDialog.Show(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle, out hasClickedCheckBox, out Result);
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same as ShowPlantXrefLocationWarningDialog, with the xref-moved key.
        /// </summary>
        public static bool ShowPlantXrefMovedWarningDialog()
        {

            try
            {
                Autodesk.Windows.TaskDialog taskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(ResourceDictUri, PLANT_XREF_MOVED, null);
                taskDialog.WindowIcon = Autodesk.AutoCAD.Windows.WindowExtension.GetIcon(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow);

                int Result = 0;
                bool hasClickedCheckBox = false;
                taskDialog.Show(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle, out hasClickedCheckBox, out Result);
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Slope Alert Dialog

        /// <summary>
        /// Same owner handling and First fallback as ShowCannotDetermineAutorouteAlertDialog, for
        /// the slope angle alert.
        /// </summary>
        public static TaskDialogResult ShowSlopeAnglesExceededAlertDialog(Control owner)
        {
            TaskDialogResult Result = TaskDialogResult.First;

            try
            {
                Autodesk.Windows.TaskDialog taskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(ResourceDictUri, SLOPE_ANGLES_EXCEEDED_ALERT, null);
                taskDialog.EnableVerificationHandler = false;
                taskDialog.WindowIcon = Autodesk.AutoCAD.Windows.WindowExtension.GetIcon(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow);

                if (owner != null)
                {
                    Result = (TaskDialogResult)taskDialog.Show(owner);
                }
                else
                {
                    Result = (TaskDialogResult)taskDialog.Show(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle);
                }
            }
            catch (System.Exception)
            {
            }

            return Result;
        }

        #endregion

        #region Pipe Interlock Alert Dialog

        // Lock Warning dialog box
        //
        // ShowLineLockedAlertDialog
        //
        // Prepare and issue a warning dialog box for attempting to edit in place a locked line
        // this function is called only when the line that is to be edited in place is locked 

        public static TaskDialogResult ShowLineLockedAlertDialog(Control owner)
        {
            // First is what the caller gets if loading or showing the locked-line dialog throws.
            TaskDialogResult Result = TaskDialogResult.First;

            try
            {
                Autodesk.Windows.TaskDialog taskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(ResourceDictUri, PIPE_IS_LOCKED_ALERT, null);
                taskDialog.EnableVerificationHandler = false;
                taskDialog.WindowIcon = Autodesk.AutoCAD.Windows.WindowExtension.GetIcon(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow);

                if (owner != null)
                {
                    Result = (TaskDialogResult)taskDialog.Show(owner);
                }
                else
                {
                    Result = (TaskDialogResult)taskDialog.Show(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle);
                }
            }
            catch (System.Exception)
            {
            }

            return Result;
        }

        // Lock Warning dialog box
        //
        // ShowDestinationLineLockedAlertDialog
        //
        // Prepare and issue a warning dialog box for connecting a pipe into a locked component or a 
        // locked pipeline. This function is called only when the component or the pipeline is locked 

        public static TaskDialogResult ShowDestinationLineLockedAlertDialog(Control owner)
        {
            // Same fallback and owner handling as ShowLineLockedAlertDialog, for the locked
            // destination alert.
            TaskDialogResult Result = TaskDialogResult.First;

            try
            {
                Autodesk.Windows.TaskDialog taskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(ResourceDictUri, DEST_LINE_LOCKED_ALERT, null);
                taskDialog.EnableVerificationHandler = false;
                taskDialog.WindowIcon = Autodesk.AutoCAD.Windows.WindowExtension.GetIcon(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow);

                if (owner != null)
                {
                    Result = (TaskDialogResult)taskDialog.Show(owner);
                }
                else
                {
                    Result = (TaskDialogResult)taskDialog.Show(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle);
                }
            }
            catch (System.Exception)
            {
            }

            return Result;
        }

        #endregion 
        // Metric /Imperial dialog box
        //
        // ShowImperialMetricConnectionHasBeenMadeDlg
        //
        // Prepare and issue a warning dialog box telling that a connection between
        // imperial and metric parts has been made

        public static void ShowImperialMetricConnectionHasBeenMadeDlg()
        {
            // There is no try block here, so a failure to load or show the dialog reaches the
            // caller, and the dialog result is ignored.
            Autodesk.Windows.TaskDialog taskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(ResourceDictUri, IMPERIALMETRICCONNECTIONHASBEENMADE, null);
            taskDialog.WindowIcon = Autodesk.AutoCAD.Windows.WindowExtension.GetIcon(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow);
            taskDialog.Show(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle);
        }

        #region Congruent Alert Dialog

        /// <summary>
        /// Passes the nozzle text under "NozzleTags" and returns false only when an exception
        /// occurs.
        /// </summary>
        public static bool ShowCongruentNozzleWarningDialog(string nozzles)
        {

            try
            {
                System.Collections.Generic.Dictionary<string, string> VarInst = new System.Collections.Generic.Dictionary<string, string>();
                VarInst["NozzleTags"] = nozzles;

                Autodesk.Windows.TaskDialog taskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(ResourceDictUri, CONGRUENT_NOZZLES_ALERT, VarInst);
                taskDialog.WindowIcon = Autodesk.AutoCAD.Windows.WindowExtension.GetIcon(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow);

                int Result = 0;
                bool hasClickedCheckBox = false;
                taskDialog.Show(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle, out hasClickedCheckBox, out Result);
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
        #endregion
        #region Remove equipment & its connections Warning Dialog

        /// <summary>
        /// Same owner handling and First fallback as the other alert methods, for the equipment
        /// shape removal warning.
        /// </summary>
        public static TaskDialogResult ShowEquipmentRemoveShapeWarningDialog(Control owner)
        {
            TaskDialogResult Result = TaskDialogResult.First;

            try
            {
                Autodesk.Windows.TaskDialog taskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(ResourceDictUri, EQUIPMENT_REMOVE_SHAPE_WARNING, null);
                taskDialog.EnableVerificationHandler = false;
                taskDialog.WindowIcon = Autodesk.AutoCAD.Windows.WindowExtension.GetIcon(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow);

                if (owner != null)
                {
                    Result = (TaskDialogResult)taskDialog.Show(owner);
                }
                else
                {
                    Result = (TaskDialogResult)taskDialog.Show(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle);
                }
            }
            catch (System.Exception)
            {
            }

            return Result;
        }
        #endregion
    }
    #endregion
}
