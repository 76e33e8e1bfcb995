/*
 * Keeps the ROI list of a ROIDoc, the index of the selected ROI and an optional shape template,
 * and turns mouse clicks and drags in image coordinates into creating, selecting and reshaping
 * ROIs. mouseDownAction either places the pending template or hit-tests the handles of every ROI.
 * mouseMoveAction then drags the grabbed handle of the selected ROI and asks the HWndCtrl to
 * repaint. Each change to the list or the selection is reported through NotifyRCObserver, which is
 * invoked directly, so a handler must be attached before these methods run. setViewController must
 * be called before any mouse action.
 */
using System.Collections.Generic;

using HalconDotNet;

namespace HalROIs
{
    //用于管理存储ROI并与外部控制类交互
    //输出显示以及输入修改等操作
	public partial class ROIController
	{
        public ROIDoc ROIDoc { get; private set; }

        /// <summary>
        /// Raised with an ROIsEventType for each change; the state it refers to can be read back
        /// through getActiveROIIdx, getDelROIIdx and ROIDoc.
        /// </summary>
        public event DelegateROIsChanged NotifyRCObserver = null; // the Observer

        public object Tag { get; set; }

        // the ROI shape currently selected by the user as eg 
        // mouse event paintData
        // can be null, then no draw
        private ROI roiMode;
        private string activeColor = "green";
        private string activeHdlColor = "red";
        private string inactiveColor = "yellow";

        // current position
        private double currX, currY;

        private bool _IsPaint = true;

        private bool _IsAlwaysShowHandleBox = true;

        private int _lineWidth = 1;

        // with active index we indicate whether a ROI is selected to paint it "active"
        private int activeROIidx;

        /// <summary>
        /// The position the last removed ROI held before removeActive; every reset sets it back to
        /// -1.
        /// </summary>
        private int deletedIdx;

        private HWndCtrl viewController;

        public ROIController()
        {
            ROIDoc = new ROIDoc();
            activeROIidx = -1;
            deletedIdx = -1;
            // init to -1, indicating no mouse action yet
            currX = currY = -1;
        }

        public void setViewController(HWndCtrl view)
        {
            viewController = view;
        }

        //获取当前激活的ROI
        public ROI getActiveROI() { return (activeROIidx == -1) ? null : ROIDoc.ROIs[activeROIidx]; }

        //获取当前激活ROI的显示区域
        public HRegion getActiveRegion()
        {
            // Builds a new HRegion on each call from the selected ROI's current geometry.
            return (activeROIidx == -1) ? null : ROIDoc.ROIs[activeROIidx].getRegion();
        }

        //获取当前激活ROI在ROIs中的索引
        public int getActiveROIIdx() { return activeROIidx; }
        /// <summary>
        /// Callers must pass -1 or an index within ROIDoc.ROIs, because getActiveROI and paintData
        /// index the list with it. EVENT_ACTIVATED_ROI fires only when the value actually changes.
        /// </summary>
        public void setActiveROIIdx(int active)
        {
            if (activeROIidx != active)
            {
                activeROIidx = active;
                NotifyRCObserver(this, ROIsEventType.EVENT_ACTIVATED_ROI);
            }
        }

        public int getDelROIIdx() { return deletedIdx; }

        //上层显式修改ROI之后调用此函数，通知观察者
        public void RaiseROIsChanged(ROIsEventType evt)
        {
            NotifyRCObserver(this, evt);
        }

        //重置当前即将创建的ROI模板类型
        public void setROIShape(ROI r) { roiMode = r; roiMode.OperatorFlag = ROIOpMode.MODE_ROI_POS; }

        //设置正负ROI,默认添加模式为正
        //对当前激活的ROI添加正负模式
        public void setROISign(ROIOpMode mode)
        {
            // Only the selected ROI is changed, and the event fires only if its mode differs; with
            // nothing selected the call does nothing.
            if (activeROIidx != -1 && mode != ROIDoc.ROIs[activeROIidx].OperatorFlag)
            {
                ROIDoc.ROIs[activeROIidx].OperatorFlag = mode;
                NotifyRCObserver(this, ROIsEventType.EVENT_CHANGED_ROI_SIGN);
            }
        }

        //添加新的ROI并重置场景
        public void addROI(ROI roi)
        {
            // Clearing the selection first leaves the added ROI unselected. rebuildROI recreates
            // the handles and the transform, which is not serialized, so ROIs loaded from storage
            // can be dragged.
            resetROI();
            roi.rebuildROI();
            ROIDoc.ROIs.Add(roi);
            NotifyRCObserver(this, ROIsEventType.EVENT_ADD_ROI);
        }

        public void addROI(List<ROI> rois)
        {
            // An empty list changes nothing and raises no event; otherwise a single EVENT_ADD_ROI
            // covers the whole batch.
            if (rois.Count > 0)
            {
                resetROI();
                foreach (ROI roi in rois)
                {
                    roi.rebuildROI();
                    ROIDoc.ROIs.Add(roi);
                }

                NotifyRCObserver(this, ROIsEventType.EVENT_ADD_ROI);
            }
            
        }

        public void resetROIList(List<ROI> rois)
        {
            // The selection and the template are cleared even when the list is null or empty; in
            // that case the current ROIs stay and no event is raised.
            activeROIidx = -1;
            deletedIdx = -1;
            roiMode = null;
            if (rois != null && rois.Count > 0)
            {
                // The caller's list object itself becomes ROIDoc.ROIs, so later adds and removals
                // here also change that list.
                ROIDoc.ROIs = rois;
                foreach (ROI roi in ROIDoc.ROIs)
                {
                    roi.rebuildROI();
                }

                NotifyRCObserver(this, ROIsEventType.EVENT_RESET_ROILIST);
            }

        }

        public void resetROIDoc(ROIDoc roiDoc)
        {
            activeROIidx = -1;
            deletedIdx = -1;
            roiMode = null;
            // The document is adopted as is, and each of its ROIs is rebuilt so that handles exist
            // before drawing or dragging.
            ROIDoc = roiDoc;
            foreach (ROI roi in ROIDoc.ROIs)
            {
                roi.rebuildROI();
            }

            NotifyRCObserver(this, ROIsEventType.EVENT_RESET_ROIDOC);
        }

        //删除激活状态的ROI
        public void removeActive()
        {
            if (activeROIidx != -1)
            {
                ROIDoc.ROIs.RemoveAt(activeROIidx);
                // The removed position is kept for observers of EVENT_DELETED_ACTROI; every later
                // ROI has shifted down one place.
                deletedIdx = activeROIidx;
                activeROIidx = -1;
                NotifyRCObserver(this, ROIsEventType.EVENT_DELETED_ACTROI);
            }
        }

        //计算所有ROI集合的区域
        public HRegion CalculateROIRegion()
        {
            // Uses the overload without an image size, so the fold starts from an empty region.
            return ROI.MakeROIsRegion(ROIDoc.ROIs);
        }

        //重置场景模块（ROIs）
        public void reset()
        {
            ROIDoc.ROIs.Clear();
            activeROIidx = -1;
            deletedIdx = -1;
            roiMode = null;
            NotifyRCObserver(this, ROIsEventType.EVENT_DELETED_ALL_ROIS);
        }

        //重置场景当前模块（ROI）
        public void resetROI()
        {
            roiMode = null;
            // EVENT_ACTIVATED_ROI is raised only if something was selected; deletedIdx is cleared
            // either way.
            if (activeROIidx >= 0)
            {
                activeROIidx = -1;
                NotifyRCObserver(this, ROIsEventType.EVENT_ACTIVATED_ROI);
            }
            deletedIdx = -1;
        }

        //设置ROI颜色
        public void setDrawColor(string aColor, string aHdlColor, 
                                 string inaColor)
        { 
            // An empty string keeps the current color, so one call can change only some of the
            // three colors.
            if (aColor != "") activeColor = aColor; 
            if (aHdlColor != "") activeHdlColor = aHdlColor; 
            if (inaColor != "") inactiveColor = inaColor; 
        }

        public bool IsPaint
        {
            get { return _IsPaint; }
            set { _IsPaint = value; }
        }

        public bool IsAlwaysShowHandleBox
        {
            get { return _IsAlwaysShowHandleBox; }
            set { _IsAlwaysShowHandleBox = value; }
        }

        //设置ROI线条宽度
        public void SetLineWidth(int lineWidth)
        {
            _lineWidth = lineWidth;
        }

        //绘制所有目标对象
        public void paintData(HWindow window)
        {
            if (!IsPaint)
            {
                return;
            }

            if (ROIDoc.ROIs.Count > 0)
            {
                //绘制轮廓边缘
                window.SetDraw("margin");

                //绘制所有未被激活的ROI，每个ROI绘制轮廓及句柄
                for (int i = 0; i < ROIDoc.ROIs.Count; i++)
                {
                    // Inactive ROIs are drawn first in inactiveColor, with handles only if
                    // IsAlwaysShowHandleBox is set, so the selected ROI drawn afterwards lies on
                    // top of them.
                    if (i != activeROIidx)
                    {
                        window.SetLineWidth(_lineWidth);
                        window.SetColor(inactiveColor);
                        window.SetLineStyle(ROIDoc.ROIs[i].flagLineStyle);
                        ROIDoc.ROIs[i].draw(window, _IsAlwaysShowHandleBox);
                    }
                }

                //绘制被激活的ROI(边缘及句柄)
                if (activeROIidx != -1)
                {
                    window.SetLineWidth(_lineWidth);
                    window.SetColor(activeColor);
                    window.SetLineStyle(ROIDoc.ROIs[activeROIidx].flagLineStyle);
                    // The selected ROI always shows its handles; displayActive then redraws its
                    // grabbed handle in activeHdlColor.
                    ROIDoc.ROIs[activeROIidx].draw(window, true);
                    window.SetColor(activeHdlColor);
                    ROIDoc.ROIs[activeROIidx].displayActive(window);
                }

                // Resets the line style to an empty tuple so that later drawing in the same window
                // is solid.
                window.SetLineStyle(new HTuple());
            }
        }

        //区域扩展操作，鼠标左键按下
        public int mouseDownAction(double imgX, double imgY)
        {
            int index = -1;
            double dist = 10000, minDist = 0;
            // A click farther than 35 image units from every handle selects nothing; dist starts
            // at 10000 as the running minimum.
            double maxDist = 35;

            // create ROI
            if (roiMode != null)
            {

                // The template is centered on the click, and that same instance joins the list.
                // roiMode is then cleared, so each setROIShape call places exactly one ROI, which
                // becomes the selected one at the end of the list.
                roiMode.createROI(imgX, imgY);
                ROIDoc.ROIs.Add(roiMode);
                roiMode = null;
                activeROIidx = ROIDoc.ROIs.Count - 1;
                viewController.repaint();
                NotifyRCObserver(this, ROIsEventType.EVENT_CREATED_ROI);
                NotifyRCObserver(this, ROIsEventType.EVENT_ACTIVATED_ROI);
            }
            else if (ROIDoc.ROIs.Count > 0) // activate or change active ROI
            {
                int prevActIdx = activeROIidx;
                int prevActHdlIdx = -1, newActHdlIdx = -1;
                activeROIidx = -1;
                if (activeROIidx >= 0)
                    prevActHdlIdx = ROIDoc.ROIs[activeROIidx].getActHandleIdx();

                // find out the next handle
                for (int i = 0; i < ROIDoc.ROIs.Count; i++)
                {
                    // Besides returning the distance, this call makes the nearest handle of ROI i
                    // its active handle, so a later drag moves that handle. Ties keep the earlier
                    // ROI because the comparison is strict. For example, best distances of 12 and
                    // 8 in two ROIs pick the second; distances of 40 and 50 pick neither and leave
                    // the selection cleared.
                    minDist = ROIDoc.ROIs[i].distToClosestHandle(imgX, imgY);
                    if (minDist < dist && minDist < maxDist)
                    {
                        dist = minDist;
                        index = i;
                        newActHdlIdx = ROIDoc.ROIs[i].getActHandleIdx();
                    }
                }

                // change active ROI
                if (index >= 0)
                {
                    activeROIidx = index;
                }

                // determine whether repaint
                if (prevActIdx != activeROIidx || prevActHdlIdx != newActHdlIdx)
                {
                    // A repaint follows a change of the selected ROI or the grabbed handle, but
                    // only a change of ROI is reported to observers.
                    viewController.repaint();
                    if (prevActIdx != activeROIidx)
                    {
                        NotifyRCObserver(this, ROIsEventType.EVENT_ACTIVATED_ROI);
                    }
                }
            }

            // Returns -1 when the click selected nothing.
            return activeROIidx;
        }

        //鼠标移动操作
        public void mouseMoveAction(double newX, double newY)
        {
            // A move to the same position as the previous one is ignored; currX and currY start at
            // -1.
            if (newX == currX && newY == currY)
                return;

            if (activeROIidx >= 0)
            {
                // With no selection, only the position is recorded.
                ROIDoc.ROIs[activeROIidx].moveByHandle(newX, newY);
                currX = newX;
                currY = newY;
                viewController.repaint();

                NotifyRCObserver(this, ROIsEventType.EVENT_MOVING_ROI);
            }
            else
            {
                currX = newX;
                currY = newY;
            }
        }

    }

}
