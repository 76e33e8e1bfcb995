/*
 * Defines four ROI shapes (circle, axis-parallel rectangle, rotated rectangle and ellipse), each
 * turning its stored geometry into HALCON output in three ways: a new HRegion object, an outline
 * drawn into a window, and a region pair for union. The controller's GetROISRegion calls Union on
 * every ROI and merges the first output into one region, while its paint routines call Paint once
 * per ROI. Circle, Rectangle1 and Ellipse have an Exist test that Paint uses to skip shapes of
 * zero or negative size. Rectangle2 and Ellipse hand the negated Phi to HALCON, matching the sign
 * flip made when these shapes are built from XML.
 */
using HalconDotNet;

namespace HalROIs
{
    //--------------------------------------------------------------
    public partial class ROICircle : ROI
    {
        //--------------------------------------------------------------
        // Info [ instance variable ]
        //--------------------------------------------------------------
        //-Row ----
        public double Row
        {
            // Row and Column are the circle's centre, passed to HALCON as row first, then column.
            get;
            set;
        }
        //-Column ----
        public double Column
        {
            get;
            set;
        }
        //-radius ----
        public double Radius
        {
                // Radius is not checked when set; Exist treats any value of 0 or less as no
                // circle.
                get;
                set;
        }
        //--------------------------------------------------------------
        // Info [ rate of abundance of instance variable ]
        //--------------------------------------------------------------
        public bool Exist
        {
            // True only for a positive radius: Radius 5.0 gives true, 0.0 or -1.0 gives false, and
            // Paint then draws nothing.
            get { return Radius > 0.0; }
        }
        //--------------------------------------------------------------       
        // Info [ constractor ]
        //--------------------------------------------------------------
        //-std constractor ----
        public ROICircle()
        {
            // A new circle is typed as Circle and starts in MODE_ROI_POS; the XML loader
            // overwrites the flag from the item's complement attribute.
            ROIShapeType = ROIShapeType.Circle;
            OperatorFlag = ROIOpMode.MODE_ROI_POS;
        }

        //--------------------------------------------------------------
        // Get instance of HRegion
        //--------------------------------------------------------------
        public override HRegion GetRegionInstance()
        {
            // Each call builds a new HRegion from the current field values, so later property
            // changes do not alter regions already returned.
            return GetRegionInstance(0);
        }
        public override HRegion GetRegionInstance(int lppv)
        {
            HRegion    hreg;

            hreg = new HRegion();
            hreg.GenCircle(Row, Column, Radius);

            return hreg;
        }
        //==============================================================
        // Overrriden method
        //==============================================================
        //-----------------------------------------------------------
        // Paint for argument window
        //-----------------------------------------------------------
        public override void Paint(HTuple win)
        {
            // Only the outline call is made here; colour, line width and draw mode are whatever
            // the caller last set on the window.
            if (Exist)
            {
                HOperatorSet.DispCircle(win, Row, Column, Radius);
            }
        }
        //-----------------------------------------------------------
        // Get union region
        //-----------------------------------------------------------
        public override void Union(out HObject outImage, out HObject ho_tmp,
                          HSystem hsys=null)
        {
            // ho_tmp receives the raw circle and outImage the Union2 result; GetROISRegion merges
            // outImage into its running region and ignores ho_tmp. Neither step checks Exist.
            HOperatorSet.GenCircle(out ho_tmp,Row, Column, Radius);
            HOperatorSet.Union2(out outImage, null, ho_tmp);
        }

    }

    //--------------------------------------------------------------
    public partial class ROIRectangle1 : ROI
    {
        //--------------------------------------------------------------
        // Info [ instance variable ]
        //--------------------------------------------------------------
        //-Upper left corner row coordinate ----
        public double Row1
        {
            // Row1 to Column2 read and write topLeftR, topLeftC, bottomRightR and bottomRightC, so
            // setting either name changes the same value.
            get { return topLeftR; }
            set { topLeftR = value; }
        }
        //-Upper left corner column coordinate ----
        public double Column1
        {
            get { return topLeftC; }
            set { topLeftC = value; }
        }
        //-Lower right corner row coordinate ----
        public double Row2
        {
            get { return bottomRightR; }
            set { bottomRightR = value; }
        }
        //-Lower right corner column coordinate ----
        public double Column2
        {
            get { return bottomRightC; }
            set { bottomRightC = value; }
        }
        //--------------------------------------------------------------
        // Info [ rate of abundance of instance variable ]
        //--------------------------------------------------------------
        public bool Exist
        {
            get
            {
                // Both spans must be strictly positive: Row1 10, Row2 40, Column1 5, Column2 5
                // gives a column span of 0, so Exist is false and Paint skips the rectangle.
                return ((Row2 - Row1) > 0.0) && ((Column2 - Column1) > 0.0);
            }
        }

        //-----------------------------------------------------------------
        // Get instance of HRegion
        //-----------------------------------------------------------------
        public override HRegion GetRegionInstance()
        {
            return GetRegionInstance(0);
        }
        public override HRegion GetRegionInstance(int lppv)
        {
            HRegion hreg;
            hreg = new HRegion();
            // HALCON receives the upper-left row and column, then the lower-right row and column.
            hreg.GenRectangle1(Row1, Column1, Row2, Column2);

            return hreg;
        }
        //==============================================================
        // Overrriden method
        //==============================================================
        //-----------------------------------------------------------
        // Paint for argument window
        //-----------------------------------------------------------
        public override void Paint(HTuple win)
        {
            if (Exist)
            {
                HOperatorSet.DispRectangle1(win, Row1, Column1, Row2, Column2);
            }
        }

        //-----------------------------------------------------------
        // Get union region
        //-----------------------------------------------------------
        public override void Union(out HObject outImage, out HObject ho_tmp,
                          HSystem hsys=null)
        {
            // Same pattern as the circle: the raw rectangle goes to ho_tmp and the Union2 result
            // to outImage.
            HOperatorSet.GenRectangle1(out ho_tmp, Row1, Column1, Row2, Column2);
            HOperatorSet.Union2(out outImage, null, ho_tmp);
        }
    }
    //--------------------------------------------------------------
    public partial class ROIRectangle2 : ROI
    {
        //--------------------------------------------------------------
        // Info [ instance variable ]
        //--------------------------------------------------------------
        //-Row ----
        public double Row
        {
            // Row, Column, Phi, Length1 and Length2 read and write midR, midC, phi, length1 and
            // length2.
            get { return midR; }
            set { midR = value; }
        }
        //-Column ----
        public double Column
        {
            get { return midC; }
            set { midC = value; }
        }
        //-Phi ----
        public double Phi
        {
            get { return phi; }
            set { phi = value; }
        }
        //-Length1 ----
        public double Length1
        {
            get { return length1; }
            set { length1 = value; }
        }
        //-Length2 ----
        public double Length2
        {
            get { return length2; }
            set { length2 = value; }
        }

        //-----------------------------------------------------------------
        // Get instance of HRegion
        //-----------------------------------------------------------------
        public override HRegion GetRegionInstance()
        {
            return GetRegionInstance(0);
        }
        public override HRegion GetRegionInstance(int lppv)
        {
            HRegion hreg;
            hreg = new HRegion();
            // Phi is negated on every call into HALCON, here and in Paint and Union, so the stored
            // sign is the opposite of the angle HALCON gets; the XML loader matches this by
            // storing the degree value negated.
            hreg.GenRectangle2(Row, Column, -Phi, Length1, Length2);

            return hreg;
        }
        //==============================================================
        // Overrriden method
        //==============================================================
        //-----------------------------------------------------------
        // Paint for argument window
        //-----------------------------------------------------------
        public override void Paint(HTuple win)
        {
            // No Exist test is made here, so the rectangle is drawn whatever its lengths.
            HOperatorSet.DispRectangle2(win, Row, Column, -Phi, Length1, Length2);
        }
        //-----------------------------------------------------------
        // Get union region
        //-----------------------------------------------------------
        public override void Union(out HObject outImage, out HObject ho_tmp,
                          HSystem hsys=null)
        {
            // The same negated angle as in GetRegionInstance and Paint keeps the union region
            // aligned with the drawn outline.
            HOperatorSet.GenRectangle2(out ho_tmp, Row, Column, -Phi, Length1, Length2);
            HOperatorSet.Union2(out outImage, null, ho_tmp);
        }
    }
    //--------------------------------------------------------------
    public partial class ROIEllipse : ROI
    {
        //--------------------------------------------------------------
        // Info [ instance variable ]
        //--------------------------------------------------------------
        //--------------------------------------------------------------
        // Info [ rate of abundance of instance variable ]
        //--------------------------------------------------------------
        public bool Exist
        {
            get
            {
                // Both radii must be above zero: Radius1 8 with Radius2 0 makes Exist false and
                // Paint draws nothing.
                return (Radius1 > 0) && (Radius2 > 0);
            }
        }

        //-----------------------------------------------------------------
        // Get instance of HRegion
        //-----------------------------------------------------------------
        public override HRegion GetRegionInstance()
        {
            return GetRegionInstance(0);
        }
        public override HRegion GetRegionInstance(int lppv)
        {
            HRegion hreg;
            hreg = new HRegion();
            // Phi is negated as in ROIRectangle2; Radius1 and Radius2 are passed unchanged.
            hreg.GenEllipse(Row, Column, -Phi, Radius1, Radius2);

            return hreg;
        }
        //==============================================================
        // Overrriden method
        //==============================================================
        //-----------------------------------------------------------
        // Paint for argument window
        //-----------------------------------------------------------
        public override void Paint(HTuple win)
        {
            if (Exist)
            {
                // Paint, GetRegionInstance and Union all pass the same negated angle, so the
                // outline on screen and the generated region agree.
                HOperatorSet.DispEllipse(win, Row, Column, -Phi, Radius1, Radius2);
            }
        }
        //-----------------------------------------------------------
        // Get union region
        //-----------------------------------------------------------
        public override void Union(out HObject outImage, out HObject ho_tmp,
                          HSystem hsys=null)
        {
            // Like the other shapes, builds the ellipse regardless of Exist and returns both the
            // raw shape and its Union2 result.
            HOperatorSet.GenEllipse(out ho_tmp, Row, Column, -Phi, Radius1, Radius2);
            HOperatorSet.Union2(out outImage, null, ho_tmp);
        }
    }
 }
