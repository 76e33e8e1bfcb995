/*
 * Axis-aligned rectangle ROI stored as top-left and bottom-right corners, with nine handles: four
 * corners, four edge midpoints and the center. moveByHandle changes only the corner coordinates
 * tied to the grabbed handle. updateHandlePos then recomputes every handle point from the corners,
 * so the handles match the shape after each drag.
 */
using System;

using HalconDotNet;

namespace HalROIs
{
    [Serializable]
	public partial class ROIRectangle1 : ROI
	{
		//矩形坐标
        //类成员，左上角与右下角的行列坐标
		private double topLeftR, topLeftC, bottomRightR, bottomRightC;

		//处理矩形边框的句柄坐标
		private HTuple rows,cols;

        //初始化ROI类成员属性
		public ROIRectangle1()
		{
			ROIShapeType=ROIShapeType.Rectangle1;
			OperatorFlag = ROIOpMode.MODE_ROI_POS;
			NumHandles = 9;
			// Handle 8 is the center, so a drag without a prior hit-test moves the whole
			// rectangle.
			activeHandleIdx = 8;
		}

		public ROIRectangle1(double topLeftR, double topLeftC, double bottomRightR, double bottomRightC) : this()
		{
			this.topLeftR = topLeftR;
			this.topLeftC = topLeftC;
			this.bottomRightR = bottomRightR;
			this.bottomRightC = bottomRightC;

			rebuildROI();
		}

        //设置默认ROI矩形参数，此函数调用于ROIController类
		public override void createROI(double midX, double midY)
		{
			// Makes a 100 by 100 square centered on the click.
			topLeftR = midY - 50;
			topLeftC = midX - 50;
			bottomRightR = midY + 50;
			bottomRightC = midX + 50;

			rebuildROI();
		}

        //句柄重置
		public override void rebuildROI()
		{
            // Makes the center the active handle again and recomputes the handles from the stored
            // corners.
            NumHandles = 9;
            activeHandleIdx = 8;
			updateHandlePos(); 
		}

        //绘制矩形框
		public override void draw(HWindow window,bool bShowHandles)
		{
			window.DispRectangle1(topLeftR, topLeftC, bottomRightR, bottomRightC);
			
			if (bShowHandles)
			{
				for (int i = 0;i < NumHandles; i++)
				window.DispRectangle2(rows[i].D, cols[i].D, 0,
                                HandleBoxWidth, HandleBoxWidth);
			}
	   
		}

        //计算矩形句柄数组中距离传进参数图像点最近的句柄
		public override double distToClosestHandle(double imgX, double imgY)
		{
			return distToClosestHandle(rows, cols, imgX, imgY);
		}


        //单独列出激活状态的矩形框句柄的显示
		public override void displayActive(HWindow window)
		{
			window.DispRectangle2(rows[activeHandleIdx].D, cols[activeHandleIdx].D, 0,
                                HandleBoxWidth, HandleBoxWidth);

		}

        //转换为halcon的图像类
		public override HRegion getRegion()
		{
			HRegion region = new HRegion();
			region.GenRectangle1(topLeftR, topLeftC, bottomRightR, bottomRightC);

			return region;
		}

		public override HTuple getModelData()
		{
			return new HTuple(new double[] {
				topLeftR, topLeftC, bottomRightR, bottomRightC });
		}
        
        //根据句柄不同，分类改变边框及句柄尺寸，根据当前激活的句柄所在的位置改变类成员属性
        //以此改变移动前后的ROI
		public override void moveByHandle(double newX, double newY)
		{
			switch (activeHandleIdx)
			{
				case 0:
					// A corner handle sets one row and one column; corners are not swapped when
					// one is dragged past the other.
					topLeftR = newY;
					topLeftC = newX;
					break;

				case 1:
					topLeftR = newY;
					bottomRightC = newX;
					break;

				case 2:
					bottomRightR = newY;
					bottomRightC = newX;
					break;

				case 3:
					bottomRightR = newY;
					topLeftC = newX;
					break;

				// Edge handles 4 to 7 (top, right, bottom, left) each change a single coordinate.
				case 4:
					topLeftR = newY;
					break;

				case 5:
					bottomRightC = newX;
					break;

				case 6:
					bottomRightR = newY;
					break;

				case 7:
					topLeftC = newX;
					break;

				case 8:
					// The center handle shifts both corners by the offset from the current center.
					// Example: with corners (0,0) and (100,100) and the pointer at column 60, row
					// 70, rDelta is 20 and cDelta is 10, so the corners become (20,10) and
					// (120,110).
					double rDelta = newY - (topLeftR + bottomRightR) * 0.5;
					double cDelta = newX - (topLeftC + bottomRightC) * 0.5;

					topLeftC += cDelta;
					bottomRightC += cDelta;

					topLeftR += rDelta;
					bottomRightR += rDelta;

					break;

			}

			updateHandlePos();

		}

        //根据矩形边角坐标更新句柄数组坐标
		private void updateHandlePos()
		{
            // Handle order is 0 top-left, 1 top-right, 2 bottom-right, 3 bottom-left, 4 top
            // middle, 5 right middle, 6 bottom middle, 7 left middle and 8 center; the cases in
            // moveByHandle rely on this order.
            rows = new HTuple(new double[]{  topLeftR, topLeftR, bottomRightR, 
                                             bottomRightR, topLeftR, 
                                             (topLeftR + bottomRightR) * 0.5, bottomRightR,
                                             (topLeftR + bottomRightR) * 0.5, 
                                             (topLeftR + bottomRightR) * 0.5 });

            cols = new HTuple(new double[]{topLeftC, bottomRightC,bottomRightC, topLeftC, 
                                             (topLeftC + bottomRightC) * 0.5, bottomRightC,
                                             (topLeftC + bottomRightC) * 0.5, topLeftC, 
                                             (topLeftC + bottomRightC) * 0.5});
		}


        public override roi_collRoiObj MakeROICollObj()
        {
            roi_collRoiRect1 rr = new roi_collRoiRect1();

            rr.operation = roiOperation.union ;
            // Only MODE_ROI_NEG exports as complement; the corners are copied unchanged.
            if (OperatorFlag == ROIOpMode.MODE_ROI_NEG)
                rr.complement = roiComplement.yes;
            else rr.complement = roiComplement.no;

            roi_collRoiRect1Data data = new roi_collRoiRect1Data();

            data.row1 = topLeftR;
            data.col1 = topLeftC;
            data.row2 = bottomRightR;
            data.col2 = bottomRightC;
            rr.data = data;
            return rr;
        }

        public void GetRectangle1Data(out double topLeftR, out double topLeftC,
                                out double bottomRightR, out double bottomRightC)
        {
            topLeftR = this.topLeftR;
            topLeftC = this.topLeftC;
            bottomRightR = this.bottomRightR;
            bottomRightC = this.bottomRightC;
        }

	}
}
