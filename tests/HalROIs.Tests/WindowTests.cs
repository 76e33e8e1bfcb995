/*
 * These tests drive the ROI control and its view with synthetic Windows Forms mouse input, then
 * check the result through the status strip text, window dumps, context menu items, the image part
 * rectangle and saved DXF files. Each test builds its own control or view from fresh images, so no
 * state passes between tests. Image points are turned into window pixels with
 * TestSupport.ToWindow, so the assertions hold whatever zoom the view starts at.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using HalconDotNet;
using HalROIs;
using Xunit;

namespace HalROIs.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// Returns the first status item's text after a buttonless move to the window pixel over
        /// image point (row, column), with the strip made visible before the move.
        /// </summary>
        private static string StatusAfterMoveTo(HalROIsCtrl ctrl, double row, double column)
        {
            ctrl.RegisterHWindowControl();
            ctrl.StatusStripIsVisible = true;
            TestSupport.Mouse(ctrl.HWindowControl, "MouseMove", TestSupport.ToWindow(ctrl.HWindowControl, row, column), MouseButtons.None);
            return TestSupport.Find<StatusStrip>(ctrl).Items[0].Text;
        }

        [Fact]
        public void StatusStripShowsGrayValueUnderPointer()
        {
            HalROIsCtrl ctrl = TestSupport.Control(TestSupport.Image(320, 240, (r, c) => Color.FromArgb(c / 10, c / 10, c / 10)));
            // The gray value depends only on the column: 75 / 10 truncates to 7, which the strip
            // shows padded to three digits.
            Assert.EndsWith("Val: 007", StatusAfterMoveTo(ctrl, 50, 75));
        }

        [Fact]
        public void StatusStripShowsRgbValuesUnderPointer()
        {
            HalROIsCtrl ctrl = TestSupport.Control(TestSupport.Image(320, 240, (r, c) => Color.FromArgb(10, 20, c / 10)));
            // Red and green are fixed at 10 and 20, and blue is 75 / 10 = 7, each padded to three
            // digits.
            Assert.EndsWith("RGB: (010, 020, 007)", StatusAfterMoveTo(ctrl, 50, 75));
        }

        [Fact]
        public void DeletingAtAContourPointDropsItAndWritesTheRest()
        {
            HalROIsCtrl ctrl = TestSupport.Control();
            HWindowControl hwc = ctrl.HWindowControl;
            HObject hit, kept, both;
            // The hit contour runs along row 50 from column 40 to 80, and the kept one from (150,
            // 100) to (170, 130). Both go into one object under a single model entry.
            HOperatorSet.GenContourPolygonXld(out hit, new HTuple(new double[] { 50, 50, 50 }), new HTuple(new double[] { 40, 60, 80 }));
            HOperatorSet.GenContourPolygonXld(out kept, new HTuple(new double[] { 150, 170 }), new HTuple(new double[] { 100, 130 }));
            HOperatorSet.ConcatObj(hit, kept, out both);
            ctrl.AddIconicVar(both, null, "modelxld");
            string dxf = TestSupport.TempFile(".dxf");
            // The later deletions rewrite this same file, which is why it is read again after each
            // one.
            ctrl.SaveXld(dxf);

            // Right press and release pick the shape at the point, then the menu is opened there
            // and its delete item must be enabled before it is clicked.
            Action<double, double> deleteAt = (row, column) =>
            {
                Point p = TestSupport.ToWindow(hwc, row, column);
                TestSupport.Mouse(hwc, "MouseDown", p, MouseButtons.Right);
                TestSupport.Mouse(hwc, "MouseUp", p, MouseButtons.Right);
                hwc.ContextMenuStrip.Show(hwc, p);
                ToolStripItem delete = hwc.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "删除选中");
                Assert.True(delete.Enabled);
                delete.PerformClick();
                hwc.ContextMenuStrip.Close();
            };
            // Point (50, 60) is the middle vertex of the hit contour.
            deleteAt(50, 60);

            string text = File.ReadAllText(dxf);
            Assert.Single(Regex.Matches(text, "POLYLINE").Cast<Match>());
            // In DXF, group 10 carries X and group 20 carries Y, so this is the kept contour's
            // last vertex, column 130 and row 170.
            Assert.Contains("10\n130\n20\n170\n", text);

            // A second model entry keeps only its own contours; the file then holds that entry's.
            HObject hit2, kept2, both2;
            HOperatorSet.GenContourPolygonXld(out hit2, new HTuple(new double[] { 200, 200, 200 }), new HTuple(new double[] { 200, 220, 240 }));
            HOperatorSet.GenContourPolygonXld(out kept2, new HTuple(new double[] { 210, 230 }), new HTuple(new double[] { 250, 280 }));
            HOperatorSet.ConcatObj(hit2, kept2, out both2);
            ctrl.AddIconicVar(both2, null, "modelxld");
            deleteAt(200, 220);

            text = File.ReadAllText(dxf);
            Assert.Single(Regex.Matches(text, "POLYLINE").Cast<Match>());
            // Column 280 and row 230 are the last vertex of the second entry's kept contour.
            Assert.Contains("10\n280\n20\n230\n", text);
        }

        [Fact]
        public void MenuTurnedOffAndOnAgainKeepsClassItemsAndItsState()
        {
            HalROIsCtrl ctrl = TestSupport.Control();
            HWindowControl hwc = ctrl.HWindowControl;
            // After the menu is removed, VisibleMenu must rebuild it with the class items
            // included.
            ctrl.DisposeMenu();
            Assert.Null(hwc.ContextMenuStrip);

            ctrl.VisibleMenu();
            hwc.ContextMenuStrip.Show(hwc, new Point(10, 10));
            ToolStripItem[] items = hwc.ContextMenuStrip.Items.Cast<ToolStripItem>().ToArray();
            Assert.Contains(items, i => i.Text == "模板ROI");
            // With nothing selected, the delete and sign items must be disabled.
            Assert.All(items.Where(i => i.Text == "删除选中" || i.Text == "正" || i.Text == "负"), i => Assert.False(i.Enabled));
            items.First(i => i.Text == "搜索ROI").PerformClick();
            hwc.ContextMenuStrip.Close();
            // Clicking the search item sets the current ROI class to 1.
            Assert.Equal(1, ctrl.GetCurrentROIClass());
        }

        [Fact]
        public void DrawnShapeShowsInTheWindowInItsColour()
        {
            HalROIsCtrl ctrl = TestSupport.Control();
            ROIController rc = ctrl.GetCurrentROIController();
            rc.setROIShape(new ROIRectangle1());
            rc.mouseDownAction(160, 120);
            // The active rectangle spans rows 70 to 170; its top edge is drawn in the active colour.
            Assert.True(TestSupport.ColorNear(ctrl.HWindowControl, 70, 135, Color.Lime));
            // Row 40 lies 30 rows above the top edge, far outside the two-pixel search.
            Assert.False(TestSupport.ColorNear(ctrl.HWindowControl, 40, 135, Color.Lime));
        }

        [Fact]
        public void WheelZoomsAboutThePointerAndFitShowsTheWholeImage()
        {
            HalROIsCtrl ctrl = TestSupport.Control();
            HWindowControl hwc = ctrl.HWindowControl;
            Rectangle before = hwc.ImagePart;
            Point p = TestSupport.ToWindow(hwc, 60, 80);

            // A delta of 120 is one wheel notch. It shrinks the part width to about 90 percent and
            // keeps the same window pixel over image point (60, 80).
            TestSupport.Mouse(hwc, "MouseWheel", p, MouseButtons.None, 120);
            Rectangle zoomed = hwc.ImagePart;
            Assert.InRange(zoomed.Width, before.Width * 0.9 - 1, before.Width * 0.9 + 1);
            Assert.Equal(p, TestSupport.ToWindow(hwc, 60, 80));

            ctrl.DispImageFit();
            Rectangle fit = hwc.ImagePart;
            Assert.True(fit.X <= 0 && fit.Y <= 0 && fit.Right >= 320 && fit.Bottom >= 240);
            // The fitted part must hold the whole 320 x 240 image and keep the window's aspect
            // ratio within 0.02, so the image is not stretched.
            Assert.InRange((double)fit.Width / fit.Height, (double)hwc.Width / hwc.Height - 0.02, (double)hwc.Width / hwc.Height + 0.02);
        }

        [Fact]
        public void PressInZoomWindowModeOpensTheMagnifierOverTheImage()
        {
            HWindowControl hwc = new HWindowControl { Size = new Size(320, 240) };
            HWndCtrl view = new HWndCtrl(hwc);
            // Columns below 160 are red, so a press at window x 80 falls on red.
            view.setIconicVar(TestSupport.Image(320, 240, (r, c) => c < 160 ? Color.Red : Color.Blue), false);
            view.setViewState(ROIsViewState.MODE_VIEW_ZOOMWINDOW);

            TestSupport.Mouse(hwc, "MouseDown", new Point(80, 120));
            // The magnifier is the view's only child and must cover the press point, with red at
            // its centre.
            HWindowControl magnifier = Assert.IsType<HWindowControl>(Assert.Single(hwc.Controls.Cast<Control>()));
            Assert.True(magnifier.Bounds.Contains(80, 120));
            using (Bitmap shown = TestSupport.Dump(magnifier))
                Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(shown.Width / 2, shown.Height / 2).ToArgb());
            TestSupport.Mouse(hwc, "MouseUp", new Point(80, 120));
            Assert.Empty(hwc.Controls);

            // Dragging a shape's handle in this mode opens no magnifier and leaves none to move.
            ROIController rc = new ROIController();
            // The controller gets a handler that ignores every notification.
            rc.NotifyRCObserver += (c, evt) => { };
            view.addROIController(rc);
            rc.addROI(new ROIRectangle1(100, 100, 140, 200));
            // The press lands on the rectangle's corner at (100, 100).
            TestSupport.Mouse(hwc, "MouseDown", new Point(100, 100));
            TestSupport.Mouse(hwc, "MouseMove", new Point(110, 105));
            TestSupport.Mouse(hwc, "MouseUp", new Point(110, 105));
            Assert.Empty(hwc.Controls);
        }

        [Fact]
        public void ViewWithoutControllersOrObserversTakesShapePicksSwitchesAndColourErrors()
        {
            HWindowControl hwc = new HWindowControl { Size = new Size(320, 240) };
            HWndCtrl view = new HWndCtrl(hwc);
            // Picking a shape from the menu must work before any controller is added.
            hwc.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "矩形").PerformClick();

            ROIController first = new ROIController(), second = new ROIController();
            view.addROIController(first);
            view.addROIController(second);
            // Given an index, the call returns that controller. Given a controller, it returns its
            // index.
            Assert.Same(second, view.setCurrentROIController(1));
            Assert.Equal(0, view.setCurrentROIController(first));

            view.setIconicVar(TestSupport.Image(320, 240, (r, c) => TestSupport.Gray), false);
            view.AddIconicVar(new HRegion(10, 10, 20, 20), new System.Collections.Hashtable { { "Color", "no-such-colour" } });
            view.repaint();
            // The unknown colour name leaves an error text after repaint instead of throwing.
            Assert.NotEqual("", view.exceptionText);
        }
    }
}
