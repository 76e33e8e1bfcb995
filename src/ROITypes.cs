//
// This file implements delegate and enum definitions.
//
using System;
using HalconDotNet;

namespace HalROIs
{
    //--------------------------------------------------------------
    // ROIControl Events and Delegates
    //--------------------------------------------------------------
    //--------------------------------------------------------------
    // Controler for ROIs-list
    //--------------------------------------------------------------
    //-Drawing by moving mouse-
    public delegate void DelegateROIsChanged(ROIController roiCtrl,
                                            ROIsEventType evt);
    /// <summary>
    /// These values are what DelegateROIsChanged handlers receive to tell which change happened.
    /// </summary>
    public enum ROIsEventType
    {
        EVENT_CREATED_ROI,
        EVENT_ADD_ROI,
        EVENT_DELETED_ACTROI,
        EVENT_DELETED_ALL_ROIS,
        EVENT_RESET_ROILIST,
        EVENT_RESET_ROIDOC,
        EVENT_ACTIVATED_ROI,
        EVENT_UPDATE_ROI,
        EVENT_MOVING_ROI,
        EVENT_ROI_CONTROLLER_CHANGED,
        EVENT_CHANGED_ROI_SIGN,
        /// <summary>
        /// This is the only entry reporting an error rather than a change to the list.
        /// </summary>
        ERR_DEFINING_GC,
    }
    //--------------------------------------------------------------
    // Type of info showing
    //--------------------------------------------------------------
    //-extraction mode in ROIs-roiList-
    public enum ROIOpMode
    {
        /// <summary>
        /// An XML complement of no maps to this value; it is also what every shape constructor
        /// sets.
        /// </summary>
        MODE_ROI_POS = 0,    // ROI + ROI
        /// <summary>
        /// An XML complement of yes maps to this value.
        /// </summary>
        MODE_ROI_NEG = 1,     // ROIs - ROI
        MODE_ROI_POS_COM = 2, // complement of (ROIs + ROI)
        MODE_ROI_NEG_COM = 3, // complement of (ROIs - ROI)
    }
    //--------------------------------------------------------------
    // Line style of a ROI outline
    //--------------------------------------------------------------
    public enum linestyle
    {
        DotLine,
        DashLine,
        DotDashLine,
        SolidLine,
    }
    //--------------------------------------------------------------
    // Shape of a ROI
    //--------------------------------------------------------------
    public enum ROIShapeType
    {
        /// <summary>
        /// As the zero value, Null is what Shape reads until a constructor sets it.
        /// </summary>
        Null = 0,
        Circle = 1,
        Rectangle1 = 2,
        Rectangle2 = 3,
        Ellipse = 4,
    }
    //--------------------------------------------------------------
    // Region for view state
    //--------------------------------------------------------------
    //-Control of state-
    public enum ROIsViewState
    {
        /// <summary>
        /// As the zero value, this is both the default and the value ROICtrlCharacteristic starts
        /// with.
        /// </summary>
        MODE_VIEW_NONE = 0,    // No click state, No drawing
        MODE_VIEW_ZOOM = 1,     // Zoom image
        MODE_VIEW_MOVE = 2,     // Move image
        MODE_VIEW_ZOOMWINDOW = 3,     // Window ZOOM
    }
    //-mode displaying "ROIs" in this region-
    public enum ShowROIsMode
    {
        /// <summary>
        /// As the zero value, this is the default mode.
        /// </summary>
        MODE_INCLUDE_ROI = 0,
        MODE_EXCLUDE_ROI = 1
    }


    //============================================================
    // GCContext update delegate
    //============================================================
    public delegate void GCDelegate(string val);
}
