// Stand-in for the CAD host program itself: its working drawing database
// (Autodesk.AutoCAD.DatabaseServices) and its main window (Autodesk.AutoCAD.ApplicationServices.Core,
// Autodesk.AutoCAD.Windows). Only the members that src/ reads.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Database
    {
        public int Lunits { get; set; } = 2;
        /// <summary>In radians.</summary>
        public double Angbase { get; set; }
        public bool Angdir { get; set; }
    }

    public static class HostApplicationServices
    {
        public static Database WorkingDatabase { get; } = new Database();
    }
}

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>
    /// The host's main window is the application's first open form.
    /// </summary>
    public class Window
    {
        public IntPtr Handle
        {
            get
            {
                FormCollection forms = System.Windows.Forms.Application.OpenForms;
                return forms.Count > 0 ? forms[0].Handle : IntPtr.Zero;
            }
        }
    }

    public static class WindowExtension
    {
        public static Icon GetIcon(this Window window)
        {
            Form form = Control.FromHandle(window.Handle) as Form;
            return form != null && form.Icon != null ? form.Icon : SystemIcons.Application;
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static Autodesk.AutoCAD.Windows.Window MainWindow { get; } = new Autodesk.AutoCAD.Windows.Window();
    }
}
