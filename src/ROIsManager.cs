/*
 * Binds the generic HOManager to ROI lists, the ROICtrlCharacteristic state type and
 * ROIController, adding no members of its own. ROICtrlCharacteristic holds an active ROI index and
 * a view state.
 */
using System.Collections.Generic;

using HalconDotNet;

namespace HalROIs
{
    //===========================================================
    // Undo/Redo manager for ROIs (region of interests)
    //    It's objects manager extended generic 
    //===========================================================
    public class ROIsManager : HObjectsManager.HOManager<List<ROI>, ROICtrlCharacteristic, ROIController>
    {
        //------------------------------------------------------
        // Constructor
        //------------------------------------------------------
        public ROIsManager() : base()
        {
        }
        //------------------------------------------------------
        // Destructor
        //------------------------------------------------------
        ~ROIsManager()
        {
        }
    }

    //==========================================================
    // Member of controler state parameters
    //==========================================================
    public class ROICtrlCharacteristic
    {
        public int         actROI { get; set; }
        public ROIsViewState viewState { get; set; }

        public ROICtrlCharacteristic()
        {
            // -1 is the same "no ROI active" value the controller uses for activeROIidx, and the
            // view starts in MODE_VIEW_NONE, with no zoom or move.
            actROI = -1;
            viewState = ROIsViewState.MODE_VIEW_NONE;
        }
    }
}
