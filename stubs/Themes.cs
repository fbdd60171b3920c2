// Stand-ins for the host's theme and screen libraries: WPF's colour type (System.Windows.Media.Color,
// which Mono does not ship), the palette theme (Autodesk.Windows.Palettes, Autodesk.Windows.Themes),
// the colour helper (Autodesk.ProcessPower.PnPCommonUIMgdCs) and the high-DPI helper
// (Autodesk.ProcessPower.HiPPI). Only the members that src/ calls.
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Media
{
    /// <summary>
    /// Carries only the four byte channels. Unlike WPF's Color, it has no scRGB channels and no ==
    /// operator, and ToString gives the type name, not a #AARRGGBB string.
    /// </summary>
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }
}

namespace Autodesk.Windows.Palettes
{
    using Color = System.Windows.Media.Color;

    public class PaletteTheme
    {
        public bool IsDark { get; set; }
        public Color ComboBoxBorderColor { get; set; }
        public Color ComboBoxBackgroundTopColor { get; set; }
        public Color ComboBoxTextColor { get; set; }
        public Color MenuBackgroundColor { get; set; }
        public Color ListBoxHoverBackgroundTopColor { get; set; }
        public Color ControlActiveTextColor { get; set; }
    }
}

namespace Autodesk.Windows.Themes
{
    using Autodesk.Windows.Palettes;
    using Color = System.Windows.Media.Color;

    public class PaletteSettings
    {
        /// <summary>
        /// A light theme at start.
        /// </summary>
        public PaletteTheme CurrentTheme { get; set; } = new PaletteTheme
        {
            IsDark = false,
            ComboBoxBorderColor = Color.FromArgb(255, 171, 173, 179),
            ComboBoxBackgroundTopColor = Color.FromArgb(255, 255, 255, 255),
            ComboBoxTextColor = Color.FromArgb(255, 0, 0, 0),
            MenuBackgroundColor = Color.FromArgb(255, 240, 240, 240),
            ListBoxHoverBackgroundTopColor = Color.FromArgb(255, 204, 228, 247),
            ControlActiveTextColor = Color.FromArgb(255, 0, 0, 0)
        };
    }

    public static class ThemeManager
    {
        public static PaletteSettings PaletteSettings { get; } = new PaletteSettings();
    }
}

namespace Autodesk.ProcessPower.PnPCommonUIMgdCs
{
    public static class PnPCommonUtilClass
    {
        public static Color FromMediaColor(System.Windows.Media.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}

namespace Autodesk.ProcessPower.HiPPI
{
    public static class HiPPiUtils
    {
        private static readonly Dictionary<string, Bitmap> s_bitmaps = new Dictionary<string, Bitmap>();

        /// <summary>
        /// The host's icons are not here: each name gets its own blank 16x16 placeholder.
        /// </summary>
        public static Bitmap GetBitmap(string name)
        {
            Bitmap bitmap;
            if (!s_bitmaps.TryGetValue(name, out bitmap))
            {
                bitmap = new Bitmap(16, 16);
                s_bitmaps[name] = bitmap;
            }
            return bitmap;
        }

        public static double GetMonitorDpiYScale(System.IntPtr hwnd)
        {
            using (Graphics graphics = Graphics.FromHwnd(hwnd))
            {
                return graphics.DpiY / 96.0;
            }
        }
    }
}
