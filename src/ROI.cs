/*
 * Base type shared by every ROI shape: it holds the handle count, the grabbed handle index, the
 * positive/negative mode and a line style, and combines a list of ROIs into one HALCON region.
 * Subclasses supply the geometry through the abstract members. The controller calls
 * distToClosestHandle to pick a handle and then moveByHandle to drag it. MakeROIsRegion folds each
 * ROI's getRegion result into one region in list order.
 */
using System;
using System.Collections.Generic;

using HalconDotNet;

namespace HalROIs
{
    //ROI抽象类
    [Serializable]
	public abstract class ROI
	{
		
		/// <summary>
		/// Shared by every shape and passed as both half-lengths to DispRectangle2, so each handle
		/// box spans about twice this value.
		/// </summary>
		public static int HandleBoxWidth = 5;

		public int NumHandles { get; set; }

		public ROIShapeType ROIShapeType { get; set; }

        //当前激活的句柄下标(当前被选中句柄，也表示当前句柄的位置)
		public int activeHandleIdx { get; set; }
		public int getActHandleIdx() { return activeHandleIdx; }

        //正负ROI模式
        public ROIOpMode OperatorFlag { get; set; }
        
        //ROI轮廓画笔线条样式
        public HTuple flagLineStyle = new HTuple();
        /// <summary>
        /// Builds the tuple that paintData later passes to SetLineStyle: segment lengths followed
        /// by a mode name. For example, DotLine gives [1.0, 3.0, "dot"]; SolidLine and any other
        /// value store an empty string.
        /// </summary>
        public void setDrawFlagLineStyle(linestyle linestyle)
        {
            switch(linestyle) 
            {
                case linestyle.DotLine:
                    string dot_mode = "dot";
                    HTuple hv_Dot = new HTuple(new double[] { 1.0, 3.0 });
                    flagLineStyle = hv_Dot.TupleConcat(dot_mode);
                    break;
                case linestyle.DashLine:
                     string dash_mode = "dash";
                    HTuple hv_Dash = new HTuple(new double[] { 7.0, 3.0 });
                    flagLineStyle = hv_Dash.TupleConcat(dash_mode);
                    break;
                case linestyle.DotDashLine:
                     string dotdash_mode = "dashdot";
                    HTuple hv_DotDash = new HTuple(new double[] { 7.0, 3.0 ,1.0});
                    flagLineStyle = hv_DotDash.TupleConcat(dotdash_mode);
                    break;
                case linestyle.SolidLine:
                     flagLineStyle = "";
                     break;
                default:
                     flagLineStyle = "";
                    break;
            }


        }


        //所有ROI集合的HRegion
        public static HRegion MakeROIsRegion(List<ROI> rois){

            return getROIsRegionList(rois);
        }

        /// <summary>
        /// A non-negative width makes the fold start from the full width by height image rectangle
        /// instead of an empty region.
        /// </summary>
        public static HRegion MakeROIsRegion(List<ROI> rois, int width, int height){
            
            return getROIsRegionList(rois,width,height);
           
        }

        private static HRegion getROIsRegionList(List<ROI> rois)
        {
            // A width of -1 selects the empty starting region.
            return getROIsRegionList(rois, -1, -1);
        }

        //将所有ROIs连接成一个区域
        private static HRegion getROIsRegionList(List<ROI> rois, int width, int height)
        {
            HRegion ret;
            // Each ROI is applied in list order, so the order changes the result. Starting empty,
            // a positive A followed by a negative B gives A minus B, while B followed by A gives
            // all of A.
            if (width >= 0)
                ret = new HRegion(0, 0, height - 1, width - 1);
            else
            {
                ret = new HRegion();
                ret.GenEmptyRegion();
            }

            foreach (ROI i in rois)
            {
                switch (i.OperatorFlag)
                {
                    case ROIOpMode.MODE_ROI_POS:
                        ret = ret.Union2(i.getRegion());
                        break;
                    case ROIOpMode.MODE_ROI_POS_COM:
                        // The _COM modes complement the running result after the union or
                        // difference, so everything accumulated so far is inverted, not only this
                        // ROI.
                        ret = ret.Union2(i.getRegion()).Complement();
                        break;
                    case ROIOpMode.MODE_ROI_NEG:
                        ret = ret.Difference(i.getRegion());
                        break;
                    case ROIOpMode.MODE_ROI_NEG_COM:
                        ret = ret.Difference(i.getRegion()).Complement();
                        break;
                    default:
                        break;
                }
            }
            return ret;
        }

		public abstract void createROI(double midX, double midY);
		public abstract void draw(HWindow window, bool bShowHandles);
		public abstract double distToClosestHandle(double x, double y);

		//计算应用点到各句柄的距离，最近的句柄成为激活句柄
		protected double distToClosestHandle(HTuple rows, HTuple cols, double x, double y)
		{
			// Measures from (x,y) to each of the first NumHandles handle points and, as a side
			// effect, makes the nearest one the active handle that moveByHandle will later drag.
			// If no distance falls below 10000, activeHandleIdx keeps its previous value and that
			// handle's distance is returned.
			double min = 10000;

			double[] dis = new double[NumHandles];

			for (int i = 0; i < NumHandles; i++)
				dis[i] = HMisc.DistancePp(y, x, rows[i].D, cols[i].D);

			for (int i = 0; i < NumHandles; i++)
			{
				if (dis[i] < min)
				{
					min = dis[i];
					activeHandleIdx = i;
				}
			}

			return dis[activeHandleIdx];
		}
		public abstract void displayActive(HWindow window);

		public abstract HRegion getRegion();
		public abstract HTuple getModelData();

		/// <summary>
		/// Moves whichever handle the last distToClosestHandle call made active.
		/// </summary>
		public abstract void moveByHandle(double newX, double newY);

		/// <summary>
		/// Recreates handle positions and any transforms from the stored geometry and resets the
		/// active handle; it must run before an ROI that was loaded from storage is drawn or
		/// dragged.
		/// </summary>
		public abstract void rebuildROI();

        public abstract roi_collRoiObj MakeROICollObj();

        public abstract HRegion GetRegionInstance();
        public abstract HRegion GetRegionInstance(int lppv);
        public abstract void Paint(HTuple win);
        public abstract void Union(out HObject outImage, out HObject ho_tmp, HSystem hsys = null);
		
	}
}
