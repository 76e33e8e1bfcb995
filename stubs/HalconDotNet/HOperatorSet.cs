// Stand-in for HALCON's operators: HOperatorSet (the procedural calls the project makes), HSystem,
// HMisc and HHomMat2D (2D homogeneous matrices, x = column and y = row).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace HalconDotNet
{
    public class HSystem
    {
        // The system image size that complement works in: the last image made or read.
        internal static int ImageWidth = 512, ImageHeight = 512;

        // The settings the project makes (flush_graphic, border_width) change nothing here: every
        // drawing call is shown at once.
        public static void SetSystem(HTuple name, HTuple value)
        {
        }
    }

    public class HMisc
    {
        public static double DistancePp(double row1, double column1, double row2, double column2)
        {
            return Math.Sqrt((row1 - row2) * (row1 - row2) + (column1 - column2) * (column1 - column2));
        }
    }

    // [[a, b, tx], [c, d, ty]]
    public class HHomMat2D
    {
        private double a = 1, b, tx, c, d = 1, ty;

        public void HomMat2dIdentity()
        {
            a = d = 1;
            b = c = tx = ty = 0;
        }

        private HHomMat2D Times(double a2, double b2, double tx2, double c2, double d2, double ty2)
        {
            return new HHomMat2D
            {
                a = a * a2 + b * c2, b = a * b2 + b * d2, tx = a * tx2 + b * ty2 + tx,
                c = c * a2 + d * c2, d = c * b2 + d * d2, ty = c * tx2 + d * ty2 + ty
            };
        }

        // T * M
        public HHomMat2D HomMat2dTranslate(double tx, double ty)
        {
            return new HHomMat2D { a = a, b = b, tx = this.tx + tx, c = c, d = d, ty = this.ty + ty };
        }

        // M * R
        public HHomMat2D HomMat2dRotateLocal(double phi)
        {
            return Times(Math.Cos(phi), -Math.Sin(phi), 0, Math.Sin(phi), Math.Cos(phi), 0);
        }

        // M * diag(Sx, Sy)
        public HHomMat2D HomMat2dScaleLocal(double sx, double sy)
        {
            return Times(sx, 0, 0, 0, sy, 0);
        }

        public HHomMat2D HomMat2dInvert()
        {
            double det = a * d - b * c;
            if (Math.Abs(det) < 1e-15) throw new HalconException("HALCON error #3512: matrix is singular");
            return new HHomMat2D
            {
                a = d / det, b = -b / det, tx = (b * ty - d * tx) / det,
                c = -c / det, d = a / det, ty = (c * tx - a * ty) / det
            };
        }

        public double AffineTransPoint2d(double px, double py, out double qy)
        {
            qy = c * px + d * py + ty;
            return a * px + b * py + tx;
        }

        public HTuple AffineTransPoint2d(HTuple px, HTuple py, out HTuple qy)
        {
            double[] qx = new double[px.Length], qyv = new double[px.Length];
            for (int i = 0; i < px.Length; i++)
                qx[i] = AffineTransPoint2d(px.DoubleAt(i), py.DoubleAt(i), out qyv[i]);
            qy = qyv;
            return qx;
        }
    }

    public class HOperatorSet
    {
        private static HObject Region(HashSet<long> pixels) { return new HRegion(pixels); }

        // The file name the writing operators use: extension added to a name without it.
        internal static string WithExtension(string fileName, string extension)
        {
            return fileName.EndsWith(extension, StringComparison.OrdinalIgnoreCase) ? fileName : fileName + extension;
        }

        private static HObject Shape(Action<HRegion> gen)
        {
            HRegion r = new HRegion();
            gen(r);
            return r;
        }

        public static void GenEmptyObj(out HObject emptyObject) { emptyObject = new HObject(new object[0]); }

        public static void CountObj(HObject objects, out HTuple number) { number = objects.CountObj(); }

        public static void SelectObj(HObject objects, out HObject objectSelected, HTuple index)
        {
            objectSelected = objects.CopyObj(index, 1);
        }

        public static void ConcatObj(HObject objects1, HObject objects2, out HObject objectsConcat)
        {
            objectsConcat = new HObject(objects1.Elements.Concat(objects2.Elements));
        }

        public static void GenCircle(out HObject circle, HTuple row, HTuple column, HTuple radius)
        {
            circle = Shape(r => r.GenCircle(row, column, radius));
        }

        public static void GenEllipse(out HObject ellipse, HTuple row, HTuple column, HTuple phi, HTuple radius1, HTuple radius2)
        {
            ellipse = Shape(r => r.GenEllipse(row, column, phi, radius1, radius2));
        }

        public static void GenRectangle1(out HObject rectangle, HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
            rectangle = Shape(r => r.GenRectangle1(row1, column1, row2, column2));
        }

        public static void GenRectangle2(out HObject rectangle, HTuple row, HTuple column, HTuple phi, HTuple length1, HTuple length2)
        {
            rectangle = Shape(r => r.GenRectangle2(row, column, phi, length1, length2));
        }

        public static void GenRegionPoints(out HObject region, HTuple rows, HTuple columns)
        {
            HashSet<long> p = new HashSet<long>();
            for (int i = 0; i < rows.Length; i++)
                p.Add(RegionData.Key((int)Math.Round(rows.DoubleAt(i)), (int)Math.Round(columns.DoubleAt(i))));
            region = Region(p);
        }

        // A null input is an empty region.
        public static void Union2(out HObject regionUnion, HObject region1, HObject region2)
        {
            HashSet<long> p = region1 == null ? new HashSet<long>() : region1.UnionPixels();
            if (region2 != null) p.UnionWith(region2.UnionPixels());
            regionUnion = Region(p);
        }

        public static void Intersection(HObject region1, HObject region2, out HObject regionIntersection)
        {
            HashSet<long> p = region1.UnionPixels();
            p.IntersectWith(region2.UnionPixels());
            regionIntersection = Region(p);
        }

        public static void AreaCenter(HObject regions, out HTuple area, out HTuple row, out HTuple column)
        {
            area = new HTuple(); row = new HTuple(); column = new HTuple();
            foreach (object o in regions.Elements)
            {
                double r, c;
                int a = new HRegion(new HObject(new[] { o })).AreaCenter(out r, out c);
                area = area.TupleConcat(a); row = row.TupleConcat(r); column = column.TupleConcat(c);
            }
        }

        public static void GenContourPolygonXld(out HObject contour, HTuple row, HTuple col)
        {
            double[] rows = new double[row.Length], cols = new double[col.Length];
            for (int i = 0; i < rows.Length; i++) { rows[i] = row.DoubleAt(i); cols[i] = col.DoubleAt(i); }
            contour = new HObject(new object[] { new ContourData { Rows = rows, Cols = cols } });
        }

        public static void GetContourXld(HObject contour, out HTuple row, out HTuple col)
        {
            ContourData d = contour.CountObj() == 1 ? contour.Elements[0] as ContourData : null;
            if (d == null) throw new HalconException("HALCON error #1302: object is not one contour");
            row = d.Rows;
            col = d.Cols;
        }

        // One POLYLINE entity a contour, x = column and y = row.
        public static void WriteContourXldDxf(HObject contours, HTuple fileName)
        {
            string name = WithExtension(fileName.S, ".dxf");
            StringBuilder s = new StringBuilder("0\nSECTION\n2\nENTITIES\n");
            foreach (object o in contours.Elements)
            {
                ContourData d = o as ContourData;
                if (d == null) throw new HalconException("HALCON error #1302: object is not a contour");
                s.Append("0\nPOLYLINE\n8\n0\n66\n1\n");
                for (int i = 0; i < d.Rows.Length; i++)
                    s.Append(string.Format(CultureInfo.InvariantCulture, "0\nVERTEX\n8\n0\n10\n{0}\n20\n{1}\n30\n0\n", d.Cols[i], d.Rows[i]));
                s.Append("0\nSEQEND\n");
            }
            s.Append("0\nENDSEC\n0\nEOF\n");
            File.WriteAllText(name, s.ToString());
        }

        public static void CountChannels(HObject multiChannelImage, out HTuple channels)
        {
            channels = new HImage(multiChannelImage).CountChannels();
        }

        public static void WriteImage(HObject image, HTuple format, HTuple fillColor, HTuple fileName)
        {
            // Only the "bmp" format is written here; HALCON's write_image also accepts formats
            // such as "png", "tiff" and "jpeg".
            if (format.S != "bmp") throw new HalconException("HALCON error #5302: unsupported image format " + format.S);
            string name = WithExtension(fileName.S, ".bmp");
            using (System.Drawing.Bitmap bmp = HWindow.ToBitmap(new HImage(image).Data))
                bmp.Save(name, System.Drawing.Imaging.ImageFormat.Bmp);
        }

        public static void SetSystem(HTuple systemParameter, HTuple value) { HSystem.SetSystem(systemParameter, value); }

        public static void ClearWindow(HTuple windowHandle) { windowHandle.Window.ClearWindow(); }
        public static void SetDraw(HTuple windowHandle, HTuple mode) { windowHandle.Window.SetDraw(mode); }
        public static void SetColor(HTuple windowHandle, HTuple color) { windowHandle.Window.SetColor(color); }
        public static void SetLineWidth(HTuple windowHandle, HTuple width) { windowHandle.Window.SetLineWidth(width); }

        public static void DispCircle(HTuple windowHandle, HTuple row, HTuple column, HTuple radius)
        {
            windowHandle.Window.DispCircle(row, column, radius);
        }

        public static void DispEllipse(HTuple windowHandle, HTuple centerRow, HTuple centerCol, HTuple phi, HTuple radius1, HTuple radius2)
        {
            windowHandle.Window.DispEllipse(centerRow, centerCol, phi, radius1, radius2);
        }

        public static void DispRectangle1(HTuple windowHandle, HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
            windowHandle.Window.DispRectangle1(row1, column1, row2, column2);
        }

        public static void DispRectangle2(HTuple windowHandle, HTuple row, HTuple column, HTuple phi, HTuple length1, HTuple length2)
        {
            windowHandle.Window.DispRectangle2(row, column, phi, length1, length2);
        }

        public static void SetWindowParam(HTuple windowHandle, HTuple paramName, HTuple paramValue)
        {
            windowHandle.Window.SetWindowParam(paramName, paramValue);
        }

        public static void DumpWindow(HTuple windowHandle, HTuple device, HTuple fileName)
        {
            windowHandle.Window.DumpWindow(device, fileName);
        }
    }
}
