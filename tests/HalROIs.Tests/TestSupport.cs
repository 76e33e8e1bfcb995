using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using HalconDotNet;
using HalROIs;

// The classes draw with System.Drawing, whose text layout under Mono crashes when two threads use it at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace HalROIs.Tests
{
    static class TestSupport
    {
        public static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }

        // An image read back from a PNG written with px(row, column).
        public static HImage Image(int width, int height, Func<int, int, Color> px)
        {
            string file = TempFile(".png");
            using (Bitmap bmp = new Bitmap(width, height))
            {
                for (int r = 0; r < height; r++)
                    for (int c = 0; c < width; c++)
                        bmp.SetPixel(c, r, px(r, c));
                bmp.Save(file, ImageFormat.Png);
            }
            return new HImage(file);
        }

        public static readonly Color Gray = Color.FromArgb(100, 100, 100);

        // A control as a host makes it, showing a uniform gray 320 x 240 image.
        public static HalROIsCtrl Control(HImage image = null)
        {
            HalROIsCtrl ctrl = new HalROIsCtrl();
            ctrl.SetImage(image ?? Image(320, 240, (r, c) => Gray));
            return ctrl;
        }

        // The window pixel whose centre shows image point (row, column).
        public static Point ToWindow(HWindowControl hwc, double row, double column)
        {
            Rectangle part = hwc.ImagePart;
            return new Point((int)Math.Round((column - part.X + 0.5) * hwc.Width / part.Width - 0.5),
                             (int)Math.Round((row - part.Y + 0.5) * hwc.Height / part.Height - 0.5));
        }

        public static Bitmap Dump(HWindowControl hwc)
        {
            string file = TempFile(".bmp");
            hwc.HalconWindow.DumpWindow("bmp", file);
            using (Bitmap bmp = new Bitmap(file))
                return new Bitmap(bmp);
        }

        // The colour the window shows at image point (row, column).
        public static Color ColorAt(HWindowControl hwc, double row, double column)
        {
            Point p = ToWindow(hwc, row, column);
            using (Bitmap bmp = Dump(hwc))
                return bmp.GetPixel(p.X, p.Y);
        }

        // Whether a pixel of that colour lies within two window pixels of image point (row, column).
        public static bool ColorNear(HWindowControl hwc, double row, double column, Color color)
        {
            Point p = ToWindow(hwc, row, column);
            using (Bitmap bmp = Dump(hwc))
                for (int y = p.Y - 2; y <= p.Y + 2; y++)
                    for (int x = p.X - 2; x <= p.X + 2; x++)
                        if (bmp.GetPixel(x, y).ToArgb() == color.ToArgb()) return true;
            return false;
        }

        // Mouse input as Windows Forms hands it to the control ("MouseDown", "MouseMove", ...).
        public static void Mouse(Control control, string evt, Point p, MouseButtons button = MouseButtons.Left, int delta = 0)
        {
            typeof(Control).GetMethod("On" + evt, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, delta) });
        }

        public static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = c as T ?? Find<T>(c);
                if (found != null) return found;
            }
            return null;
        }
    }
}
