using HalconDotNet;

namespace HalROIs
{
    //--------------------------------------------------------------
    public class ROICircle : ROI
    {
        //--------------------------------------------------------------
        // Info [ instance variable ]
        //--------------------------------------------------------------
        //-Row ----
        public double Row
        {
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
                get;
                set;
        }
        //--------------------------------------------------------------
        // Info [ rate of abundance of instance variable ]
        //--------------------------------------------------------------
        public bool Exist
        {
            // A radius of zero or less marks a circle that has not been defined yet; Paint skips
            // it.
            get { return Radius > 0.0; }
        }
        //--------------------------------------------------------------       
        // Info [ constractor ]
        //--------------------------------------------------------------
        //-std constractor ----
        public ROICircle()
        {
            // Every new circle starts as an added shape; loading from XML sets the sign
            // afterwards.
            Shape = ROIShapeType.Circle;
            OperatorFlag = ROIOpMode.MODE_ROI_POS;
        }

        //--------------------------------------------------------------
        // Get instance of HRegion
        //--------------------------------------------------------------
        public override HRegion GetRegionInstance()
        {
            // Both overloads build the same region; this one passes 0.
            return GetRegionInstance(0);
        }
        public override HRegion GetRegionInstance(int lppv)
        {
            HRegion    hreg;

            // A new HRegion is created on every call, and the caller owns it.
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
            // A circle without a positive radius is not drawn, so that no degenerate marker
            // appears.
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
            HOperatorSet.GenCircle(out ho_tmp,Row, Column, Radius);
            HOperatorSet.Union2(out outImage, null, ho_tmp);
        }

    }

    //--------------------------------------------------------------
    public class ROIRectangle1 : ROI
    {
        //--------------------------------------------------------------
        // Info [ instance variable ]
        //--------------------------------------------------------------
        //-Upper left corner row coordinate ----
        public double Row1
        {
            get;
            set;
        }
        //-Upper left corner column coordinate ----
        public double Column1
        {
            get;
            set;
        }
        //-Lower right corner row coordinate ----
        public double Row2
        {
            get;
            set;
        }
        //-Lower right corner column coordinate ----
        public double Column2
        {
            get;
            set;
        }
        //--------------------------------------------------------------
        // Info [ rate of abundance of instance variable ]
        //--------------------------------------------------------------
        public bool Exist
        {
            get
            {
                // Both extents must be strictly positive. For example, Row1 10 and Row2 10 give
                // false, and so do reversed corners such as Row1 50 and Row2 20.
                return ((Row2 - Row1) > 0.0) && ((Column2 - Column1) > 0.0);
            }
        }
        //--------------------------------------------------------------       
        // Info [ constractor ]
        //--------------------------------------------------------------
        //-std constractor ----
        public ROIRectangle1()
        {
            Shape = ROIShapeType.Rectangle1;
            OperatorFlag = ROIOpMode.MODE_ROI_POS;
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
            // A new HRegion is created on every call, and the caller owns it.
            hreg = new HRegion();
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
                // The corners are drawn as stored, with Row1 and Column1 as the upper left.
                HOperatorSet.DispRectangle1(win, Row1, Column1, Row2, Column2);
            }
        }

        //-----------------------------------------------------------
        // Get union region
        //-----------------------------------------------------------
        public override void Union(out HObject outImage, out HObject ho_tmp,
                          HSystem hsys=null)
        {
            HOperatorSet.GenRectangle1(out ho_tmp, Row1, Column1, Row2, Column2);
            HOperatorSet.Union2(out outImage, null, ho_tmp);
        }
    }
    //--------------------------------------------------------------
    public class ROIRectangle2 : ROI
    {
        //--------------------------------------------------------------
        // Info [ instance variable ]
        //--------------------------------------------------------------
        //-Row ----
        public double Row
        {
            get;
            set;
        }
        //-Column ----
        public double Column
        {
            get;
            set;
        }
        //-Phi ----
        public double Phi
        {
            get;
            set;
        }
        //-Length1 ----
        public double Length1
        {
            get;
            set;
        }
        //-Length2 ----
        public double Length2
        {
            get;
            set;
        }
        //--------------------------------------------------------------       
        // Info [ constractor ]
        //--------------------------------------------------------------
        //-std constractor ----
        public ROIRectangle2()
        {
            // This shape has no Exist check, so it is drawn whatever its lengths are.
            Shape = ROIShapeType.Rectangle2;
            OperatorFlag = ROIOpMode.MODE_ROI_POS;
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
            // Phi is taken in radians, and the lengths are half edge lengths, so Length1 10 and
            // Length2 5 cover 20 by 10.
            hreg.GenRectangle2(Row, Column, Phi, Length1, Length2);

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
            // This shape is always drawn, even with zero lengths.
            HOperatorSet.DispRectangle2(win, Row, Column, Phi, Length1, Length2);
        }
        //-----------------------------------------------------------
        // Get union region
        //-----------------------------------------------------------
        public override void Union(out HObject outImage, out HObject ho_tmp,
                          HSystem hsys=null)
        {
            HOperatorSet.GenRectangle2(out ho_tmp, Row, Column, Phi, Length1, Length2);
            HOperatorSet.Union2(out outImage, null, ho_tmp);
        }
    }
    //--------------------------------------------------------------
    public class ROIEllipse : ROI
    {
        //--------------------------------------------------------------
        // Info [ instance variable ]
        //--------------------------------------------------------------
        //-Row ----
        public double Row
        {
            get;
            set;
        }
        //-Column ----
        public double Column
        {
            get;
            set;
        }
        //-Phi ----
        public double Phi
        {
            get;
            set;
        }
        //-Radius1 ----
        public double Radius1
        {
            get;
            set;
        }
        //-Radius2 ----
        public double Radius2
        {
            get;
            set;
        }
        //--------------------------------------------------------------
        // Info [ rate of abundance of instance variable ]
        //--------------------------------------------------------------
        public bool Exist
        {
            get
            {
                // Both radii must be positive; one zero radius is enough to skip painting.
                return (Radius1 > 0) && (Radius2 > 0);
            }
        }
        //--------------------------------------------------------------       
        // Info [ constractor ]
        //--------------------------------------------------------------
        //-std constractor ----
        public ROIEllipse()
        {
            Shape = ROIShapeType.Ellipse;
            // Every new ellipse starts as an added shape; loading from XML sets the sign
            // afterwards.
            OperatorFlag = ROIOpMode.MODE_ROI_POS;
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
            // Phi is taken in radians; a new HRegion is created on every call, and the caller owns
            // it.
            hreg.GenEllipse(Row, Column, Phi, Radius1, Radius2);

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
                HOperatorSet.DispEllipse(win, Row, Column, Phi, Radius1, Radius2);
            }
        }
        //-----------------------------------------------------------
        // Get union region
        //-----------------------------------------------------------
        public override void Union(out HObject outImage, out HObject ho_tmp,
                          HSystem hsys=null)
        {
            HOperatorSet.GenEllipse(out ho_tmp, Row, Column, Phi, Radius1, Radius2);
            HOperatorSet.Union2(out outImage, null, ho_tmp);
        }
    }
 }
