/*
 * Handles a circular ROI: centre Row and Column (y and x), plus Radius. createROI and moveByHandle
 * change these values, and both end in updateHandlePos. That method rebuilds the rows/cols handle
 * tuples that draw, displayActive and distToClosestHandle read, so those tuples stay in step with
 * the circle. getRegion, getModelData and MakeROICollObj export the current circle as a HALCON
 * region, as a (row, column, radius) tuple and as a collection object.
 */
using System;

using HalconDotNet;

namespace HalROIs
{
    /// <summary>
    /// The interactive part of the circle: two handles, 0 the center and 1 a point on the rim.
    /// </summary>
    [Serializable]
	public partial class ROICircle : ROI
	{
		//句柄坐标
		private HTuple rows, cols;

        //设置默认圆心及半径
		public override void createROI(double midX, double midY)
		{
			Row = midY;
			Column = midX;
			// A new circle has a fixed radius of 50 pixels around the clicked point.
			Radius = 50;

			rebuildROI();
		}

        //句柄重置
		public override void rebuildROI()
		{
			NumHandles = 2;
			// The center handle is active by default, so a drag right after creation moves the
			// whole circle.
			activeHandleIdx = 0;
			updateHandlePos();
		}

        //绘制圆及句柄
		public override void draw(HWindow window, bool bShowHandles)
		{
			window.DispCircle(Row, Column, Radius);

			if (bShowHandles)
			{
				// DispRectangle2 takes half edge lengths, so each handle is a square whose edge is
				// twice HandleBoxWidth.
				for (int i = 0; i < NumHandles; i++)
					window.DispRectangle2(rows[i].D, cols[i].D, 0,
                                HandleBoxWidth, HandleBoxWidth);
			}
		}

        //计算距离最近的句柄
		public override double distToClosestHandle(double x, double y)
		{
			// The base overload is given the current handle coordinates, which updateHandlePos
			// keeps current after every change.
			return distToClosestHandle(rows, cols, x, y);
		}

		public override void displayActive(HWindow window)
		{
			window.DispRectangle2(rows[activeHandleIdx].D, cols[activeHandleIdx].D, 0,
                                HandleBoxWidth, HandleBoxWidth);
		}

		public override HRegion getRegion()
		{
			HRegion region = new HRegion();
			region.GenCircle(Row, Column, Radius);

			return region;
		}

		public override HTuple getModelData()
		{
			return new HTuple(new double[] { Row, Column, Radius });
		}

        //句柄0移动圆，句柄1改变半径
		public override void moveByHandle(double newX, double newY)
		{
			switch (activeHandleIdx)
			{
				case 0:
					Row = newY;
					Column = newX;
					break;

				case 1:
					// Example: with the centre at row 100, column 100 and the pointer at x 130, y
					// 140, the radius becomes 50. The rim handle then snaps to row 100, column 150
					// instead of following the pointer.
					Radius = HMisc.DistancePp(Row, Column, newY, newX);
					break;
			}

			updateHandlePos();
		}

        //圆心及圆周右侧点
		private void updateHandlePos()
		{
			// The rim handle always sits on the right of the centre, on the same row.
			rows = new HTuple(new double[] { Row, Row });
			cols = new HTuple(new double[] { Column, Column + Radius });
		}

        public override roi_collRoiObj MakeROICollObj()
        {
            roi_collRoiCircle rr = new roi_collRoiCircle();

            // Every circle is exported as a union. A negative ROI is marked by the complement
            // flag, not by a different operation.
            rr.operation = roiOperation.union;
            if (OperatorFlag == ROIOpMode.MODE_ROI_NEG)
                rr.complement = roiComplement.yes;
            else rr.complement = roiComplement.no;

            roi_collRoiCircleData data = new roi_collRoiCircleData();
            data.row = Row;
            data.col = Column;
            data.radius = Radius;

            rr.data = data;
            return rr;
        }
	}
}
