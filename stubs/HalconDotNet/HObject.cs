// Stand-in for HALCON's iconic objects: HObject (a tuple of elements), HRegion (pixel sets),
// HImage (byte channels read through System.Drawing) and XLD contours (rows and columns).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;

namespace HalconDotNet
{
    public class HalconException : Exception
    {
        public HalconException(string message) : base(message) { }
    }

    // One region element: a set of pixels, each packed as (row << 32) | (uint)column.
    internal class RegionData
    {
        public readonly HashSet<long> Pixels;

        public RegionData(IEnumerable<long> pixels) { Pixels = new HashSet<long>(pixels); }

        public static long Key(int row, int col) { return ((long)row << 32) | (uint)col; }
        public static int Row(long key) { return (int)(key >> 32); }
        public static int Col(long key) { return (int)key; }

        // Every pixel within the bounding box for which inside(row, col) holds.
        public static RegionData Where(double r1, double c1, double r2, double c2, Func<double, double, bool> inside)
        {
            List<long> px = new List<long>();
            for (int r = (int)Math.Ceiling(r1); r <= (int)Math.Floor(r2); r++)
                for (int c = (int)Math.Ceiling(c1); c <= (int)Math.Floor(c2); c++)
                    if (inside(r, c)) px.Add(Key(r, c));
            return new RegionData(px);
        }

        // (u, v): the offset of (row, col) from the centre along phi and across it.
        public static RegionData Oriented(double row, double col, double phi, double extent, Func<double, double, bool> inside)
        {
            double cos = Math.Cos(phi), sin = Math.Sin(phi);
            return Where(row - extent, col - extent, row + extent, col + extent, (r, c) =>
                inside(-(r - row) * sin + (c - col) * cos, (r - row) * cos + (c - col) * sin));
        }

        public const double Eps = 1e-9;
    }

    // One image element: Width x Height bytes per channel, row by row.
    internal class ImageData
    {
        public int Width, Height;
        public byte[][] Channels;
        public Bitmap cache;
    }

    // One XLD contour element.
    internal class ContourData
    {
        public double[] Rows, Cols;
    }

    public class HObject : IDisposable
    {
        internal List<object> elements;

        public HObject() { }
        public HObject(HObject obj) { elements = obj == null ? null : obj.elements; }
        internal HObject(IEnumerable<object> elems) { elements = new List<object>(elems); }

        public bool IsInitialized() { return elements != null; }

        internal List<object> Elements
        {
            get
            {
                if (elements == null) throw new HalconException("HALCON error #4051: iconic object not initialized");
                return elements;
            }
        }

        public int CountObj() { return Elements.Count; }

        // Index is 1-based; numObj -1 means all the rest.
        public HObject CopyObj(int index, int numObj)
        {
            List<object> e = Elements;
            int count = numObj < 0 ? e.Count - index + 1 : numObj;
            if (index < 1 || count < 0 || index - 1 + count > e.Count)
                throw new HalconException("HALCON error #4050: wrong index in CopyObj");
            return new HObject(e.GetRange(index - 1, count));
        }

        public virtual void Dispose() { elements = null; }

        // All region pixels of the object's region elements.
        internal HashSet<long> UnionPixels()
        {
            HashSet<long> all = new HashSet<long>();
            foreach (object o in Elements)
            {
                RegionData r = o as RegionData;
                if (r == null) throw new HalconException("HALCON error #4052: object is not a region");
                all.UnionWith(r.Pixels);
            }
            return all;
        }
    }

    public class HRegion : HObject
    {
        public HRegion() { }
        public HRegion(HObject obj) : base(obj) { }
        public HRegion(double row1, double column1, double row2, double column2) { GenRectangle1(row1, column1, row2, column2); }
        internal HRegion(HashSet<long> pixels) { Set(new RegionData(pixels)); }

        private void Set(RegionData r) { elements = new List<object> { r }; }

        public void GenEmptyRegion() { Set(new RegionData(new long[0])); }

        public void GenRectangle1(double row1, double column1, double row2, double column2)
        {
            Set(RegionData.Where(row1, column1, row2, column2, (r, c) => true));
        }

        public void GenRectangle2(double row, double column, double phi, double length1, double length2)
        {
            double e = Math.Sqrt(length1 * length1 + length2 * length2);
            Set(RegionData.Oriented(row, column, phi, e, (u, v) =>
                Math.Abs(u) <= length1 + RegionData.Eps && Math.Abs(v) <= length2 + RegionData.Eps));
        }

        public void GenCircle(double row, double column, double radius)
        {
            Set(RegionData.Where(row - radius, column - radius, row + radius, column + radius,
                (r, c) => (r - row) * (r - row) + (c - column) * (c - column) <= radius * radius + RegionData.Eps));
        }

        public void GenEllipse(double row, double column, double phi, double radius1, double radius2)
        {
            Set(RegionData.Oriented(row, column, phi, Math.Max(radius1, radius2), (u, v) =>
                (u * u) / (radius1 * radius1) + (v * v) / (radius2 * radius2) <= 1 + RegionData.Eps));
        }

        public HRegion Union2(HRegion region2)
        {
            HashSet<long> p = UnionPixels();
            p.UnionWith(region2.UnionPixels());
            return new HRegion(p);
        }

        public HRegion Difference(HRegion sub)
        {
            HashSet<long> p = UnionPixels();
            p.ExceptWith(sub.UnionPixels());
            return new HRegion(p);
        }

        public HRegion Intersection(HRegion region2)
        {
            HashSet<long> p = UnionPixels();
            p.IntersectWith(region2.UnionPixels());
            return new HRegion(p);
        }

        // Relative to the system image size: the size of the last image made or read.
        public HRegion Complement()
        {
            HashSet<long> p = UnionPixels();
            HashSet<long> c = new HashSet<long>();
            for (int r = 0; r < HSystem.ImageHeight; r++)
                for (int col = 0; col < HSystem.ImageWidth; col++)
                    if (!p.Contains(RegionData.Key(r, col))) c.Add(RegionData.Key(r, col));
            return new HRegion(c);
        }

        public int AreaCenter(out double row, out double column)
        {
            HashSet<long> p = UnionPixels();
            row = column = 0;
            if (p.Count == 0) return 0;
            row = p.Average(k => (double)RegionData.Row(k));
            column = p.Average(k => (double)RegionData.Col(k));
            return p.Count;
        }
    }

    public class HImage : HObject
    {
        public HImage() { }
        public HImage(HObject obj) : base(obj) { }

        // Reads a PNG or BMP file: one channel where every pixel is gray, else three.
        public HImage(string fileName)
        {
            using (Bitmap file = new Bitmap(fileName))
            using (Bitmap bmp = file.Clone(new Rectangle(0, 0, file.Width, file.Height), PixelFormat.Format24bppRgb))
            {
                int w = bmp.Width, h = bmp.Height;
                BitmapData bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                byte[] raw = new byte[bd.Stride * h];
                Marshal.Copy(bd.Scan0, raw, 0, raw.Length);
                bmp.UnlockBits(bd);
                byte[][] ch = { new byte[w * h], new byte[w * h], new byte[w * h] };
                bool gray = true;
                for (int r = 0; r < h; r++)
                    for (int c = 0; c < w; c++)
                    {
                        int i = r * bd.Stride + c * 3;
                        ch[0][r * w + c] = raw[i + 2]; ch[1][r * w + c] = raw[i + 1]; ch[2][r * w + c] = raw[i];
                        gray &= raw[i] == raw[i + 1] && raw[i + 1] == raw[i + 2];
                    }
                elements = new List<object> { Make(w, h, gray ? new[] { ch[0] } : ch) };
            }
        }

        internal static ImageData Make(int width, int height, byte[][] channels)
        {
            HSystem.ImageWidth = width;
            HSystem.ImageHeight = height;
            return new ImageData { Width = width, Height = height, Channels = channels };
        }

        internal ImageData Data
        {
            get
            {
                ImageData d = Elements.Count > 0 ? Elements[0] as ImageData : null;
                if (d == null) throw new HalconException("HALCON error #4052: object is not an image");
                return d;
            }
        }

        public void GetImageSize(out int width, out int height)
        {
            width = Data.Width;
            height = Data.Height;
        }

        /// <summary>
        /// This stub returns IntPtr.Zero and the type "byte" for every image, unlike HALCON, which
        /// returns a pointer to the first channel's pixel data and the image's actual pixel type.
        /// </summary>
        public IntPtr GetImagePointer1(out string type, out int width, out int height)
        {
            type = "byte";
            GetImageSize(out width, out height);
            return IntPtr.Zero;
        }

        public HRegion GetDomain()
        {
            return new HRegion(0, 0, Data.Height - 1, Data.Width - 1);
        }

        public HTuple GetGrayval(int row, int column)
        {
            ImageData d = Data;
            if (row < 0 || column < 0 || row >= d.Height || column >= d.Width)
                throw new HalconException("HALCON error #3010: coordinates outside the image");
            return d.Channels[0][row * d.Width + column];
        }

        // Channel is 1-based.
        public HImage AccessChannel(int channel)
        {
            ImageData d = Data;
            if (channel < 1 || channel > d.Channels.Length)
                throw new HalconException("HALCON error #1402: wrong channel number");
            return new HImage(new HObject(new object[] { Make(d.Width, d.Height, new[] { d.Channels[channel - 1] }) }));
        }

        public int CountChannels() { return Data.Channels.Length; }
    }
}
