using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using HalconDotNet;
using HalROIs;
using Xunit;

namespace HalROIs.Tests
{
    public class DisplayListTests
    {
        private static Hashtable Fill(string color)
        {
            return new Hashtable { { "Color", color }, { "DrawMode", "fill" } };
        }

        [Fact]
        public void OverlayIsDrawnInItsColourHiddenAndRemoved()
        {
            HalROIsCtrl ctrl = TestSupport.Control();
            HWindowControl hwc = ctrl.HWindowControl;
            HRegion region = new HRegion(100, 100, 150, 200);

            ctrl.AddIconicVar(region, Fill("red"));
            Assert.Equal(Color.Red.ToArgb(), TestSupport.ColorAt(hwc, 125, 150).ToArgb());
            ctrl.setIconicVarVisible(region, false);
            Assert.Equal(TestSupport.Gray.ToArgb(), TestSupport.ColorAt(hwc, 125, 150).ToArgb());
            ctrl.setIconicVarVisible(region, true);
            ctrl.RemoveIconicVar(region, false);
            Assert.Equal(TestSupport.Gray.ToArgb(), TestSupport.ColorAt(hwc, 125, 150).ToArgb());
        }

        [Fact]
        public void RemovingByTagKeepsOtherTagsAndTheImage()
        {
            HalROIsCtrl ctrl = new HalROIsCtrl();
            ctrl.SetImage(TestSupport.Image(320, 240, (r, c) => TestSupport.Gray), "a");
            ctrl.AddIconicVar(new HRegion(20, 20, 60, 60), Fill("red"), "a");
            ctrl.AddIconicVar(new HRegion(100, 100, 140, 140), Fill("blue"), "b");

            ctrl.RemoveIconicVar_Tag("a", false);
            Assert.Equal(TestSupport.Gray.ToArgb(), TestSupport.ColorAt(ctrl.HWindowControl, 40, 40).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), TestSupport.ColorAt(ctrl.HWindowControl, 120, 120).ToArgb());
        }

        [Fact]
        public void TextAndCrossAreDrawn()
        {
            HalROIsCtrl ctrl = TestSupport.Control();
            HWindowControl hwc = ctrl.HWindowControl;
            ctrl.DisplayText("HALCON", "image", 20, 20, "yellow", false);
            ctrl.DisplayCross(150, 200, 60, 0, "cyan", 3);

            Assert.True(TestSupport.ColorNear(hwc, 150, 220, Color.Cyan));
            Assert.True(TestSupport.ColorNear(hwc, 130, 200, Color.Cyan));
            int yellow = 0;
            using (Bitmap bmp = TestSupport.Dump(hwc))
            {
                Point from = TestSupport.ToWindow(hwc, 20, 20), to = TestSupport.ToWindow(hwc, 40, 80);
                for (int y = from.Y; y < to.Y; y++)
                    for (int x = from.X; x < to.X; x++)
                    {
                        Color p = bmp.GetPixel(x, y);
                        if (p.R > 200 && p.G > 200 && p.B < 100) yellow++;
                    }
            }
            Assert.True(yellow > 20);
        }

        [Fact]
        public void UnknownColourIsReportedOnRepaint()
        {
            HalROIsCtrl ctrl = TestSupport.Control();
            List<ROIsEventType> events = new List<ROIsEventType>();
            ctrl.eventHalROIsCtrlROIsChanged += (sender, roiClass, evt) => events.Add(evt);

            ctrl.AddIconicVar(new HRegion(10, 10, 20, 20), new Hashtable { { "Color", "no-such-colour" } });
            Assert.Contains(ROIsEventType.ERR_DEFINING_GC, events);
        }
    }
}
