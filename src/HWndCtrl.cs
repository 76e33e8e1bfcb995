/*
 * Drives a HALCON window control as an image viewer with editable regions of interest. It keeps an
 * ordered display list of iconic objects, a list of ROI controllers of which one is current, the
 * shown image part in image coordinates, and a right-click menu whose items call back into the
 * same methods. Mouse presses go first to the ROI controllers, current one first, and only an
 * unclaimed press reaches the view modes for dragging the image or opening a zoom window; the
 * wheel zooms about the pointer. Each redraw clears the window, draws the visible display entries
 * in list order and then the ROIs of all controllers. Controller changes and graphics-setting
 * errors reach observers through NotifyIconObserver.
 */
using HalconDotNet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace HalROIs
{
    
    /// <summary>
    /// Index 0 of HObjList is treated as the background image: resetAll, ClearNotImage,
    /// ClearIconicVar and the tag-based RemoveIconicVar leave it in place, SaveImage writes it, and
    /// setIconicVar and setIconicRateVar empty the whole list before a full-domain image is added,
    /// so that image lands at index 0.
    /// </summary>
    public class HWndCtrl
    {
        //----------------------------------------------
        //  View controlling:
        //----------------------------------------------

        ROIsViewState viewState;        //  State of the view
        /// <summary>
        /// Press position in event coordinates, stored by mouseDown only in move mode and used by
        /// mouseMoved as the origin of the drag offset.
        /// </summary>
        double startX;                  //  Mouse position in the view
        double startY;                  //  Mouse position in the view
        /// <summary>
        /// When not null, Calculate_Xld writes the kept model contours as a DXF file to this path;
        /// SaveXld sets it.
        /// </summary>
        public string PathModelXld = null;
        //----------------------------------------------
        //  Canvas controlling:
        //----------------------------------------------
        int Mposx, Mposy;
        HWindowControl viewPort;        //  HALCON window     
        /// <summary>
        /// With MODE_INCLUDE_ROI, presses, drags and releases are passed to the ROI controllers and
        /// repaint draws their ROIs; with any other mode both are skipped.
        /// </summary>
        ShowROIsMode dispROI;           //  Flag for the ROI display     
        private List<ROIController> _ROIControllerList = new List<ROIController>();
        private List<ROIController> ROIControllerList
        {
            get { return _ROIControllerList; }
        }
        /// <summary>
        /// -1 means no current controller. addROIController sets it for the first controller added,
        /// and the setters here only assign indices of existing entries, so once the list is
        /// non-empty getCurrentROIController returns a controller.
        /// </summary>
        private int currentROIControllerIndex = -1;
        /// <summary>
        /// Last message reported by the graphics context; exceptionGC stores it before raising
        /// ERR_DEFINING_GC, so observers can read it in their handler.
        /// </summary>
        public string exceptionText = "";
        public int getCurrentROIControllerIndex()
        {
            return currentROIControllerIndex;
        }
        /// <summary>
        /// Returns null while no controller is current.
        /// </summary>
        public ROIController getCurrentROIController()
        {
            return currentROIControllerIndex < 0 ? null : ROIControllerList[currentROIControllerIndex];
        }
        /// <summary>
        /// Out-of-range indices return null and change nothing; otherwise the controller at idx is
        /// returned, whether or not it was already current.
        /// </summary>
        public ROIController setCurrentROIController(int idx)
        {
            if (idx >= 0 && idx < ROIControllerList.Count)
            {
                if (currentROIControllerIndex != idx)
                {
                    // The outgoing controller gets active index -1 before the switch; mouseDown,
                    // which also switches controllers, calls resetROI on the outgoing one instead.
                    getCurrentROIController().setActiveROIIdx(-1);
                    currentROIControllerIndex = idx;
                    // Observers, if any, are told only when the index actually changes; reselecting
                    // the current controller just returns it.
                    raiseIconObserver(ROIsEventType.EVENT_ROI_CONTROLLER_CHANGED);
                }
                return ROIControllerList[currentROIControllerIndex];
            }
            return null;
        }
        /// <summary>
        /// Looks the controller up by reference and makes it current. Returns its index, or -1 when
        /// it was never added, in which case the current controller stays as it was.
        /// </summary>
        public int setCurrentROIController(ROIController roiController)
        {
            for (int i = 0; i < ROIControllerList.Count; i++)
            {
                if (ROIControllerList[i] == roiController)
                {
                    if (currentROIControllerIndex != i)
                    {
                        getCurrentROIController().setActiveROIIdx(-1);
                        currentROIControllerIndex = i;
                        raiseIconObserver(ROIsEventType.EVENT_ROI_CONTROLLER_CHANGED);
                    }
                    return currentROIControllerIndex;
                }
            }
            return -1;
        }
        /// <summary>
        /// Raised with the current controller and the event type: EVENT_ROI_CONTROLLER_CHANGED when
        /// the current controller switches, and ERR_DEFINING_GC from exceptionGC.
        /// </summary>
        public event DelegateROIsChanged NotifyIconObserver;  
        // Tells the observers, when any are attached, of evt on the current controller.
        private void raiseIconObserver(ROIsEventType evt)
        {
            if (NotifyIconObserver != null)
                NotifyIconObserver(getCurrentROIController(), evt);
        }
        /// <summary>
        /// Set by mouseDown and cleared by mouseUp; mouseMoved ignores motion while it is false, so
        /// ROI editing and dragging happen only with a button held.
        /// </summary>
        bool mousePressed = false;
        //  Flags for view operations
        int windowWidth, windowHeight;          // Size of window in pixels
        /// <summary>
        /// Size of the current image in pixels, set by setIconicVar, setIconicRateVar and
        /// setImagePart; both stay 0 until an image is set, and ResetWindow does nothing while
        /// imageHeight is 0.
        /// </summary>
        int imageWidth, imageHeight;            // Size of image part actually shown in pixel
        int[] CompRangeX, CompRangeY;           // Possible position sliders radii                               
        int prevCompX, prevCompY;               // Previous values of the position sliders      
        /// <summary>
        /// Image units moved per slider unit, computed by setGUICompRangeX and setGUICompRangeY;
        /// both stay 0 until those are called, and until then the slider handlers move nothing.
        /// </summary>
        double stepSizeX, stepSizeY;            // step size corresponding to one pixel at the current zoom


        //  Position of the image part
        double ImgRow1, ImgCol1, ImgRow2, ImgCol2;

        //  Mouse controlled WindowZoom
        HWindow ZoomWindow;
        /// <summary>
        /// Image pixels per window pixel of the main view; activateZoomWindow and mouseMoved use it
        /// to size the part shown in the zoom window, and zoomImage multiplies it by each zoom
        /// step.
        /// </summary>
        double zoomWndFactor;
        /// <summary>
        /// 0.9 to the fifth power, about 0.59; it shrinks the zoom window's image part so the zoom
        /// window magnifies relative to the main view.
        /// </summary>
        double zoomAddOn;
        /// <summary>
        /// Side length of the square zoom window in window pixels.
        /// </summary>
        int zoomWndSize;

        private ContextMenuStrip hv_MenuStrip;
        private ToolStripMenuItem fit_strip;
        private ToolStripMenuItem showHandles_strip;
        private ToolStripMenuItem hideHandles_strip;
        private ToolStripMenuItem lineWidth1_strip;
        private ToolStripMenuItem lineWidth2_strip;
        private ToolStripMenuItem lineWidth3_strip;
        private ToolStripMenuItem saveImg_strip;
        private ToolStripMenuItem saveWindow_strip;
        private ToolStripMenuItem deleteActive_strip;
        private ToolStripMenuItem resetAll_strip;
        private ToolStripMenuItem moveView_strip;
        private ToolStripMenuItem zoomView_strip;
        private ToolStripMenuItem retangle1_strip;
        private ToolStripMenuItem retangle2_strip;
        private ToolStripMenuItem circle_strip;
        private ToolStripMenuItem ellipse_strip;
        private ToolStripMenuItem opModePos_strip;
        private ToolStripMenuItem opModeNeg_strip;
        /// <summary>
        /// One menu item per controller, appended in the same order as ROIControllerList, so item i
        /// stands for controller i; Hv_MenuStrip_Opening ticks items by that index.
        /// </summary>
        private List<ToolStripMenuItem> listROICtrl_strip;

        //  List of the displayed iconic objects
        private List<HObjectEntry> HObjList;
        //  Graphical settings applied to new iconic objects
        private GraphicsContext mGC;

        /// <summary>
        /// Starts with no view mode, no controllers and an empty display list, hooks the control's
        /// mouse events and installs the context menu. The window size is read once here and feeds
        /// the slider step sizes.
        /// </summary>
        public HWndCtrl(HWindowControl view)
        {
            viewPort = view;
            viewState = ROIsViewState.MODE_VIEW_NONE;
            windowWidth = viewPort.Size.Width;
            windowHeight = viewPort.Size.Height;

            // imageWidth is still 0 here, so the factor starts at 0 and gets a real value once a
            // full-domain image reaches setIconicVar or setIconicRateVar.
            zoomWndFactor = (double)imageWidth / (double)viewPort.Width;
            zoomAddOn = Math.Pow(0.9, 5);
            zoomWndSize = 150;

            CompRangeX = new int[] { 0, 100 };
            CompRangeY = new int[] { 0, 100 };

            prevCompX = prevCompY = 0;

            dispROI = ShowROIsMode.MODE_INCLUDE_ROI;

            // The wheel zooms about the pointer in any view mode; the other three handlers
            // dispatch on dispROI and viewState.
            viewPort.HMouseUp += new HMouseEventHandler(mouseUp);
            viewPort.HMouseDown += new HMouseEventHandler(mouseDown);
            viewPort.HMouseMove += new HMouseEventHandler(mouseMoved);
            viewPort.HMouseWheel += new HMouseEventHandler(mouseZoomImage);

            // The strip exists only after InitMenu, and listROICtrl_strip must exist before
            // addROIController appends controller items to it.
            InitMenu();
            viewPort.ContextMenuStrip = hv_MenuStrip;
            hv_MenuStrip.Opening += new System.ComponentModel.CancelEventHandler(Hv_MenuStrip_Opening);
            listROICtrl_strip = new List<ToolStripMenuItem>();

            HObjList = new List<HObjectEntry>();

            mGC = new GraphicsContext();
            // Graphics context errors are routed to exceptionGC, which turns them into
            // ERR_DEFINING_GC notifications.
            mGC.gcNotification = new GCDelegate(exceptionGC);
        }

        /// <summary>
        /// Disposes the control's context menu and detaches it; VisibleMenu builds a new one
        /// afterwards.
        /// </summary>
        public void DisposeMenu()
        {
            if(viewPort.ContextMenuStrip != null)
            {
                viewPort.ContextMenuStrip.Dispose();
                viewPort.ContextMenuStrip = null;
            }
        }

        public void VisibleMenu()
        {
            // InitMenu creates new menu items and a new strip on every call. Disposing the old
            // strip disposed its class items too, so each controller gets a new one.
            InitMenu();
            viewPort.ContextMenuStrip = hv_MenuStrip;
            hv_MenuStrip.Opening += new System.ComponentModel.CancelEventHandler(Hv_MenuStrip_Opening);
            listROICtrl_strip = new List<ToolStripMenuItem>();
            // Re-adds one item per controller in list order, keeping menu item i matched to
            // controller i.
            foreach (ROIController rC in ROIControllerList)
                addROIControllerMenuItem(rC);
        }

        /// <summary>
        /// Builds a fresh strip and fresh items on every call, replacing the fields: shape items
        /// first, then view modes, a display submenu, delete and reset, ROI sign, and image saving.
        /// Controller items are appended later, after the last separator, by
        /// addROIControllerMenuItem.
        /// </summary>
        private void InitMenu()
        {
            moveView_strip = new ToolStripMenuItem("移动");
            moveView_strip.Click += (s, e) => moveView();
            zoomView_strip = new ToolStripMenuItem("缩放");
            zoomView_strip.Click += (s, e) => zoomView();
            fit_strip = new ToolStripMenuItem("适应窗口");
            fit_strip.Click += (s, e) => DispImageFit();
            showHandles_strip = new ToolStripMenuItem("显示Handles");
            showHandles_strip.Click += (s, e) => ShowHandles(true);
            hideHandles_strip = new ToolStripMenuItem("隐藏Handles");
            hideHandles_strip.Click += (s, e) => ShowHandles(false);
            lineWidth1_strip = new ToolStripMenuItem("线宽 1");
            lineWidth1_strip.Click += (s, e) => SetLineWidth(1);
            lineWidth2_strip = new ToolStripMenuItem("线宽 2");
            lineWidth2_strip.Click += (s, e) => SetLineWidth(2);
            lineWidth3_strip = new ToolStripMenuItem("线宽 3");
            lineWidth3_strip.Click += (s, e) => SetLineWidth(3);
            saveImg_strip = new ToolStripMenuItem("保存原始图像");
            saveImg_strip.Click += (s, e) => SaveImage();
            saveWindow_strip = new ToolStripMenuItem("截图另存");
            saveWindow_strip.Click += (s, e) => SaveWindowDump();
            deleteActive_strip = new ToolStripMenuItem("删除选中");
            deleteActive_strip.Click += (s, e) => DeleteROI();
            resetAll_strip = new ToolStripMenuItem("重置所有");
            resetAll_strip.Click += (s, e) => resetROIAll();
            opModePos_strip = new ToolStripMenuItem("正");
            opModePos_strip.Click += OpModePos_strip_Click;
            opModeNeg_strip = new ToolStripMenuItem("负");
            opModeNeg_strip.Click += OpModeNeg_strip_Click;
            retangle1_strip = new ToolStripMenuItem("矩形");
            retangle1_strip.Click += (s, e) => rectangle1_Shape();
            retangle2_strip = new ToolStripMenuItem("矩形2");
            retangle2_strip.Click += (s, e) => rectangle2_Shape();
            circle_strip = new ToolStripMenuItem("圆形");
            circle_strip.Click += (s, e) => circle_Shape();
            ellipse_strip = new ToolStripMenuItem("椭圆");
            ellipse_strip.Click += (s, e) => ellipse_Shape();
            hv_MenuStrip = new ContextMenuStrip();
            hv_MenuStrip.Items.Add(retangle1_strip);
            hv_MenuStrip.Items.Add(retangle2_strip);
            hv_MenuStrip.Items.Add(circle_strip);
            hv_MenuStrip.Items.Add(ellipse_strip);
            hv_MenuStrip.Items.Add(new ToolStripSeparator());
            hv_MenuStrip.Items.Add(moveView_strip);
            hv_MenuStrip.Items.Add(zoomView_strip);
            hv_MenuStrip.Items.Add(new ToolStripSeparator());
            // On a context menu strip, Items.Add with text creates a menu item, so the cast yields
            // the submenu that holds the fit, handle and line-width items.
            ToolStripDropDownItem displayDrop = hv_MenuStrip.Items.Add("显示") as ToolStripDropDownItem;
            displayDrop.DropDownItems.Add(fit_strip);
            displayDrop.DropDownItems.Add(showHandles_strip);
            displayDrop.DropDownItems.Add(hideHandles_strip);
            displayDrop.DropDownItems.Add(new ToolStripSeparator());
            displayDrop.DropDownItems.Add(lineWidth1_strip);
            displayDrop.DropDownItems.Add(lineWidth2_strip);
            displayDrop.DropDownItems.Add(lineWidth3_strip);

            hv_MenuStrip.Items.Add(new ToolStripSeparator());
            hv_MenuStrip.Items.Add(deleteActive_strip);
            hv_MenuStrip.Items.Add(resetAll_strip);
            hv_MenuStrip.Items.Add(new ToolStripSeparator());
            hv_MenuStrip.Items.Add(opModePos_strip);
            hv_MenuStrip.Items.Add(opModeNeg_strip);
            hv_MenuStrip.Items.Add(new ToolStripSeparator());
            hv_MenuStrip.Items.Add(saveImg_strip);
            hv_MenuStrip.Items.Add(saveWindow_strip);
            hv_MenuStrip.Items.Add(new ToolStripSeparator());
        }

        /// <summary>
        /// Sets the current controller's ROI sign to positive and ticks only the positive item;
        /// with no current controller the click does nothing.
        /// </summary>
        private void OpModePos_strip_Click(object sender, EventArgs e)
        {
            if (currentROIControllerIndex >= 0)
            {
                getCurrentROIController().setROISign(ROIOpMode.MODE_ROI_POS);
                opModePos_strip.Checked = true;
                opModeNeg_strip.Checked = false;
            }
        }

        /// <summary>
        /// Mirror of the positive handler for the negative sign.
        /// </summary>
        private void OpModeNeg_strip_Click(object sender, EventArgs e)
        {
            if (currentROIControllerIndex >= 0)
            {
                getCurrentROIController().setROISign(ROIOpMode.MODE_ROI_NEG);
                opModePos_strip.Checked = false;
                opModeNeg_strip.Checked = true;
            }
        }

        /// <summary>
        /// Runs each time the menu opens to bring its ticks and enabled states in line with the
        /// current state: the controller item at the current index is ticked, and the delete and
        /// sign items follow the current controller's active ROI.
        /// </summary>
        private void Hv_MenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            for (int i = 0; i < listROICtrl_strip.Count; i ++)
            {
                if (i == currentROIControllerIndex)
                {
                    listROICtrl_strip[i].Checked = true;
                }
                else
                {
                    listROICtrl_strip[i].Checked = false;
                }
            }
            // With no current controller the sign and delete items keep whatever state they had
            // from the last opening.
            if (currentROIControllerIndex >= 0)
            {
                ROI roi = getCurrentROIController().getActiveROI();
                if (roi != null)
                {
                    deleteActive_strip.Enabled = true;
                    opModePos_strip.Enabled = true;
                    opModeNeg_strip.Enabled = true;
                    if (roi.OperatorFlag == ROIOpMode.MODE_ROI_POS)
                    {
                        opModePos_strip.Checked = true;
                        opModeNeg_strip.Checked = false;
                    }
                    else
                    {
                        opModePos_strip.Checked = false;
                        opModeNeg_strip.Checked = true;
                    }
                }
                else
                {
                    opModePos_strip.Checked = false;
                    opModeNeg_strip.Checked = false;
                    opModePos_strip.Enabled = false;
                    opModeNeg_strip.Enabled = false;
                    deleteActive_strip.Enabled = false;
                }
            }
            // If no active ROI enables deletion, it is still enabled when the last press position
            // lies on a contour of the model XLD, which DeleteROI then removes through
            // Calculate_Xld.
            if (!deleteActive_strip.Enabled)
            {
                deleteActive_strip.Enabled = GetActivexld(Mposx, Mposy);
            }
        }

        /// <summary>
        /// Reports whether the point at column hv_Col, row hv_Row touches any contour of the
        /// display entry tagged "modelxld". Each contour is turned into a region of its own points
        /// and intersected with a radius-1 circle at the point; the first non-empty intersection
        /// returns true. Without such an entry, or without a hit, it returns false.
        /// </summary>
        public bool GetActivexld(HTuple hv_Col, HTuple hv_Row)
        {
            bool flag = false;
            HObject ho_ModelXld = null, ho_RegionPoints = null;
            HObject ho_Circle = null, ho_Intersection = null;
            HObjectEntry holist;
            HObject ho_Contour = null;

            // Local control variables 

            HTuple hv_Number = null;
            HTuple hv_Index = new HTuple(), hv_Rows_rgn1 = new HTuple();
            HTuple hv_Cols_rgn1 = new HTuple();
            HTuple hv_Area = null, hv_RowIntersect = new HTuple(), hv_CIntersect = new HTuple();

            // Initialize local and output iconic variables 
            HOperatorSet.GenEmptyObj(out ho_Intersection);
            HOperatorSet.GenEmptyObj(out ho_ModelXld);
            HOperatorSet.GenEmptyObj(out ho_RegionPoints);
            HOperatorSet.GenEmptyObj(out ho_Circle);
            HOperatorSet.GenEmptyObj(out ho_Contour);
            //#############判断xld是否为空#############

            for (int i = 0; i < HObjList.Count; i++)
            {
                holist = HObjList[i];
                if (holist.HDispObj is HDispObjObj)
                {
                    if(holist.Tag != null)
                    {
                        if(holist.Tag.ToString() == "modelxld")
                        {
                            ho_ModelXld.Dispose();
                            ho_ModelXld = ((HDispObjObj)holist.HDispObj).HObject.CopyObj(1, -1);
                            flag = true;
                        }
                    }
                }
            }
            if (!flag)
            {
                return false;
            }
            //#############判断xld是否为空#############
            HOperatorSet.CountObj(ho_ModelXld, out hv_Number);
            // HALCON object indices start at 1; the loop runs from 1 up to the contour count and
            // not at all when the count is 0.
            for (hv_Index = 1; hv_Index.Continue(hv_Number, 1); hv_Index = hv_Index.TupleAdd(1))
            {
                ho_Contour.Dispose();
                HOperatorSet.SelectObj(ho_ModelXld, out ho_Contour, hv_Index);
                HOperatorSet.GetContourXld(ho_Contour, out hv_Rows_rgn1, out hv_Cols_rgn1);
                ho_RegionPoints.Dispose();
                // The region holds only the contour's points, not the segments between them, so a
                // hit needs a contour point inside the circle; a press halfway along a long
                // straight segment with widely spaced points misses.
                HOperatorSet.GenRegionPoints(out ho_RegionPoints, hv_Rows_rgn1, hv_Cols_rgn1);
                ho_Circle.Dispose();
                HOperatorSet.GenCircle(out ho_Circle, hv_Row, hv_Col, 1);
                ho_Intersection.Dispose();
                HOperatorSet.Intersection(ho_Circle, ho_RegionPoints, out ho_Intersection);
                HOperatorSet.AreaCenter(ho_Intersection, out hv_Area, out hv_RowIntersect,
                    out hv_CIntersect);
                // A positive area means the circle covers at least one contour point; all
                // temporaries are disposed before the early return.
                if ((int)(new HTuple(hv_Area.TupleGreater(0))) != 0)
                {
                    ho_Intersection.Dispose();
                    ho_Circle.Dispose();
                    ho_RegionPoints.Dispose();
                    ho_ModelXld.Dispose();
                    ho_Contour.Dispose();
                    return true;
                }
            }
            ho_Intersection.Dispose();
            ho_Circle.Dispose();
            ho_RegionPoints.Dispose();
            ho_ModelXld.Dispose();
            ho_Contour.Dispose();
            return false;
        }

        /// <summary>
        /// Removes from each "modelxld" entry the contours that touch the point at column hv_Col,
        /// row hv_Row, using the same radius-1 test as GetActivexld. The remaining contours replace
        /// the entry's object, and when PathModelXld is set they are also written there as DXF.
        /// </summary>
        public void Calculate_Xld(HTuple hv_Col, HTuple hv_Row)
        {
            HObject[] gContour = new HObject[20];
            HObject ho_RegionPoints = null;
            HObject ho_Circle = null, ho_Intersection = null, ho_Contour = null;
            HObject ho_ModelXld = null, ho_TempXld = null;
            HObjectEntry holist;
            // Local control variables 
            HTuple hv_Number = null;
            HTuple hv_Index = new HTuple(), hv_Rows_rgn1 = new HTuple();
            HTuple hv_Cols_rgn1 = new HTuple(), hv_area = null, hv_RowIntersect = new HTuple();
            HTuple hv_CIntersect = new HTuple();

            // Initialize local and output iconic variables 
            HOperatorSet.GenEmptyObj(out ho_TempXld);
            HOperatorSet.GenEmptyObj(out ho_Contour);
            HOperatorSet.GenEmptyObj(out ho_ModelXld);
            HOperatorSet.GenEmptyObj(out ho_RegionPoints);
            HOperatorSet.GenEmptyObj(out ho_Circle);
            HOperatorSet.GenEmptyObj(out ho_Intersection);

            //#############判断xld是否为空#############

            for(int i = 0; i < HObjList.Count; i ++)
            {
                // Unlike GetActivexld, every tagged entry is processed, each on its own copy.
                holist = HObjList[i];
                if (holist.HDispObj is HDispObjObj)
                {
                    if (holist.Tag != null)
                    {
                        if (holist.Tag.ToString() == "modelxld")
                        {
                            ho_ModelXld.Dispose();
                            ho_ModelXld = ((HDispObjObj)holist.HDispObj).HObject.CopyObj(1, -1);
                            // Each entry collects only its own kept contours.
                            ho_TempXld.Dispose();
                            HOperatorSet.GenEmptyObj(out ho_TempXld);
                            HOperatorSet.CountObj(ho_ModelXld, out hv_Number);
                            for (hv_Index = 1; hv_Index.Continue(hv_Number, 1); hv_Index = hv_Index.TupleAdd(1))
                            {
                                ho_Contour.Dispose();
                                HOperatorSet.SelectObj(ho_ModelXld, out ho_Contour, hv_Index);
                                HOperatorSet.GetContourXld(ho_Contour, out hv_Rows_rgn1, out hv_Cols_rgn1);
                                ho_RegionPoints.Dispose();
                                HOperatorSet.GenRegionPoints(out ho_RegionPoints, hv_Rows_rgn1, hv_Cols_rgn1
                                    );
                                ho_Circle.Dispose();
                                HOperatorSet.GenCircle(out ho_Circle, hv_Row, hv_Col, 1);
                                ho_Intersection.Dispose();
                                HOperatorSet.Intersection(ho_Circle, ho_RegionPoints, out ho_Intersection);
                                HOperatorSet.AreaCenter(ho_Intersection, out hv_area, out hv_RowIntersect,
                                    out hv_CIntersect);
                                // Contours whose intersection area is 0 or less, meaning
                                // untouched, are kept.
                                if ((int)(new HTuple(hv_area.TupleLessEqual(0))) != 0)
                                {
                                    HObject ExpTmpLocalVar_TempXld;
                                    // ConcatObj puts the new contour in front of those collected
                                    // so far, so the kept contours end up in reverse of their
                                    // original order.
                                    HOperatorSet.ConcatObj(ho_Contour, ho_TempXld, out ExpTmpLocalVar_TempXld);
                                    ho_TempXld.Dispose();
                                    ho_TempXld = ExpTmpLocalVar_TempXld;
                                }
                            }
                            // With several tagged entries, each one writes to the same path, so
                            // the file holds the result of the last tagged entry.
                            if(PathModelXld != null)
                            {
                                HOperatorSet.WriteContourXldDxf(ho_TempXld, PathModelXld);
                            }
                            ((HDispObjObj)holist.HDispObj).HObject = ho_TempXld.CopyObj(1, -1);
                        }
                    }
                }
            }
            // Only the working objects are disposed here; the entries keep their own copies.
            ho_Intersection.Dispose();
            ho_Circle.Dispose();
            ho_RegionPoints.Dispose();
            ho_Contour.Dispose();
            ho_ModelXld.Dispose();
            ho_TempXld.Dispose();

            return;
        }

        /// <summary>
        /// Only stores the path; the file is written the next time Calculate_Xld runs, which
        /// DeleteROI triggers.
        /// </summary>
        public void SaveXld(string PathModelXld)
        {
            this.PathModelXld = PathModelXld;
        }

        /// <summary>
        /// Ticks only the clicked item and makes the controller held in its Tag current, which
        /// raises the change event when it differs from the current one.
        /// </summary>
        private void roiCtrl_MenuItem_Click(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem t in listROICtrl_strip)
            {
                if (t == sender)
                {
                    t.Checked = true;
                    setCurrentROIController(t.Tag as ROIController);
                }
                else
                {
                    t.Checked = false;
                }
            }
        }
        /// <summary>
        /// Adding a controller that is already listed only calls setViewController again, so no
        /// duplicate entry or menu item is created.
        /// </summary>
        public void addROIController(ROIController rC)
        {
            foreach(ROIController inner in ROIControllerList)
            {
                if(inner == rC)
                {
                    rC.setViewController(this);
                    return;
                }
            }
            ROIControllerList.Add(rC);
            addROIControllerMenuItem(rC);
            // Only the first controller added becomes current; later ones wait for a menu click, a
            // press on one of their ROIs or setCurrentROIController.
            if (currentROIControllerIndex < 0)
                currentROIControllerIndex = ROIControllerList.Count - 1;
            rC.setViewController(this);
        }
        /// <summary>
        /// Labels the item with the controller's ROIDoc.DocName and keeps the controller in Tag so
        /// roiCtrl_MenuItem_Click can find it.
        /// </summary>
        private void addROIControllerMenuItem(ROIController rC)
        {
            ToolStripMenuItem menu_items = new ToolStripMenuItem(rC.ROIDoc.DocName);
            menu_items.Click += new System.EventHandler(roiCtrl_MenuItem_Click);
            menu_items.Tag = rC;
            listROICtrl_strip.Add(menu_items);
            hv_MenuStrip.Items.Add(menu_items);
        }
        /// <summary>
        /// The HALCON window of the wrapped control.
        /// </summary>
        public HWindow HShowWindow
        {
            get { return viewPort.HalconWindow; }
        }
        /// <summary>
        /// Resets all controllers, drops all display entries except the image, sets the part to the
        /// whole image and redraws.
        /// </summary>
        private void resetROIAll()
        {
            resetAll();
            repaint();
        }
        private void rectangle1_Shape()
        {
            setShape(new ROIRectangle1());
        }
        private void rectangle2_Shape()
        {
            setShape(new ROIRectangle2());
        }
        private void circle_Shape()
        {
            setShape(new ROICircle());
        }
        private void ellipse_Shape()
        {
            setShape(new ROIEllipse());
        }
        private void setShape(ROI shape)
        {
            // Without a current controller, which is the case until one has been added, no shape
            // is set.
            resetAllShapeCheck();
            if (currentROIControllerIndex >= 0)
                getCurrentROIController().setROIShape(shape);
        }
        /// <summary>
        /// Clears the tick on every shape item; none of the shape handlers ticks one afterwards.
        /// </summary>
        private void resetAllShapeCheck()
        {
            retangle1_strip.Checked = false;
            retangle2_strip.Checked = false;
            circle_strip.Checked = false;
            ellipse_strip.Checked = false;
        }
        /// <summary>
        /// Toggles zoom mode: choosing it again returns to no mode. Every change goes through
        /// setViewState, which resets the ROIs of all controllers; mouseDown takes no action of its
        /// own in zoom mode.
        /// </summary>
        private void zoomView()
        {
            if (viewState != ROIsViewState.MODE_VIEW_ZOOM)
            {
                setViewState(ROIsViewState.MODE_VIEW_ZOOM);
                moveView_strip.Checked = false;
                zoomView_strip.Checked = true;
            }
            else
            {
                setViewState(ROIsViewState.MODE_VIEW_NONE);
                moveView_strip.Checked = false;
                zoomView_strip.Checked = false;
            }
        }
        /// <summary>
        /// Toggles move mode in the same way; while it is on, an unclaimed press starts a drag that
        /// pans the image.
        /// </summary>
        private void moveView()
        {
            if (viewState != ROIsViewState.MODE_VIEW_MOVE)
            {
                setViewState(ROIsViewState.MODE_VIEW_MOVE);
                moveView_strip.Checked = true;
                zoomView_strip.Checked = false;
            }
            else
            {
                setViewState(ROIsViewState.MODE_VIEW_NONE);
                moveView_strip.Checked = false;
                zoomView_strip.Checked = false;
            }
        }
        /// <summary>
        /// Leaves any view mode and clears both mode ticks.
        /// </summary>
        private void noneView()
        {
            setViewState(ROIsViewState.MODE_VIEW_NONE);
            moveView_strip.Checked = false;
            zoomView_strip.Checked = false;
        }
        /// <summary>
        /// Fits the whole image into the window keeping its aspect ratio, then redraws.
        /// </summary>
        public void DispImageFit()
        {
            ResetWindow();
            repaint();
        }
        /// <summary>
        /// Sets the current controller's IsAlwaysShowHandleBox and redraws; with no current
        /// controller nothing happens.
        /// </summary>
        private void ShowHandles(bool bShow)
        {
            if (currentROIControllerIndex >= 0)
            {
                getCurrentROIController().IsAlwaysShowHandleBox = bShow;
                repaint();
            }
        }
        /// <summary>
        /// Passes the width to the current controller only, then redraws; other controllers keep
        /// theirs.
        /// </summary>
        private void SetLineWidth(int lineWidth)
        {
            if (currentROIControllerIndex >= 0)
            {
                getCurrentROIController().SetLineWidth(lineWidth);
                repaint();
            }
        }
        /// <summary>
        /// Chooses an image part with the window's aspect ratio that holds the whole image,
        /// centered along the shorter side. ratioImg is image width per window width and ratioView
        /// image height per window height; the larger becomes the scale. Example: image 1000 x 500
        /// in a 500 x 500 window gives ratioImg 2 and ratioView 1, so rows run from -250 to 749,
        /// columns from 0 to 999, and zoomWndFactor becomes 2.
        /// </summary>
        public void ResetWindow()
        {
            // No image has been set yet, so there is nothing to fit.
            if (imageHeight == 0)
                return;
            double ratioImg = (double)imageWidth / (double)viewPort.Width,
                   ratioView = (double)imageHeight / (double)viewPort.Height;
            double height, width;
            if (ratioImg < ratioView)//adapt win by img height
            {
                height = viewPort.Height * ratioView;
                width = viewPort.Width * ratioView;
                ImgRow1 = 0;
                ImgCol1 = (imageWidth - width) / 2;
            }
            else//adapt win by img width
            {
                height = viewPort.Height * ratioImg;
                width = viewPort.Width * ratioImg;
                ImgRow1 = (imageHeight - height) / 2;
                ImgCol1 = 0;
            }
            ImgRow2 = ImgRow1 + height - 1;
            ImgCol2 = ImgCol1 + width - 1;
            zoomWndFactor = width / viewPort.Width;
            // The part is set on the HALCON window directly, not through viewPort.ImagePart as the
            // other part setters do.
            viewPort.HalconWindow.SetPart((int)ImgRow1, (int)ImgCol1, (int)ImgRow2, (int)ImgCol2);
        }
        private void ShowImageOnly()
        {
        }
        /// <summary>
        /// Removes the current controller's active ROI, then the model contours near the last press
        /// position; the contour step runs even with no current controller.
        /// </summary>
        private void DeleteROI()
        {
            if (currentROIControllerIndex >= 0)
            {
                getCurrentROIController().removeActive();
                repaint();
            }
            Calculate_Xld(Mposx, Mposy);
            repaint();
        }
        /// <summary>
        /// Saves what the window currently shows, drawn ROIs included, as a BMP at the chosen path.
        /// </summary>
        private void SaveWindowDump()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "BMP图像|*.bmp|所有文件|*.*";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                if (string.IsNullOrEmpty(sfd.FileName)) return;
                HOperatorSet.DumpWindow(viewPort.HalconWindow, "bmp", sfd.FileName);
            }
        }
        /// <summary>
        /// Writes display entry 0 as BMP when it holds an initialized HImage; an empty list or a
        /// cancelled dialog writes nothing.
        /// </summary>
        private void SaveImage()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "BMP图像|*.bmp|所有文件|*.*";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                if (string.IsNullOrEmpty(sfd.FileName))
                {
                    return;
                }
                if (HObjList == null || HObjList.Count < 1)
                {
                    return;
                }
                HImage image = ((HObjList[0].HDispObj as HDispObjObj).HObject) as HImage;
                if (image != null && image.IsInitialized())
                {
                    HOperatorSet.WriteImage(image, "bmp", 0, sfd.FileName);
                }
            }
        }
        /// <summary>
        /// Makes the part cover the whole image, with width and height taken from GetImagePointer1.
        /// </summary>
        private void setImagePart(HImage image)
        {
            string ch;
            int w, h;
            image.GetImagePointer1(out ch, out w, out h);
            setImagePart(0, 0, h, w);
        }
        /// <summary>
        /// r2 and c2 serve as sizes as well as corners: they become imageHeight and imageWidth and
        /// the height and width of the control's ImagePart. Example: (0, 0, 480, 640) gives a 640 x
        /// 480 part at the origin with ImgRow2 480 and ImgCol2 640.
        /// </summary>
        private void setImagePart(int r1, int c1, int r2, int c2)
        {
            ImgRow1 = r1;
            ImgCol1 = c1;
            imageHeight = (int)(ImgRow2 = r2);
            imageWidth = (int)(ImgCol2 = c2);
            Rectangle partImg = viewPort.ImagePart;
            partImg.X = (int)ImgCol1;
            partImg.Y = (int)ImgRow1;
            partImg.Height = imageHeight;
            partImg.Width = imageWidth;
            viewPort.ImagePart = partImg;
        }
        //  For display dependencies on ROIs in eventhandling
        public void setViewState(ROIsViewState vstate)
        {
            // Any change of view mode, even to the same mode, resets the ROI state of every
            // controller.
            viewState = vstate;
            foreach (ROIController roiC in ROIControllerList)
                roiC.resetROI();
        }

        /// <summary>
        /// Keeps the message in exceptionText and notifies observers with ERR_DEFINING_GC.
        /// </summary>
        private void exceptionGC(String message)
        {
            this.exceptionText = message;
            raiseIconObserver(ROIsEventType.ERR_DEFINING_GC);
        }

        //  For display dependencies on ROIs in eventhandling
        public void setDispLevel(ShowROIsMode mode)
        {
            // Takes effect on the next mouse event and the next repaint; nothing is redrawn here.
            dispROI = mode;
        }

        //  Function for zooming a window maintaining image part inside
        private void mouseZoomImage(object sender, HMouseEventArgs e)
        {
            // A positive wheel delta makes the part 0.9 times as large, which zooms in, and any
            // other delta 1.1 times, which zooms out, both about the pointer.
            double scale = 1;
            double r, c, x, y;

            try
            {
                int b;
                // The zoom needs the pointer in image coordinates; if that query throws, the wheel
                // event is dropped.
                viewPort.HalconWindow.GetMpositionSubPix(out r, out c, out b);
            }
            catch (HalconException)
            {
                return;
            }
            x = c;
            y = r;

            if (e.Delta > 0) scale -= 0.1f;
            else scale += 0.1f;

            if (scale >= 3)
                scale = 3;
            if (scale <= 0.1)
                scale = 0.1f;
            zoomImage(x, y, scale);
        }

        /// <summary>
        /// Scales the part by scale around the image point (x, y), so that point keeps its place in
        /// the window; rLen and cLen are its fractions across the part's columns and rows. Example:
        /// columns 0 to 1000, x 250, scale 0.9: rLen 0.25, new width 900, so columns become 25 to
        /// 925 and 250 is still a quarter of the way across. zoomWndFactor is scaled the same way
        /// and the view is redrawn.
        /// </summary>
        private void zoomImage(double x, double y, double scale)
        {
            double oldWidth;
            double oldHeight;

            double rLen = (x - ImgCol1) / (ImgCol2 - ImgCol1);
            double cLen = (y - ImgRow1) / (ImgRow2 - ImgRow1);

            oldWidth = (ImgCol2 - ImgCol1) * scale;
            oldHeight = (ImgRow2 - ImgRow1) * scale;

            ImgCol1 = x - oldWidth * rLen;
            ImgCol2 = x + oldWidth * (1 - rLen);

            ImgRow1 = y - oldHeight * cLen;
            ImgRow2 = y + oldHeight * (1 - cLen);

            //  set Image Part
            int width = (int)Math.Round(oldWidth), height = (int)Math.Round(oldHeight);
            // Sizes are rounded and kept at 1 or more so the control never receives an empty part.
            Rectangle partImg = viewPort.ImagePart;
            partImg.X = (int)Math.Round(ImgCol1);
            partImg.Y = (int)Math.Round(ImgRow1);
            partImg.Width = width > 0 ? width : 1;
            partImg.Height = height > 0 ? height : 1;
            viewPort.ImagePart = partImg;

            //  Factor for zooming the window
            zoomWndFactor *= scale;

            // Update of the complete display is required
            repaint();
        }

        /// <summary>
        /// Sets a zoom where the part is scaleFactor times the image size, anchored at the current
        /// top-left corner; if the part already has exactly that size it only redraws. Example:
        /// image 640 wide, ImgCol1 100, scaleFactor 0.5: the part is first widened to columns 100
        /// to 740, then zoomImage about column 100 gives 100 to 420, twice the magnification of a
        /// full-image part.
        /// </summary>
        public void zoomImage(double scaleFactor)
        {
            if ((ImgRow2 - ImgRow1 == scaleFactor * imageHeight) &&
                (ImgCol2 - ImgCol1 == scaleFactor * imageWidth))
            {
                repaint();
                return;
            }
            ImgRow2 = ImgRow1 + imageHeight;
            ImgCol2 = ImgCol1 + imageWidth;
            double x = ImgCol1;
            double y = ImgRow1;
            // zoomWndFactor returns to the full-image value before zoomImage multiplies it by
            // scaleFactor.
            zoomWndFactor = (double)imageWidth / (double)viewPort.Width; 
            zoomImage(x, y, scaleFactor);
        }

        /// <summary>
        /// Resizes the control itself to the image size times scale and sets the stored part to the
        /// whole image; the control's ImagePart is not changed here. Example: a 640 x 480 image at
        /// 0.5 gives a 320 x 240 control and zoomWndFactor 2.
        /// </summary>
        public void scaleWindow(double scale)
        {
            ImgRow1 = 0;
            ImgCol1 = 0;
            ImgRow2 = imageHeight;
            ImgCol2 = imageWidth;
            viewPort.Width = (int)(ImgCol2 * scale);
            viewPort.Height = (int)(ImgRow2 * scale);
            zoomWndFactor = (double)imageWidth / (double)viewPort.Width;
        }
        /// <summary>
        /// Resets the factor to image width per control width, the value for a full-image part.
        /// </summary>
        public void setZoomWndFactor()
        {
            zoomWndFactor = (double)imageWidth / (double)viewPort.Width;
        }
        /// <summary>
        /// Sets the factor directly, overriding the one derived from the part.
        /// </summary>
        public void setZoomWndFactor(double zoomF)
        {
            zoomWndFactor = zoomF;
        }
       
        //  Function for moving the image by delta x, y
        private void moveImage(double motionX, double motionY)
        {
            // The part moves opposite to the motion, so the image content follows the drag: a
            // motion of +10 in X lowers ImgCol1 and ImgCol2 by 10. Only the part's position
            // changes on the control; its size is kept.
            ImgRow1 += -motionY;
            ImgRow2 += -motionY;
            ImgCol1 += -motionX;
            ImgCol2 += -motionX;

            Rectangle partImg = viewPort.ImagePart;
            partImg.X = (int)Math.Round(ImgCol1);
            partImg.Y = (int)Math.Round(ImgRow1);
            viewPort.ImagePart = partImg;

            repaint();
        }

        /// <summary>
        /// Resets every controller, keeps only display entry 0, and sets the part to the whole
        /// image; it does not redraw, which resetROIAll does afterwards.
        /// </summary>
        public void resetAll()
        {
            foreach (ROIController roiC in ROIControllerList)
                roiC.reset();

            if (HObjList.Count > 1)
            {
                HObjList.RemoveRange(1, HObjList.Count - 1);
            }
            resetWindow(); 
        }
        /// <summary>
        /// Sets the part to the whole image from the origin and resets zoomWndFactor; unlike
        /// ResetWindow the part is not widened to the window's aspect ratio, and nothing is
        /// redrawn.
        /// </summary>
        public void resetWindow()
        {
            ImgRow1 = 0;
            ImgCol1 = 0;
            ImgRow2 = imageHeight;
            ImgCol2 = imageWidth;
            zoomWndFactor = (double)imageWidth / (double)viewPort.Width;

            Rectangle partImg = viewPort.ImagePart;
            partImg.X = (int)ImgCol1;
            partImg.Y = (int)ImgRow1;
            partImg.Width = imageWidth;
            partImg.Height = imageHeight;
            viewPort.ImagePart = partImg;
        }
        //  Mouse Event handler for mouse down events on the display window.
        private void mouseDown(object sender, HMouseEventArgs e)
        {
            // Offers the press first to the current controller and then to the others in list
            // order; the first that returns a non-negative value claims it, and a claim by another
            // controller makes that one current. Only a press no controller claims, with rt still
            // -1, reaches the view modes.
            mousePressed = true;
            int rt = -1;
            if (dispROI == ShowROIsMode.MODE_INCLUDE_ROI)
            {
                //###########################################################################
                //鼠标点击    判断当前图形处理器是否存在
                //###########################################################################
                try
                {
                    double y, x;
                    int button;
                    // If this query or a controller throws, the exception is swallowed and rt
                    // keeps its last value, so a throw before any controller answered still lets
                    // the view modes run.
                    viewPort.HalconWindow.GetMpositionSubPix(out y, out x, out button);
                    // Convert.ToInt32 rounds to the nearest integer with halves to even, so 10.5
                    // becomes 10 and 11.5 becomes 12.
                    Mposx = Convert.ToInt32(x);
                    Mposy = Convert.ToInt32(y);
                    if (currentROIControllerIndex >= 0)
                    {
                        rt = getCurrentROIController().mouseDownAction(x, y);
                        if (rt >= 0)
                            return;
                    }
                    for (int i = 0; i < ROIControllerList.Count; i++)
                    {
                        if (i != currentROIControllerIndex)
                        {
                            rt = ROIControllerList[i].mouseDownAction(x, y);
                            if (rt >= 0)
                            {
                                // make it as the current controller automatically
                                if (currentROIControllerIndex >= 0)
                                {
                                    // The outgoing controller's ROI state is reset; the index is
                                    // then set directly rather than through
                                    // setCurrentROIController.
                                    getCurrentROIController().resetROI();
                                }
                                currentROIControllerIndex = i;
                                raiseIconObserver(ROIsEventType.EVENT_ROI_CONTROLLER_CHANGED);
                                return;
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
            // A negative value other than -1 from a controller skips the view modes as well.
            if (rt == -1)
            {
                switch (viewState)
                {
                    case ROIsViewState.MODE_VIEW_MOVE:       // move image
                        // Only move mode needs a start point; mouseMoved measures the drag from
                        // it.
                        startX = e.X;
                        startY = e.Y;
                        break;
                    case ROIsViewState.MODE_VIEW_ZOOM:      // zoom image
                        break;
                    case ROIsViewState.MODE_VIEW_NONE:      // no mouse interaction
                        break;
                    case ROIsViewState.MODE_VIEW_ZOOMWINDOW:
                        // The press position is passed on in event coordinates, which
                        // activateZoomWindow treats as image coordinates.
                        activateZoomWindow((int)e.X, (int)e.Y);
                        break;
                }
            }
        }
        //  Support for zooming window function
        private void activateZoomWindow(int X, int Y)
        {
            // Each press replaces any zoom window still open.
            if (ZoomWindow != null) ZoomWindow.Dispose();

            //  sets an environment variable used while opening windows
            HOperatorSet.SetSystem("border_width", 10);

            //  calculate row, column of view window, display size of zoom window 
            //  is one tenth square of displayed window
            ZoomWindow = new HWindow();

            // Converts the press from image coordinates to window pixels using the current part.
            // Example: part columns 0 to 1000 over a 500-pixel-wide control, X 400 gives c 200.
            double c = (X - ImgCol1) / (ImgCol2 - ImgCol1) * viewPort.Width,
                   r = (Y - ImgRow1) / (ImgRow2 - ImgRow1) * viewPort.Height;
            // Half the zoom window's part size in image pixels; zoomWndSize / 2 is integer
            // division, giving 75. Example: zoomWndFactor 2 gives 75 x 2 x 0.59049, truncated to
            // 88, so 177 image pixels are shown across 150 window pixels.
            int delta = (int)(zoomWndSize / 2 * zoomWndFactor * zoomAddOn);
            // The zoom window is a child of the main control, centered on the press position.
            ZoomWindow.OpenWindow(
                (int)r - zoomWndSize / 2,     //  win row
                (int)c - zoomWndSize / 2,     //  win col
                zoomWndSize,    //  win height
                zoomWndSize,    //  win width
                viewPort.HalconID,  //  parent window
                "visible",
                "");
            //  Activate display inheritances
            ZoomWindow.SetPart(Y - delta, X - delta, Y + delta, X + delta);

            // The zoom window shows the same display list and ROIs through its own part.
            repaint(ZoomWindow);
            ZoomWindow.SetColor("black");
        }


        //  Mouse Event handler for mouse up events on the display window.
        private void mouseUp(object sender, HMouseEventArgs e)
        {
            // Every release while ROIs are shown raises EVENT_UPDATE_ROI on the current
            // controller, whether or not anything was edited.
            mousePressed = false;
            if (dispROI == ShowROIsMode.MODE_INCLUDE_ROI)
            {
                if (currentROIControllerIndex >= 0)
                {
                    if (getCurrentROIControllerIndex() >= 0)
                        getCurrentROIController().RaiseROIsChanged(ROIsEventType.EVENT_UPDATE_ROI);
                }
            }
            // mouseDown opens the zoom window whenever no ROI claims the press, with or without
            // ROIs shown; a press on an ROI opens none.
            if (viewState == ROIsViewState.MODE_VIEW_ZOOMWINDOW && ZoomWindow != null)
            {
                // The field keeps the disposed window; mouseMoved checks IsInitialized before
                // drawing into it, and the next press replaces it.
                ZoomWindow.Dispose();
            }
        }

        /// <summary>
        /// Only runs with a button held. The current controller gets each move for ROI editing;
        /// then move mode pans the image and zoom-window mode drags the zoom window along.
        /// </summary>
        private void mouseMoved(object sender, HMouseEventArgs e)
        {
            if (!mousePressed)
            {
                return;
            }

            double motionX, motionY, x, y, delta;
            if (dispROI == ShowROIsMode.MODE_INCLUDE_ROI)
            {
                if (currentROIControllerIndex >= 0)
                {
                    if (getCurrentROIControllerIndex() >= 0)
                    {
                        try
                        {
                            double row, col;
                            int button;
                            // The controller receives column first, then row; any exception from
                            // the query or the controller is swallowed so the view modes still
                            // run.
                            viewPort.HalconWindow.GetMpositionSubPix(out row, out col, out button);
                            getCurrentROIController().mouseMoveAction(col, row);
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
            if (viewState == ROIsViewState.MODE_VIEW_MOVE)
            {
                // move zoomed image
                motionX = e.X - startX;
                motionY = e.Y - startY;
                // The motion is truncated toward zero for the test, so a movement under one unit
                // on both axes, such as 0.6 and -0.4, is ignored.
                if (((int)motionX != 0) || ((int)motionY != 0))
                {
                    moveImage(motionX, motionY);
                    startX = e.X - motionX;
                    startY = e.Y - motionY;
                }
            }
            else if (viewState == ROIsViewState.MODE_VIEW_ZOOMWINDOW && ZoomWindow != null &&
                ZoomWindow.IsInitialized())
            {
                //  move zoom window
                //  A press on an ROI opens none, and mouseUp closes the last one.
                HSystem.SetSystem("flush_graphic", "false");
                // Flushing is off while the zoom window is cleared, moved and redrawn, so no
                // half-drawn frame appears; the off-window line after re-enabling it makes the
                // window update.
                ZoomWindow.ClearWindow();
                // Same image-to-window conversion as in activateZoomWindow, here for the current
                // pointer position.
                x = (e.X - ImgCol1) / (ImgCol2 - ImgCol1) * viewPort.Width;
                y = (e.Y - ImgRow1) / (ImgRow2 - ImgRow1) * viewPort.Height;
                delta = zoomWndSize / 2 * zoomWndFactor * zoomAddOn;
                // Arguments are row, column, width and height, so the zoom window stays a
                // zoomWndSize square centered on the pointer.
                ZoomWindow.SetWindowExtents(
                    (int)y - zoomWndSize / 2,     //  win row
                    (int)x - zoomWndSize / 2,     //  win col
                    zoomWndSize,    //  win width
                    zoomWndSize);   //  win height
                // The part spans delta on each side of the pointer in image coordinates, as in
                // activateZoomWindow.
                ZoomWindow.SetPart((int)(e.Y - delta), (int)(e.X - delta),
                    (int)(e.Y + delta), (int)(e.X + delta));
                repaint(ZoomWindow);
                HSystem.SetSystem("flush_graphic", "true");
                ZoomWindow.DispLine(-100, -100, -100, -100);
            }
        }
        //  GUI Event handler function for position sliders
        //  max/min values are set to the width/height of the window.
        //  Used for auto adjusting the current position sliders
        public void setGUICompRangeX(int[] xRange, int Init)
        {
            // Stores the slider range and its current value as the baseline for moveXByGUIHandle.
            // stepSizeX is image pixels per slider unit times image pixels per window pixel.
            // Example: image 1000 wide, window 500, range 0 to 100 gives 1000 / 100 x 2 = 20.
            // Equal range ends give a zero width, so the step is not finite.
            CompRangeX = xRange;
            int Width = xRange[1] - xRange[0];
            prevCompX = Init;
            stepSizeX = (double)imageWidth / (double)Width * ((double)imageWidth / (double)windowWidth);
        }
        /// <summary>
        /// Same as setGUICompRangeX for rows, using image and window heights.
        /// </summary>
        public void setGUICompRangeY(int[] yRange, int Init)
        {
            CompRangeY = yRange;
            int Hight = yRange[1] - yRange[0];
            prevCompY = Init;
            stepSizeY = (double)imageHeight / (double)Hight * ((double)imageHeight / (double)windowHeight);
        }
        /// <summary>
        /// Resets the slider baselines without moving the image, so the next slider event moves
        /// only by its difference from these values.
        /// </summary>
        public void resetGUIInitValues(int xVal, int yVal)
        {
            prevCompX = xVal;
            prevCompY = yVal;
        }
        //  GUI Event handler function for sliders in the toolbar
        public void moveXByGUIHandle(int valX)
        {
            // Moves by the slider's change since the last call times stepSizeX. Example: baseline
            // 10, new value 12, step 20: moveImage(40, 0) lowers both part columns by 40, and 12
            // becomes the baseline.
            double valueX;

            valueX = (valX - prevCompX) * stepSizeX;

            if (valueX == 0)
                return;
            moveImage(valueX, 0);
            prevCompX = valX;
        }

        //  Function for moving the image by delta x, y
        public void moveYByGUIHandle(int valY)
        {
            // Vertical counterpart of moveXByGUIHandle, using stepSizeY and prevCompY.
            double valueY;

            valueY = (valY - prevCompY) * stepSizeY;

            if (valueY == 0)
                return;
            moveImage(0, valueY);
            prevCompY = valY;
        }

        /// <summary>
        /// Zooms about the center of the current part so that the part width becomes imageWidth x
        /// 100 / valF; valF thus acts as a percentage, 100 showing the full image width and 200
        /// half of it. Example: image 1000 wide, part 500 wide (scaleF 0.5), valF 100: scale 2, so
        /// the part grows back to 1000.
        /// </summary>
        public void zoomByGUIHandle(double valF)
        {
            double scale = 1;
            double x, y;
            x = ImgCol1 + (ImgCol2 - ImgCol1) / 2;
            y = ImgRow1 + (ImgRow2 - ImgRow1) / 2;

            double scaleF = (ImgCol2 - ImgCol1) / imageWidth;
            scale = 1 / scaleF * (100 / valF);

            zoomImage(x, y, scale);
        }
        //  Do the actual redrawing of the display
        public void repaint()
        {
            repaint(viewPort.HalconWindow);
        }
        /// <summary>
        /// Draws the display list and, when ROIs are shown, the ROIs of every controller into
        /// window; the main view and the zoom window both use it. A null or uninitialized window is
        /// skipped.
        /// </summary>
        public void repaint(HWindow window)
        {
            int LC = HObjList.Count;
            if (window == null || !window.IsInitialized())
                return;

            //  Disable display of changes
            HSystem.SetSystem("flush_graphic", "false");

            //  Remove all window contents
            window.ClearWindow();

            //  first, all iconic variables are displayed
            HObjectEntry holist;
            // List order is drawing order, so entry 0, the image, is drawn first and later entries
            // on top of it; hidden entries are skipped.
            for (int cnt = 0; cnt < LC; cnt++)
            {
                holist = HObjList[cnt];
                // An entry without its own graphics settings is drawn with whatever settings the
                // window has at that point, which may be those applied for the previous entry.
                if (holist.HDispObj != null && holist.IsVisible)
                {
                    //  Fetch all canvas attributes to be restored for ROI output
                    if (holist.gContext != null)
                        mGC.applyContext(window, holist.gContext);

                    //  output of iconic object via ROI instance
                    holist.HDispObj.DispObj(window);
                }
            }

            if (dispROI == ShowROIsMode.MODE_INCLUDE_ROI)
            {
                //  second, ROIs are displayed
                // All ROIs from the current RC should be displayed
                // active ROI may be displayed in other colour and allow handles
                foreach (ROIController roiClr in ROIControllerList)
                {
                    // Every controller draws its ROIs, not only the current one.
                    roiClr.paintData(window);
                }
            }
            // Last but not least, we deactivate update delay.
            HSystem.SetSystem("flush_graphic", "true");

            //  A little hack to update the window
            window.SetColor("black");
            window.DispLine(-100, -100, -101, -101);
        }
        //  Adding a new iconic object for viewing.
        //  The size of the live image is calculated to set
        //  up auto adjusting of the window.
        public void setIconicVar(HObject obj, bool bDisposeObj, object tag = null)
        {
            // A null, uninitialized or non-image object empties the list and is not added. An
            // image whose domain covers every pixel, such as 640 x 480 with area 307200, empties
            // the list first and becomes entry 0; an image with a reduced domain is appended on
            // top of the existing entries. The part is reset only when the size differs from the
            // last image, so same-size images keep the current zoom and pan.
            if (obj == null || !obj.IsInitialized() || (obj as HImage) == null)
            {
                clearList(bDisposeObj);
                return;
            }
            HRegion domain = (obj as HImage).GetDomain();
            if (domain.CountObj() > 0)
            {
                double hv_Row, hv_Column;
                int area = domain.AreaCenter(out hv_Row, out hv_Column);
                string pointer;
                int width, height;
                (obj as HImage).GetImagePointer1(out pointer, out width, out height);
                if(area == width * height)
                {
                    clearList(bDisposeObj);
                    // Update the image parts of the HalconWindow and the roiWindow
                    if (height != imageHeight || width != imageWidth)
                    {
                        imageHeight = height;
                        imageWidth = width;
                        // this sets a suitable default zoom factor for interactive zooming
                        zoomWndFactor = (double)imageWidth / (double)viewPort.Width;
                        setImagePart(0, 0, height, width);
                    }
                }
            }
            // Each entry stores the context list returned by copyContextList when it is added, and
            // repaint applies it before drawing the entry.
            HObjectEntry entry = new HObjectEntry(new HDispObjObj(obj), mGC.copyContextList(), tag);
            HObjList.Add(entry);
        }
        /// <summary>
        /// Variant of setIconicVar that fits the part to the window's aspect ratio through
        /// SetRatePart when the image size changes. A null object returns without change, and a
        /// non-image object is appended without clearing the list.
        /// </summary>
        public void setIconicRateVar(HObject obj, bool bDisposeObj, object tag = null)
        {
            if (obj == null)
                return;
            if (obj is HImage)
            {
                HImage image = obj as HImage;
                HRegion domain = (obj as HImage).GetDomain();
                double hv_Row, hv_Column;
                int result = domain.AreaCenter(out hv_Row, out hv_Column);
                string pointer;
                int width, height;
                image.GetImagePointer1(out pointer, out width, out height);
                if (result == height * width)
                {
                    // Update the image parts of the HalconWindow and the roiWindow
                    clearList(bDisposeObj);
                    if (height != imageHeight || width != imageWidth)
                    {
                        imageHeight = height;
                        imageWidth = width;
                        zoomWndFactor = (double)imageWidth / (double)viewPort.Width;
                        SetRatePart(obj);
                    }
                }
            }
            HObjectEntry entry = new HObjectEntry(new HDispObjObj(obj), mGC.copyContextList(), tag);
            HObjList.Add(entry);
        }
        /// <summary>
        /// Adds obj as a new entry and returns its index; if an entry already holds an equal
        /// object, that index is returned and the entry is left unchanged, settings included. A
        /// null gcItems means the current graphics context is used.
        /// </summary>
        public int AddIconicVar(HObject obj, Hashtable gcItems = null, object tag = null)
        {
            if (obj == null)
                return -1;
            for (int i = 0; i < HObjList.Count; i++)
            {
                HObjectEntry inner = HObjList[i];
                if (inner.HDispObj is HDispObjObj)
                {
                    if (Object.Equals((inner.HDispObj as HDispObjObj).HObject, obj))
                    {
                        return i;
                    }
                }
            }
            HObjectEntry entry = new HObjectEntry(new HDispObjObj(obj),
                gcItems != null ? gcItems : mGC.copyContextList(), tag);
            HObjList.Add(entry);
            return HObjList.Count - 1;
        }
        /// <summary>
        /// Removes the first entry holding an object equal to obj, disposing it only when
        /// bDisposeObj is set; nothing happens when none matches.
        /// </summary>
        public void RemoveIconicVar(HObject obj, bool bDisposeObj)
        {
            for (int i = 0; i < HObjList.Count; i++)
            {
                HObjectEntry inner = HObjList[i];
                if (inner.HDispObj is HDispObjObj)
                {
                    if (Object.Equals((inner.HDispObj as HDispObjObj).HObject, obj))
                    {
                        if (bDisposeObj && HObjList[i].HDispObj != null)
                            HObjList[i].HDispObj.Dispose();
                        HObjList.RemoveAt(i);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Same as the HObject overload, but matches entries by reference to the display object
        /// itself.
        /// </summary>
        public int AddIconicVar(HDispObj obj, Hashtable gcItems = null, object tag = null)
        {
            if (obj == null)
                return -1;
            for (int i = 0; i < HObjList.Count; i++)
            {
                if (HObjList[i].HDispObj == obj)
                {
                    return i;
                }
            }
            HObjectEntry entry = new HObjectEntry(obj,
                gcItems != null ? gcItems : mGC.copyContextList(), tag);
            HObjList.Add(entry);
            return HObjList.Count - 1;
        }
        /// <summary>
        /// Removes the first entry whose display object equals obj, disposing it only when
        /// bDisposeObj is set.
        /// </summary>
        public void RemoveIconicVar(HDispObj obj, bool bDisposeObj)
        {
            for (int i = 0; i < HObjList.Count; i++)
            {
                HObjectEntry inner = HObjList[i];
                if (inner.HDispObj != null)
                {
                    if (Object.Equals(inner.HDispObj, obj))
                    {
                        if (bDisposeObj && inner.HDispObj != null)
                            inner.HDispObj.Dispose();
                        HObjList.RemoveAt(i);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Adds the entry itself, with its own settings, unless that same entry is already listed;
        /// returns its index.
        /// </summary>
        public int AddIconicVar(HObjectEntry objEntry)
        {
            if (objEntry == null)
                return -1;
            for (int i = 0; i < HObjList.Count; i++)
            {
                if (HObjList[i] == objEntry)
                {
                    return i;
                }
            }
            HObjList.Add(objEntry);
            return HObjList.Count - 1;
        }
        /// <summary>
        /// With bDisposeObj set, the entry's display object is disposed even when the entry is not
        /// in the list.
        /// </summary>
        public void RemoveIconicVar(HObjectEntry objEntry, bool bDisposeObj)
        {
            if (bDisposeObj)
            {
                if (objEntry.HDispObj != null)
                    objEntry.HDispObj.Dispose();
            }
            HObjList.Remove(objEntry);
        }
        /// <summary>
        /// Removes every entry whose Tag equals tag, or every untagged entry when tag is null. The
        /// loop runs backwards so RemoveAt does not shift entries still to be checked, and it stops
        /// before index 0, so the image entry is never removed.
        /// </summary>
        public void RemoveIconicVar(object tag, bool bDisposeObj)
        {
            for (int i = HObjList.Count - 1; i > 0; i--)
            {
                if (HObjList[i].Tag == null)
                {
                    if (tag == null)
                    {
                        if (bDisposeObj && HObjList[i].HDispObj != null)
                            HObjList[i].HDispObj.Dispose();
                        HObjList.RemoveAt(i);
                    }
                    continue;
                }
                if (HObjList[i].Tag.Equals(tag))
                {
                    if (bDisposeObj && HObjList[i].HDispObj != null)
                        HObjList[i].HDispObj.Dispose();
                    HObjList.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Removes every entry but index 0. With bDisposeObj, each removed entry is disposed unless
        /// its tag reads exactly "IMAGE"; such entries are removed without being disposed.
        /// </summary>
        public void ClearNotImage(bool bDisposeObj = true)
        {
            if (HObjList.Count > 1)
            {
                if (bDisposeObj)
                {
                    for (int i = 1; i < HObjList.Count; i++)
                    {
                        HObjectEntry e = HObjList[i];
                        if (e.HDispObj != null)
                        {
                            //根据e是否为图像判断
                            if (e.Tag == null || e.Tag.ToString() != "IMAGE")
                            {
                                e.HDispObj.Dispose();
                            }
                        }
                    }
                }
                HObjList.RemoveRange(1, HObjList.Count - 1);
            }
        }
        /// <summary>
        /// Same as ClearNotImage except that disposal is skipped for any tag whose text contains
        /// "IMAGE", so an entry tagged "IMAGE_2" is disposed by ClearNotImage but not here.
        /// </summary>
        public void ClearIconicVar(bool bDisposeObj)
        {
            if (HObjList.Count > 1)
            {
                if (bDisposeObj)
                {
                    for (int i = 1; i < HObjList.Count; i++)
                    {
                        HObjectEntry e = HObjList[i];
                        if (e.HDispObj != null)
                        {
                            if (e.Tag != null)
                            {
                                if (!e.Tag.ToString().Contains("IMAGE"))
                                    e.HDispObj.Dispose();
                            }
                            else
                            {
                                e.HDispObj.Dispose();
                            }
                        }
                    }
                }
                HObjList.RemoveRange(1, HObjList.Count - 1);
            }
        }
        /// <summary>
        /// Sets visibility on every entry holding this very object, compared by reference; the
        /// change shows at the next repaint.
        /// </summary>
        public void ChangeIsVisible(HObject obj, bool bVisible)
        {
            foreach (HObjectEntry e in HObjList)
            {
                if (e.HDispObj as HDispObjObj != null)
                {
                    if ((e.HDispObj as HDispObjObj).HObject == obj)
                    {
                        e.IsVisible = bVisible;
                    }
                }
            }
        }
        /// <summary>
        /// Only entries whose display object is an HDispObjObj are compared, so other kinds of
        /// display object never change visibility here.
        /// </summary>
        public void ChangeIsVisible(HDispObj obj, bool bVisible)
        {
            foreach (HObjectEntry e in HObjList)
            {
                if (e.HDispObj as HDispObjObj != null)
                {
                    if (e.HDispObj == obj)
                    {
                        e.IsVisible = bVisible;
                    }
                }
            }
        }
        /// <summary>
        /// Sets visibility on the given entry if it is listed.
        /// </summary>
        public void ChangeIsVisible(HObjectEntry obj, bool bVisible)
        {
            foreach (HObjectEntry e in HObjList)
            {
                if (e == obj)
                {
                    e.IsVisible = bVisible;
                }
            }
        }
        /// <summary>
        /// Matches with Object.Equals, so a null tag changes every untagged entry, entry 0 included
        /// when it is untagged.
        /// </summary>
        public void ChangeIsVisible(object tag, bool bVisible)
        {
            foreach (HObjectEntry e in HObjList)
            {
                if (Object.Equals(e.Tag, tag))
                {
                    e.IsVisible = bVisible;
                }
            }
        }
        /// <summary>
        /// Sets a part at the origin with the window's aspect ratio: in a window narrower than tall
        /// the image width fills the part width, otherwise the image height fills the part height.
        /// Example: window 600 x 400, image 1000 x 800: part height 800 and width 800 x 600 / 400 =
        /// 1200, so rows run to 799 and columns to 1199.
        /// </summary>
        public void SetRatePart(HObject obj)
        {
            try
            {
                int partW, partH;
                if (obj as HImage != null)
                {
                    HImage image = obj as HImage;
                    int imgw, imgh;
                    image.GetImageSize(out imgw, out imgh);
                    int wndRow, wndCol, wndw, wndh;
                    viewPort.HalconWindow.GetWindowExtents(out wndRow, out wndCol, out wndw, out wndh);
                    if (wndw < wndh)
                    {   //垂直
                        partW = imgw;
                        // In this branch zoomWndFactor uses the imageWidth field, which
                        // setIconicRateVar sets to the new width before calling.
                        zoomWndFactor = (double)imageWidth / (double)viewPort.Width;
                        partH = imgw * wndh / wndw;
                    }
                    else
                    {   //水平
                        partH = imgh;
                        partW = imgh * wndw / wndh;
                        zoomWndFactor = (double)imgh / (double)viewPort.Height;
                    }
                    // setImagePart stores its last two arguments as imageHeight and imageWidth, so
                    // the image's own size is put back afterwards.
                    setImagePart(0, 0, partH - 1, partW - 1);
                    imageHeight = imgh;
                    imageWidth = imgw;
                }
            }
            catch (HalconException err)
            {
                // HALCON errors are shown to the user in a message box instead of being passed on.
                System.Windows.Forms.MessageBox.Show(err.Message);
            }
        }
        /// <summary>
        /// Removes every entry, the image included, disposing their display objects when
        /// bDisposeObj is set.
        /// </summary>
        public void clearList(bool bDisposeObj)
        {
            if (bDisposeObj)
            {
                foreach (HObjectEntry e in HObjList)
                {
                    if (e.HDispObj != null)
                        e.HDispObj.Dispose();
                }
            }
            HObjList.Clear();
        }
        public int getListCount()
        {
            return HObjList.Count;
        }
        /// <summary>
        /// Changes one attribute of the graphics context that new entries take by default; unknown
        /// mode names are ignored.
        /// </summary>
        public void changeGraphicSettings(string mode, string val)
        {
            switch (mode)
            {
                case "Color":
                    mGC.setColorAttribute(val);
                    break;
                case "DrawMode":
                    mGC.setDrawModeAttribute(val);
                    break;
                case "Lut":
                    mGC.setLutAttribute(val);
                    break;
                case "Paint":
                    mGC.setPaintAttribute(val);
                    break;
                case "Shape":
                    mGC.setShapeAttribute(val);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Integer-valued attributes "Colored" and "LineWidth"; other names are ignored.
        /// </summary>
        public void changeGraphicSettings(string mode, int val)
        {
            switch (mode)
            {

                case "Colored":
                    mGC.setColoredAttribute(val);
                    break;
                case "LineWidth":
                    mGC.setLineWidthAttribute(val);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// "LineStyle" takes a tuple; other names are ignored.
        /// </summary>
        public void changeGraphicSettings(string mode, HTuple val)
        {
            switch (mode)
            {
                case "LineStyle":
                    mGC.setLineStyleAttribute(val);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Clears the graphics context that new entries take by default.
        /// </summary>
        public void clearGraphicContext()
        {
            mGC.clear();
        }
        /// <summary>
        /// Returns the copyContextList result, which can be passed as gcItems to AddIconicVar.
        /// </summary>
        public Hashtable getGraphicContext()
        {
            return mGC.copyContextList();
        }
    }
}
