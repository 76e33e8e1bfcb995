/*
 * Rotated ellipse ROI described by a center, an angle phi and two radii, with six handles: the two
 * ends of each axis, the center, and a rotation handle on the first axis. Handle positions come
 * from unit points mapped through a translate, rotate and scale transform. moveByHandle maps the
 * dragged point back through the inverse of the unscaled transform to read the new radius, then
 * rebuilds the handles. The transforms are not serialized, so rebuildROI must run after
 * deserialization before moveByHandle is used.
 */
using System;

using HalconDotNet;


namespace HalROIs
{
    [Serializable]
	public partial class ROIEllipse : ROI
	{
		//椭圆半径，初始在X轴正方向
        //类成员，半径1为x轴方向长度，半径2为y轴方向
		private double radius1, radius2;

		//中心坐标
        private double midR, midC;

		//旋转角度
		private double phi;

		//显示句柄的坐标
		private HTuple rowsInit, colsInit, rows, cols;

		/// <summary>
		/// Translate-and-rotate transform from ellipse-local to image coordinates, without the
		/// radius scaling.
		/// </summary>
		[NonSerialized]
		private HHomMat2D hom2D;
		/// <summary>
		/// Scratch matrix: it holds the scaled transform in updateHandlePos and the inverse of
		/// hom2D in moveByHandle.
		/// </summary>
		[NonSerialized]
        private HHomMat2D tmp;

        public ROIEllipse()
        {
            ROIShapeType = ROIShapeType.Ellipse;
            OperatorFlag = ROIOpMode.MODE_ROI_POS;
            NumHandles = 6;
            // Handle 4 is the center, so a drag with no prior hit-test moves the whole ellipse.
            activeHandleIdx = 4;
        }

        //创建并初始化ROI对象的属性
        public ROIEllipse(double row, double col, double phi, double radius1, double radius2) : this()
		{
			this.midR = row;
			this.midC = col;
			this.radius1 = radius1;
			this.radius2 = radius2;
			this.phi = phi;

			rebuildROI();
		}

        public double Row
        {
            get { return midR; }
            set { midR = value; }
        }

        public double Column
        {
            get { return midC; }
            set { midC = value; }
        }

        public double Phi
        {
            get { return phi; }
            set { phi = value; }
        }

        public double Radius1
        {
            get { return radius1; }
            set { radius1 = value; }
        }

        public double Radius2
        {
            get { return radius2; }
            set { radius2 = value; }
        }

        //设置默认属性
		public override void createROI(double midX, double midY)
		{
			// Places a 100 by 60 unrotated ellipse centered on the click; X is a column and Y is a
			// row.
			midR = midY;
			midC = midX;
			radius1 = 100;
			radius2 = 60;
			phi = 0.0;

			rebuildROI();
		}

        //重置句柄属性
		public override void rebuildROI()
		{
            // Unit handle points as (column, row) pairs: 0 and 1 at -1 and +1 on the first axis, 2
            // and 3 at -1 and +1 on the second, 4 at the center and 5 at 0.6 of the first axis.
            // With the center at row 200, column 300, radii 100 and 60 and phi 0, they land at
            // columns 200, 400, 300, 300, 300, 360 and rows 200, 200, 140, 260, 200, 200.
            rowsInit = new HTuple(new double[] { 0, 0, -1, 1, 0, 0 });
            colsInit = new HTuple(new double[] { -1, 1, 0, 0, 0, 0.6 });

			hom2D = new HHomMat2D();
			tmp = new HHomMat2D();
            

			updateHandlePos();
		    NumHandles = 6;
            activeHandleIdx = 4;
			
		}

        //绘制ROI
        //显示椭圆，显示句柄（共6个），绘制方向箭头
		public override void draw(HWindow window, bool bShowHandles)
		{
			// phi is kept in the column/row frame of the handle transform, where rows grow
			// downward, so it is negated for the HALCON display and region calls.
			window.DispEllipse(midR, midC, -phi, radius1, radius2);

			if (bShowHandles)
			{
				for (int i = 0; i < NumHandles; i++)
					window.DispRectangle2(rows[i].D, cols[i].D, -phi,
                                HandleBoxWidth, HandleBoxWidth);
			}

			// The arrow shows the direction of phi along the first axis and is 1.2 times radius1
			// long.
			window.DispArrow(midR, midC, 
				midR + Math.Sin(phi) * radius1 * 1.2,
				midC + Math.Cos(phi) * radius1 * 1.2,
				5);
		}


        //计算x,y应用点到与其最近的句柄的距离
		public override double distToClosestHandle(double x, double y)
		{
			return distToClosestHandle(rows, cols, x, y);
		}

        //控制当前激活句柄的绘制
		public override void displayActive(HWindow window)
		{
			window.DispRectangle2(
				rows[activeHandleIdx].D, cols[activeHandleIdx].D, -phi,
                                HandleBoxWidth, HandleBoxWidth);

			// When the rotation handle is grabbed, the direction arrow is drawn again in the
			// active handle color.
			if (activeHandleIdx == 5)
                window.DispArrow(midR, midC,
					midR + Math.Sin(phi) * radius1 * 1.2,
					midC + Math.Cos(phi) * radius1 * 1.2,
					5);
		}


		public override HRegion getRegion()
		{
			HRegion region = new HRegion();
			region.GenEllipse(midR, midC, -phi, radius1, radius2);

			return region;
		}

		public override HTuple getModelData()
		{
			return new HTuple(
				new double[] { midR, midC, phi, radius1, radius2});
		}

        //移动使用handle的ROI
		public override void moveByHandle(double newX, double newY)
		{
			double qx = 0, qy = 0;

			switch (activeHandleIdx)
			{
				case 0:
				case 1:

					// Projects the drag onto the first axis. Near-horizontal angles take the new
					// column and derive the row offset from tan(phi); steeper angles take the new
					// row and divide by tan(phi), so the tangent never nears infinity. The inverse
					// transform then gives the point in the axis frame.
					if (Math.Abs(phi) <= Math.PI / 4 ||
						Math.Abs(phi) >= 3 * Math.PI / 4)
					{
						double dx = newX - cols[activeHandleIdx].D;
						double dy = dx * Math.Tan(phi);

						tmp = hom2D.HomMat2dInvert();
						qx = tmp.AffineTransPoint2d(newX, rows[activeHandleIdx].D + dy, out qy);
					}
					else
					{
						double dy = newY - rows[activeHandleIdx].D;
						double dx = dy / Math.Tan(phi);

						tmp = hom2D.HomMat2dInvert();
						qx = tmp.AffineTransPoint2d(cols[activeHandleIdx].D + dx, newY, out qy);
					}

					// Example: at phi 0 with the center at column 300, dragging handle 1 to column
					// 380 gives qx 80, so radius1 becomes 80. Dragging handle 0 past the center
					// makes qx non-negative, and checkForRange shrinks radius1 to 0.01.
					radius1 = Math.Abs(qx);
					checkForRange(qx, qy);
					break;

				case 2:
				case 3:
					if (Math.Abs(phi) <= Math.PI / 4 ||
						Math.Abs(phi) >= 3 * Math.PI / 4)
					{
						double dy = newY - rows[activeHandleIdx].D;
						double dx = -dy * Math.Tan(phi);

						tmp = hom2D.HomMat2dInvert();
						qx = tmp.AffineTransPoint2d(cols[activeHandleIdx].D + dx, newY, out qy);
					}
					else
					{
						double dx = newX - cols[activeHandleIdx].D;
						double dy = -dx / Math.Tan(phi);

						tmp = hom2D.HomMat2dInvert();
						qx = tmp.AffineTransPoint2d(newX, rows[activeHandleIdx].D + dy, out qy);
					}

					// Same projection on the second axis; the offset along it becomes radius2.
					radius2 = Math.Abs(qy);
					checkForRange(qx, qy);
					break;

				case 4:
					// The center handle moves the ellipse without changing the radii or the angle.
					midC = newX; midR = newY;
					break;

				case 5:
					double dif_y, dif_x;

					// The angle is measured from the center handle to the pointer; dragging
					// straight down (positive row offset, zero column offset) gives phi = π/2.
					dif_y = newY - rows[4].D;
					dif_x = newX - cols[4].D;

					phi = Math.Atan2(dif_y, dif_x);

					break;

			}
			// Handles are recomputed after every drag, so the hom2D used by the next drag matches
			// the new shape.
			updateHandlePos();
		}

		private void updateHandlePos()
		{
			// Puts the center translation and the rotation by phi into hom2D and applies the
			// radius scaling only in tmp, so the inverse of hom2D in moveByHandle yields unscaled
			// axis coordinates.
			hom2D.HomMat2dIdentity();
			hom2D = hom2D.HomMat2dTranslate(midC, midR);
			hom2D = hom2D.HomMat2dRotateLocal(phi);
			tmp = hom2D.HomMat2dScaleLocal(radius1, radius2);
			cols = tmp.AffineTransPoint2d(colsInit, rowsInit, out rows);
		}
		
		private void checkForRange(double x, double y)
		{
			// Handles 0 and 2 lie at negative local coordinates and 1 and 3 at positive ones; when
			// a drag crosses the center to the other side, the radius collapses to 0.01 instead of
			// flipping.
			switch (activeHandleIdx)
			{
				case 0:
					if (x >= 0) 
						radius1 = 0.01;
						break;

					case 1:
					if (x <= 0) 
						radius1 = 0.01;
						break;

				case 2:
					if (y >= 0) 
						radius2 = 0.01;
						break;

				case 3:
					if (y <= 0)
						radius2 = 0.01;
						break;
			}
		}

        /// <summary>
        /// Only MODE_ROI_NEG maps to complement; the other modes, the _COM ones included, export as
        /// a plain union. The angle is exported negated in degrees, so phi π/2 becomes -90.
        /// </summary>
        public override roi_collRoiObj MakeROICollObj()
        {
            roi_collRoiEllipse rr = new roi_collRoiEllipse();

            rr.operation = roiOperation.union ;
            if (OperatorFlag == ROIOpMode.MODE_ROI_NEG)
                rr.complement = roiComplement.yes;
            else rr.complement = roiComplement.no;


            roi_collRoiEllipseData data = new roi_collRoiEllipseData();
            data.row = Row;
            data.col = Column;
            data.phi = -Phi * 180.0 / Math.PI;
            data.radius1 = radius1;
            data.radius2 = radius2;

            rr.data = data;
            return rr;
        }
	}
}
