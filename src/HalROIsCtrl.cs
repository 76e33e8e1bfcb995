/*
 * Shows a HALCON image in a window and lets two separate ROI sets be edited over it: one
 * controller is tagged 0 for the model region and one is tagged 1 for the search region. Both are
 * registered with one HWndCtrl view controller, which draws the image, the ROIs and any extra
 * iconic objects. Public methods choose a controller by roiClass (0 selects the model set, any
 * other value the search set), forward the call, and then usually repaint. ROI notifications from
 * both controllers and icon notifications from the view controller all pass through OnROIsChanged.
 * Mouse-move and resize handlers are only attached after RegisterHWindowControl is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using HalconDotNet;

namespace HalROIs
{
    public partial class HalROIsCtrl : UserControl
    {
        /// <summary>
        /// Display image; its size is cached in _ImageWidth and _ImageHeight so that mouse-move
        /// bounds checks need no HALCON call.
        /// </summary>
        public HImage _Image = null;//当前显示图像
        public int _ImageWidth = 0;//宽度
        public int _ImageHeight = 0;//高度
        public string strImageSize;//当前显示图像尺寸字符串

        // Interface for model
        private HWndCtrl viewController;

        /// <summary>
        /// Each ROI class has its own controller; its Tag (0 or 1) is the roiClass reported to
        /// subscribers.
        /// </summary>
        private ROIController roiControllerModel;   //模板区域ROI编辑控制类
        private ROIController roiControllerSearch;   //搜索区域ROI编辑控制类

        /// <summary>
        /// The order matters: both controllers must be registered before one is made current. The
        /// model set starts as current, the view state starts as none, and the search set gets its
        /// own colors so the two sets look different.
        /// </summary>
        public HalROIsCtrl()
        {
            InitializeComponent();
            viewController = new HWndCtrl(this.hWindowControl);
            roiControllerModel = new ROIController();
            roiControllerModel.Tag = 0;
            roiControllerModel.ROIDoc.DocName = "模板ROI";
            roiControllerModel.ROIDoc.ROIName = "ModelRegion";
            viewController.addROIController(roiControllerModel);
            roiControllerSearch = new ROIController();
            roiControllerSearch.Tag = 1;
            roiControllerSearch.ROIDoc.DocName = "搜索ROI";
            roiControllerSearch.ROIDoc.ROIName = "SearchRegion";
            viewController.addROIController(roiControllerSearch);
            viewController.setCurrentROIController(roiControllerModel);
            viewController.setViewState(ROIsViewState.MODE_VIEW_NONE);
            roiControllerSearch.setDrawColor("cyan", "red", "pink");
            roiControllerModel.setROISign(ROIOpMode.MODE_ROI_POS);
            roiControllerSearch.setROISign(ROIOpMode.MODE_ROI_POS);
            // An empty HImage is shown at first, so _Image is never null until SetImage is called
            // with null.
            _Image = new HImage();
            viewController.setIconicVar(_Image, true, 0);
            // All three sources feed the same handler, which re-raises them as one public event.
            roiControllerModel.NotifyRCObserver += OnROIsChanged;
            roiControllerSearch.NotifyRCObserver += OnROIsChanged;
            viewController.NotifyIconObserver += OnROIsChanged;

            toolStripStatusLabel_Image.Text = "";
            toolStripStatusLabel_Pos.Text = "";

            // The action toolbar is hidden, and the status strip starts hidden in the designer, so
            // the control first appears as a bare image window.
            toolStripAction.Visible = false;
        }

        private void HalROIsCtrl_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Each handler is removed before it is added, so calling this more than once still leaves
        /// a single subscription per event.
        /// </summary>
        public void RegisterHWindowControl()
        {
            hWindowControl.HMouseMove -= hWindowControl_HMouseMove;
            hWindowControl.MouseLeave -= hWindowControl_MouseLeave;
            hWindowControl.Resize -= hWindowControl_Resize;

            hWindowControl.HMouseMove += new HMouseEventHandler(hWindowControl_HMouseMove);
            hWindowControl.MouseLeave += hWindowControl_MouseLeave;
            this.hWindowControl.Resize += new System.EventHandler(this.hWindowControl_Resize);
        }

        public delegate void DelegateHalROIsCtrlROIsChanged(HalROIsCtrl roiCtrl, int roiClass, ROIsEventType evt);
        public event DelegateHalROIsCtrlROIsChanged eventHalROIsCtrlROIsChanged;
        /// <summary>
        /// Casts the sender's Tag to int, which works for the 0 and 1 tags set in the constructor;
        /// nothing is raised when there are no subscribers.
        /// </summary>
        private void OnROIsChanged(ROIController roiCtrl, ROIsEventType evt)
        {
            if (eventHalROIsCtrlROIsChanged != null)
            {
                eventHalROIsCtrlROIsChanged(this, (int)roiCtrl.Tag, evt);
            }
        }
        public void SaveXld(String PathModelXld)
        {
            viewController.SaveXld(PathModelXld);
        }
        public void DisposeMenu()
        {
            viewController.DisposeMenu();
        }
        public void VisibleMenu()
        {
            viewController.VisibleMenu();
        }

        #region 人机交互部分： 鼠标坐标窗口显示， 右键菜单 ，自动适应窗口（DispImageFit）
        /// <summary>
        /// Shows the subpixel row and column under the cursor together with the pixel value there.
        /// It does nothing when no image is initialized, and errors are only traced.
        /// </summary>
        void hWindowControl_HMouseMove(object sender, HMouseEventArgs e)
        {
            if (_Image != null && _Image.IsInitialized() == true)//hObject已经被初始化
            {
                try
                {
                    int rowCur, colCur;
                    double x, y;

                    string strColor, strPos;
                    bool bRow = true;
                    bool bCol = true;


                    // Row and column come back as doubles; the third output is not used.
                    hWindowControl.HalconWindow.GetMpositionSubPix(out y, out x, out rowCur);
                    strPos = string.Format("R: {0:0000.0}, C: {1:0000.0}", y, x);

                    // The image covers columns 0 to width-1. With a width of 640, x = 639.7 is
                    // inside and is truncated to column 639, while x = -0.3 or 640.0 is outside.
                    // When the cursor is outside, the label is not updated and keeps its last
                    // text.
                    bCol = x < 0 || x >= _ImageWidth;
                    bRow = y < 0 || y >= _ImageHeight;
                    if (!bCol && !bRow)
                    {
                        HTuple hChannels;
                        HOperatorSet.CountChannels(_Image, out hChannels);
                        // Single-channel images show one gray value and three-channel images show
                        // RGB. Any other channel count shows only the position.
                        if ((int)(hChannels) == 1)
                        {
                            double gv = _Image.GetGrayval((int)y, (int)x);
                            strColor = string.Format("Val: {0:000}", gv);
                        }
                        else if ((int)(hChannels) == 3)
                        {
                            double valR, valG, valB;

                            // AccessChannel uses 1-based channel numbers; each channel image is
                            // disposed as soon as its value has been read.
                            HImage imageR = _Image.AccessChannel(1);
                            HImage imageG = _Image.AccessChannel(2);
                            HImage imageB = _Image.AccessChannel(3);

                            valR = imageR.GetGrayval((int)y, (int)x);
                            valG = imageG.GetGrayval((int)y, (int)x);
                            valB = imageB.GetGrayval((int)y, (int)x);

                            imageR.Dispose();
                            imageG.Dispose();
                            imageB.Dispose();

                            strColor = string.Format("RGB: ({0:000}, {1:000}, {2:000})",valR, valG, valB);
                        }
                        else
                        {
                            strColor = "";
                        }

                        toolStripStatusLabel_Pos.Text = strPos + "    " + strColor;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }
        void hWindowControl_MouseLeave(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Shows or hides the status strip and attaches or detaches the position readout to match,
        /// so no pixel lookups run while the strip is hidden.
        /// </summary>
        private void barVisible_strip_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem ToolStripItem = (sender as ToolStripMenuItem);
            // Layout is suspended so that showing or hiding the strip causes only one relayout.
            this.SuspendLayout();
            if (ToolStripItem.Checked == true)
            {//显示
                statusStrip1.Visible = true;
                hWindowControl.HMouseMove += new HMouseEventHandler(hWindowControl_HMouseMove);
            }
            else
            {
                statusStrip1.Visible = false;
                hWindowControl.HMouseMove -= hWindowControl_HMouseMove;
            }
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region 实现外部调用接口
        public HWindowControl HWindowControl { get { return hWindowControl; } }

        //设置对话框显示的图像
        public void SetImage(HObject hobject, Object tag = null)
        {
            // A non-null HObject is wrapped in a new HImage before being shown; null clears the
            // display.
            if (hobject == null)
                SetImage((HImage)null, tag);
            else
                SetImage(new HImage(hobject), tag);
        }
        /// <summary>
        /// Keeps a reference to the caller's image, caches its size and the "WxH" string, and
        /// passes it to the view controller. Null disposes the current image and leaves _Image
        /// null, which turns off the mouse-move readout. Both paths clear the position label and
        /// repaint.
        /// </summary>
        public void SetImage(HImage image, Object tag = null)
        {
            if (image != null)
            {
                _Image = image;
                _Image.GetImageSize(out _ImageWidth, out _ImageHeight);
                strImageSize = string.Format("{0}X{1}", _ImageWidth, _ImageHeight);

                viewController.setIconicVar(_Image, false, tag);

                toolStripStatusLabel_Image.Text = strImageSize;
                toolStripStatusLabel_Pos.Text = "";
            }
            else
            {
                if (_Image != null) _Image.Dispose();
                _Image = null;
                viewController.setIconicVar(_Image, true, tag);
                strImageSize = "";

                toolStripStatusLabel_Image.Text = strImageSize;
                toolStripStatusLabel_Pos.Text = "";
            }
            viewController.repaint();
        }
        
        //图像自适应窗口并重绘
        public void Repaint()
        {
            viewController.repaint();

            DispImageFit();
        }
        //自适应窗口
        public void DispImageFit()
        {
            viewController.DispImageFit();
        }
        //==============================
        //ROI相关操作
        //设置绘制当前ROI，0:模板参考区域，1:搜索区域
        public void SetCurrentROIClass(int roiClass)
        {
            if (roiClass == 0)
            {
                viewController.setCurrentROIController(roiControllerModel);
            }
            else
            {
                viewController.setCurrentROIController(roiControllerSearch);
            }
        }
        //获取当前ROI
        public int GetCurrentROIClass()
        {
            // The index comes from the view controller rather than being tracked here.
            return viewController.getCurrentROIControllerIndex();
        }
        public ROIController GetCurrentROIController()
        {
            return viewController.getCurrentROIController();
        }
        //生成ROI区域
        public HRegion CalculateROIRegion(int roiClass)
        {
            if (roiClass == 0)
                return roiControllerModel.CalculateROIRegion();
            else
                return roiControllerSearch.CalculateROIRegion();
        }
        //=====
        //编辑ROI属性
        public ROIDoc GetROIDoc(int roiClass)
        {
            if (roiClass == 0)
            {
                return roiControllerModel.ROIDoc;
            }
            else
            {
                return roiControllerSearch.ROIDoc;
            }
        }
        /// <summary>
        /// Replaces the chosen set's ROI document and then repaints so the new ROIs appear at once.
        /// </summary>
        public void SetROIDoc(ROIDoc roiDoc, int roiClass)
        {
            if (roiClass == 0)
            {
                roiControllerModel.resetROIDoc(roiDoc);
            }
            else
            {
                roiControllerSearch.resetROIDoc(roiDoc);
            }
            viewController.repaint();
        }
        /// <summary>
        /// Save roi of 0:ROI_MODEL, 1:ROI_SEARCH
        /// </summary>
        /// <param name="fileName"></param>
        public void SaveROIs(string fileName, int roiClass)
        {
            roi_coll.Save(fileName, roi_coll.MakeROICollfromDoc(GetROIDoc(roiClass)));
        }
        /// <summary>
        /// Load roi of 0:ROI_MODEL, 1:ROI_SEARCH
        /// </summary>
        /// <param name="fileName"></param>
        public void LoadROIs(string fileName, int roiClass)
        {
            roi_coll coll = roi_coll.Load(fileName);
            ROIDoc roiDoc = roi_coll.MakeROIDocfromColl(coll);
            SetROIDoc(roiDoc, roiClass);
        }
        //添加几何图形ROI
        public void AddROIs(List<ROI> rois, int roiClass)
        {
            if (roiClass == 0)
            {
                roiControllerModel.addROI(rois);
            }
            else
            {
                roiControllerSearch.addROI(rois);
            }
            viewController.repaint();
        }
        //重置几何图形ROI
        public void ResetROIs(List<ROI> rois, int roiClass)
        {
            if (roiClass == 0)
            {
                roiControllerModel.resetROIList(rois);
            }
            else
            {
                roiControllerSearch.resetROIList(rois);
            }
            viewController.repaint();
        }
        //清空当前几何图形ROI
        public void ClearROIs(int roiClass)
        {
            if (roiClass == 0)
            {
                roiControllerModel.reset();
            }
            else
            {
                roiControllerSearch.reset();
            }
            viewController.repaint();
        }
        //==============================
        //显示或隐藏状态栏，默认隐藏状态栏
        public bool StatusStripIsVisible
        {
            get
            {
                return statusStrip1.Visible;
            }
            set
            {
                statusStrip1.Visible = value;
            }
        }
        //获取是否绘制当前ROIClass
        public bool getIsVisible(int roiClass)
        {
            if (roiClass == 0)
                return roiControllerModel.IsPaint;
            else
                return roiControllerSearch.IsPaint;

        }
        //设置是否绘制当前ROIClass
        public void setIsVisible(int roiClass, bool bVisible)
        {
            if (roiClass == 0)
                roiControllerModel.IsPaint = bVisible;
            else
                roiControllerSearch.IsPaint = bVisible;

            viewController.repaint();
        }
        // ================================================================

        // ================================================================
        //添加一个HALCON图标变量到显示并返回一个标号
        public int AddIconicVar(HObject obj, Hashtable gcItems = null, Object tag = null)
        {
            if (obj == null)
                return -1;
            int ret = viewController.AddIconicVar(obj, gcItems, tag);
            viewController.repaint();
            return ret;
        }
        //删除一个HALCON图标变量
        public void RemoveIconicVar(HObject obj, bool bDisposeObj)
        {
            if (obj == null)
                return;
            viewController.RemoveIconicVar(obj, bDisposeObj);
            viewController.repaint();
        }
        //添加一个HALCON图标变量到显示并返回一个标号
        public int AddIconicVar(HDispObj obj, Hashtable gcItems = null, Object tag = null)
        {
            if (obj == null)
                return -1;
            int ret = viewController.AddIconicVar(obj, gcItems, tag);
            viewController.repaint();
            // Null is ignored. bDisposeObj decides whether the view controller also disposes the
            // object.
            return ret;
        }
        //删除一个HALCON图标变量
        public void RemoveIconicVar(HDispObj obj, bool bDisposeObj)
        {
            if (obj == null)
                return;
            viewController.RemoveIconicVar(obj, bDisposeObj);
            viewController.repaint();
        }
        //按标签删除HALCON图标变量
        public void RemoveIconicVar_Tag(Object tag, bool bDisposeObj)
        {
            viewController.RemoveIconicVar(tag, bDisposeObj);
            viewController.repaint();
        }
        //清空所有HALCON图标变量
        public void ClearNotImage(bool bDisposeObj = true)
        {
            viewController.ClearIconicVar(bDisposeObj);
            viewController.repaint();
        }
        //清空所有HALCON图标变量
        public void ClearIconicVar(bool bDisposeObj)
        {
            viewController.ClearIconicVar(bDisposeObj);
            viewController.repaint();
        }
        //添加一个HALCON图标变量到显示并返回一个标号
        public int AddIconicVar(HObjectEntry obj)
        {
            if (obj == null)
                return -1;
            int ret = viewController.AddIconicVar(obj);
            viewController.repaint();
            return ret;
        }
        //删除一个HALCON图标变量
        public void RemoveIconicVar(HObjectEntry obj, bool bDisposeObj)
        {
            if (obj == null)
                return;
            viewController.RemoveIconicVar(obj, bDisposeObj);
            viewController.repaint();
        }
        //显示文字
        public void DisplayText(string text, string coordSystem, double row, double col,
            string color, bool bBox, string fontString = null)
        {
            if (!string.IsNullOrEmpty(text))
            {
                GraphicsContext gc = new GraphicsContext();
                if (string.IsNullOrEmpty(fontString))
                    gc.setFontAttribute(hWindowControl.HalconWindow.GetFont());
                else
                    gc.setFontAttribute(fontString);

                HDispObjText htext = new HDispObjText(text, coordSystem, row, col, color, bBox);
                viewController.AddIconicVar(htext, gc.copyContextList(), null);
                viewController.repaint();
            }
        }
        //显示十字叉
        public void DisplayCross(double row, double column, double size, double angle,
            string color = null, int lineWidth = 0)
        {
            GraphicsContext gc = null;
            if (!string.IsNullOrEmpty(color) || lineWidth > 0)
            {
                gc = new GraphicsContext();
                if (!string.IsNullOrEmpty(color))
                    gc.setColorAttribute(color);
                if (lineWidth > 0)
                    gc.setLineWidthAttribute(lineWidth);
            }
            HDispObjCross hcross = new HDispObjCross(row, column, size, angle);
            viewController.AddIconicVar(hcross, gc==null?null:gc.copyContextList(), null);
            viewController.repaint();
        }
        //设置某个图标变量是否显示
        public void setIconicVarVisible(HObject obj, bool visible)
        {
            viewController.ChangeIsVisible(obj, visible);
            viewController.repaint();
        }

        /// <summary>
        /// Repaints when the window is resized; any exception thrown while repainting is ignored.
        /// </summary>
        private void hWindowControl_Resize(object sender, EventArgs e)
        {
            try
            {
                if (viewController != null)
                    viewController.repaint();
            }
            catch (Exception)
            {

            }
        }
        #endregion

        /// <summary>
        /// Same as the HObject overload, but finds the objects by their tag.
        /// </summary>
        public void setIconicVarVisible(object tag, bool visible)
        {
            viewController.ChangeIsVisible(tag, visible);
            viewController.repaint();
        }

        /// <summary>
        /// Sets the active, handle and inactive colors for one ROI set and repaints to show them.
        /// </summary>
        public void setDrawColor(int roiClass, string activeColor, string activeHandleColor, string inactiveColor)
        {
            if (roiClass == 0)
                roiControllerModel.setDrawColor(activeColor, activeHandleColor, inactiveColor);
            else
                roiControllerSearch.setDrawColor(activeColor, activeHandleColor, inactiveColor);

            viewController.repaint();
        }
    }

    /// <summary>
    /// Holds an ROI event type plus up to two untyped info objects; the parameterless constructor
    /// leaves them at default values.
    /// </summary>
    public class ROIsEventArgs : EventArgs
    {
        public ROIsEventArgs()
        {
        }
        public ROIsEventArgs(ROIsEventType evtType, object info1, object info2 = null)
        {
            EventType = evtType;
            EventInfo1 = info1;
            EventInfo2 = info2;
        }
        public ROIsEventType EventType { get; set; }
        public object EventInfo1 { get; set; }
        public object EventInfo2 { get; set; }
    }
}
