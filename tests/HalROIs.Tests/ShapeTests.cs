using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using HalconDotNet;
using HalROIs;
using Xunit;

namespace HalROIs.Tests
{
    public class ShapeTests
    {
        // Draws the shape at column 200, row 150 with the controller's mouse calls, then drags
        // from one point to another; returns the shape's model data.
        private static double[] DrawAndDrag(ROI shape, double fromX, double fromY, double toX, double toY)
        {
            ROIController rc = TestSupport.Control().GetCurrentROIController();
            rc.setROIShape(shape);
            Assert.Equal(0, rc.mouseDownAction(200, 150));
            Assert.Equal(0, rc.mouseDownAction(fromX, fromY));
            rc.mouseMoveAction(toX, toY);
            HTuple data = shape.getModelData();
            return Enumerable.Range(0, data.Length).Select(i => Math.Round(data[i].D, 6)).ToArray();
        }

        [Fact]
        public void Rectangle1CornerHandleResizes()
        {
            Assert.Equal(new double[] { 100, 150, 230, 270 }, DrawAndDrag(new ROIRectangle1(), 250, 200, 270, 230));
        }

        [Fact]
        public void Rectangle2RotationHandleTurnsItAsItIsShown()
        {
            ROIRectangle2 shape = new ROIRectangle2();
            Assert.Equal(new double[] { 150, 200, Math.Round(Math.PI / 2, 6), 100, 60 }, DrawAndDrag(shape, 260, 150, 200, 210));
            // Dragged straight down, its length runs along the rows.
            HRegion region = shape.getRegion();
            Assert.Equal(1, region.Intersection(new HRegion(240, 200, 240, 200)).AreaCenter(out _, out _));
            Assert.Equal(0, region.Intersection(new HRegion(150, 290, 150, 290)).AreaCenter(out _, out _));
        }

        [Fact]
        public void CircleRimHandleSetsRadius()
        {
            Assert.Equal(new double[] { 150, 200, 80 }, DrawAndDrag(new ROICircle(), 250, 150, 200, 230));
        }

        [Fact]
        public void EllipseRadiusHandleResizes()
        {
            Assert.Equal(new double[] { 150, 200, 0, 120, 60 }, DrawAndDrag(new ROIEllipse(), 300, 150, 320, 150));
        }

        [Fact]
        public void SavedDocumentLoadsBackEqual()
        {
            HalROIsCtrl ctrl = TestSupport.Control();
            List<ROI> rois = new List<ROI>
            {
                new ROIRectangle1(10, 20, 110, 220),
                new ROIRectangle2(200, 150, 0.4, 50, 20),
                new ROICircle { Row = 120, Column = 300, Radius = 25, OperatorFlag = ROIOpMode.MODE_ROI_NEG },
                new ROIEllipse(180, 260, -0.3, 40, 15),
            };
            ctrl.AddROIs(rois, 0);
            string file = TestSupport.TempFile(".xml");
            ctrl.SaveROIs(file, 0);
            ctrl.LoadROIs(file, 1);

            List<ROI> back = ctrl.GetROIDoc(1).ROIs;
            Assert.Equal(rois.Select(r => r.GetType()), back.Select(r => r.GetType()));
            Assert.Equal(back.Select(r => r.ROIShapeType), rois.Select(r => r.ROIShapeType));
            for (int i = 0; i < rois.Count; i++)
            {
                Assert.Equal(rois[i].OperatorFlag, back[i].OperatorFlag);
                HTuple a = rois[i].getModelData(), b = back[i].getModelData();
                for (int k = 0; k < a.Length; k++)
                    Assert.Equal(a[k].D, b[k].D, 9);
            }
        }

        [Fact]
        public void NegativeShapeIsCutFromTheRegion()
        {
            HalROIsCtrl ctrl = TestSupport.Control();
            ctrl.AddROIs(new List<ROI>
            {
                new ROIRectangle1(0, 0, 99, 99),
                new ROICircle { Row = 50, Column = 40, Radius = 10, OperatorFlag = ROIOpMode.MODE_ROI_NEG },
            }, 0);

            double row, column;
            int area = ctrl.CalculateROIRegion(0).AreaCenter(out row, out column);

            int n = 0;
            double rows = 0, columns = 0;
            for (int r = 0; r < 100; r++)
                for (int c = 0; c < 100; c++)
                    if ((r - 50) * (r - 50) + (c - 40) * (c - 40) > 100)
                    {
                        n++;
                        rows += r;
                        columns += c;
                    }
            Assert.Equal(n, area);
            Assert.Equal(rows / n, row, 9);
            Assert.Equal(columns / n, column, 9);
        }

        [Fact]
        public void CreateROIsLAndGetROISRegionUseTheShapesAsDrawn()
        {
            HalROIsCtrl ctrl = TestSupport.Control();
            ROIController rc = ctrl.GetCurrentROIController();
            ROIRectangle2 rect = new ROIRectangle2 { Row = 100, Column = 120, Phi = 0.5, Length1 = 40, Length2 = 10 };
            ROICircle circle = new ROICircle { Row = 180, Column = 250, Radius = 20 };

            rc.CreateROIs_L(ctrl.HWindowControl.HalconWindow, (int)ROIOpMode.MODE_ROI_POS, new List<ROI> { rect, circle });
            Assert.Equal(new ROI[] { rect, circle }, rc.GetDrawedROIs(null));
            Assert.Equal(-1, rc.getActiveROIIdx());

            HRegion all = new HRegion(rc.GetROISRegion(null));
            HRegion expected = rect.getRegion().Union2(circle.getRegion());
            Assert.Equal(0, expected.Difference(all).AreaCenter(out _, out _));
            Assert.Equal(0, all.Difference(expected).AreaCenter(out _, out _));
        }

        [Fact]
        public void ClearingOrReplacingTheListLeavesNoROIActive()
        {
            HalROIsCtrl ctrl = TestSupport.Control();
            ROIController rc = ctrl.GetCurrentROIController();
            rc.AddROI(new ROIRectangle1(10, 10, 50, 50));
            rc.DeleteAllROIList();
            Assert.Null(rc.getActiveROI());
            ctrl.Repaint();

            rc.AddROI(new ROIRectangle1(10, 10, 50, 50));
            rc.AddROI(new ROICircle { Row = 100, Column = 100, Radius = 20 });
            List<ROIsEventType> events = new List<ROIsEventType>();
            rc.SetList(new List<ROI> { new ROIRectangle1(60, 60, 90, 90) }, (c, evt) => events.Add(evt));
            Assert.Null(rc.getActiveROI());
            Assert.Equal(ROIsEventType.EVENT_RESET_ROILIST, Assert.Single(events));
            ctrl.Repaint();
        }
    }
}
