/*
 * Rotated rectangle ROI given by a center, an angle phi and half-lengths length1 and length2, with
 * six handles: the ends of both axes, the center and a rotation handle. updateHandlePos maps unit
 * handle points through a translate, rotate and scale transform. moveByHandle inverts the unscaled
 * transform to read where the dragged point lies along the rectangle's axes. hom2D is not
 * serialized, so rebuildROI has to run after deserialization before a drag.
 */
using System;

using HalconDotNet;

namespace HalROIs
{
    [Serializable]
	public partial class ROIRectangle2 : ROI
	{
		//矩形的宽和高
        //类成员，长度和高度
		private double length1, length2;

		//矩形中心坐标
		private double midR, midC;

		//矩形旋转角度
		private double phi;

		//句柄坐标
		private HTuple rowsInit, colsInit, rows, cols;

		/// <summary>
		/// Translation and rotation only; the length scaling is applied in a local matrix in
		/// updateHandlePos.
		/// </summary>
		[NonSerialized]
		private HHomMat2D hom2D;

		//初始化ROI对象
		public ROIRectangle2(double midR, double midC, double phi, double length1, double length2) : this()
		{
			this.midR = midR;
			this.midC = midC;
			this.length1 = length1;
			this.length2 = length2;
			this.phi = phi;

			rebuildROI();
		}

        //设置ROI矩形默认长宽及中心
		public override void createROI(double midX, double midY)
		{
			// Default shape: half-lengths 100 and 60, unrotated, centered on the click.
			midR = midY;
			midC = midX;
			length1 = 100;
			length2 = 60;
			phi = 0.0;

			rebuildROI();
		}

		public ROIRectangle2()
		{
            ROIShapeType = ROIShapeType.Rectangle2;
            OperatorFlag = ROIOpMode.MODE_ROI_POS;
			NumHandles = 6;
			activeHandleIdx = 4;
		}

        //重置句柄坐标及数量
		public override void rebuildROI()
		{
			// Unit handle points as (column, row): 0 and 1 at the ends of the first axis, 2 and 3
			// at the ends of the second, 4 at the center and 5 at 0.6 of the first axis for
			// rotation.
			rowsInit = new HTuple(new double[] { 0, 0, -1, 1, 0, 0 });
            colsInit = new HTuple(new double[] { -1, 1, 0, 0, 0, 0.6 });

			hom2D = new HHomMat2D();
			updateHandlePos();
			NumHandles = 6;
			activeHandleIdx = 4;
		}

        //绘制ROI
        //绘制方向箭头
		public override void draw(HWindow window, bool bShowHandles)
		{
			// The lengths are half-widths for DispRectangle2, so a length1 of 100 gives a 200-unit
			// side; phi is negated for HALCON here and in getRegion.
			window.DispRectangle2(midR, midC, -phi, length1, length2);

			if (bShowHandles)
			{
				for (int i = 0; i < NumHandles; i++)
					window.DispRectangle2(rows[i].D, cols[i].D, -phi,
                                HandleBoxWidth, HandleBoxWidth);
			}

			// The direction arrow is 1.2 times length2 long and points along phi.
			window.DispArrow(midR, midC,
				midR + Math.Sin(phi) * length2 * 1.2,
				midC + Math.Cos(phi) * length2 * 1.2,
				5);
           
		}

        //获取当前应用点与ROI中最近句柄的距离
		public override double distToClosestHandle(double x, double y)
		{
			return distToClosestHandle(rows, cols, x, y);
		}

        //将激活句柄点相关的显示函数
		public override void displayActive(HWindow window)
		{
			window.DispRectangle2(
				rows[activeHandleIdx].D, cols[activeHandleIdx].D, -phi,
                                HandleBoxWidth, HandleBoxWidth);

			if (activeHandleIdx == 5)
				window.DispArrow(midR, midC,
					midR + Math.Sin(phi) * length2 * 1.2,
					midC + Math.Cos(phi) * length2 * 1.2,
					5);
		}

        //转换为halcon图像区域类
		public override HRegion getRegion()
		{
			HRegion region = new HRegion();
			region.GenRectangle2(midR, midC, -phi, length1, length2);

			return region;
		}

        //数据序列化
		public override HTuple getModelData()
		{
			return new HTuple(
				new double[] { midR, midC, phi, length1, length2 });
		}

		public override void moveByHandle(double newX, double newY)
		{
            // The inverse is taken once before any field changes, so it maps from the frame the
            // drag started in.
            HHomMat2D tmp = hom2D.HomMat2dInvert();

			switch (activeHandleIdx)
			{
                //左右两侧句柄，改变长度1
				case 0:
				case 1:
					// Near-horizontal angles take the new column and derive the row offset via
					// tan(phi); steeper angles take the new row, which keeps the tangent finite.
					// The returned tuple is the local first-axis coordinate, and the out value is
					// the second-axis one.
					if (Math.Abs(phi) <= Math.PI / 4 || Math.Abs(phi) >= 3 * Math.PI / 4)
					{
                        double dx = newX - cols[activeHandleIdx].D;
                        double dy = dx * Math.Tan(phi);
                        double x;
                        HTuple temp = tmp.AffineTransPoint2d(newX, rows[activeHandleIdx].D + dy, out x);

						// Example: at phi 0 with the center at column 300, dragging handle 1 to
						// column 350 gives a local value of 50, so length1 becomes 50.
						length1 = Math.Abs(temp.D);
                        checkForRange(temp, x);
					}
					else
					{
                        double dy = newY - rows[activeHandleIdx].D;
                        double dx = dy / Math.Tan(phi);
                        double y;

                        HTuple temp = tmp.AffineTransPoint2d(cols[activeHandleIdx].D + dx, newY, out y);

						length1 = Math.Abs(temp.D);

                        checkForRange(temp, y);
					}

					break;

				case 2:
				case 3:
					if (Math.Abs(phi) <= Math.PI / 4 || Math.Abs(phi) >= 3 * Math.PI / 4)
					{
                        double dy = newY - rows[activeHandleIdx].D;
                        double dx = -dy * Math.Tan(phi);
                        double x;
                        HTuple temp = tmp.AffineTransPoint2d(cols[activeHandleIdx].D + dx, newY, out x);

						// For handles 2 and 3, the second-axis coordinate (the out value) becomes
						// length2.
						length2 = Math.Abs(x);

                        checkForRange(temp, x);
						
					}
					else
					{
                        double dx = newX - cols[activeHandleIdx].D;
                        double dy = -dx / Math.Tan(phi);
                        double y;

                        HTuple temp = tmp.AffineTransPoint2d(newX, rows[activeHandleIdx].D + dy, out y);

						length2 = Math.Abs(y);

						checkForRange(temp, y);
					   
					}

					break;

				case 4:
					// Moving the center keeps the lengths and the angle.
					midC = newX; midR = newY;
					break;

				case 5:
                    // The angle runs from the center handle to the pointer via Atan2 of the row
                    // and column offsets; a pointer directly to the right of the center gives phi
                    // 0.
                    double dif_row = newY - rows[4].D;
                    double dif_col = newX - cols[4].D;

					phi = Math.Atan2(dif_row, dif_col);
					break;
			}

			updateHandlePos();
		}

		private void updateHandlePos()
		{
			hom2D.HomMat2dIdentity();
			hom2D = hom2D.HomMat2dTranslate(midC, midR);
			hom2D = hom2D.HomMat2dRotateLocal(phi);
			HHomMat2D tmp = hom2D.HomMat2dScaleLocal(length1, length2);
			cols = tmp.AffineTransPoint2d(colsInit, rowsInit, out rows);
		}

        //检查数据是否可行，当前处理点越过中心时本边长度置为0.1
		private void checkForRange(double x, double y)
		{
			// Handles 0 and 2 sit at negative local coordinates and 1 and 3 at positive ones;
			// crossing the center sets that length to 0.1 rather than letting it change sign.
			switch (activeHandleIdx)
			{
				case 0:
					if (x >= 0) length1 = 0.1; 
					break;

				case 1:
					if (x <= 0) length1 = 0.1; 
					break;

				case 2:
					if (y >= 0) length2 = 0.1; 
					break;

				case 3:
					if (y <= 0) length2 = 0.1; 
					break;
			}
		}



        public void GetRectangle2Data(out double midR, out double midC,
                                out double length1, out double length2, out double phi)
        {
            midR = this.midR;
            midC = this.midC;
            length1 = this.length1;
            length2 = this.length2;
            phi = this.phi;
        }

        public override roi_collRoiObj MakeROICollObj()
        {
            roi_collRoiRect2 rr = new roi_collRoiRect2();

            // Only MODE_ROI_NEG exports as complement; phi is exported negated in degrees, so π/4
            // becomes -45.
            if (OperatorFlag == ROIOpMode.MODE_ROI_NEG)
                rr.complement = roiComplement.yes;
            else rr.complement = roiComplement.no;
            rr.operation = roiOperation.union;

            roi_collRoiRect2Data data = new roi_collRoiRect2Data();
            data.row = midR;
            data.col = midC;
            data.len1 = length1;
            data.len2 = length2;
            data.phi = -phi * 180.0 / Math.PI;

            rr.data = data;
            return rr;

        }
	}
}
