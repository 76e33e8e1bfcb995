using System.Collections.Generic;
using System.Windows.Forms;
using HalconDotNet;

namespace HalROIs
{
    //--------------------------------------------------------------
    // ROI Controller
    //    This class holds various attribute datas
    //     concerning to ROIControl class.
    //--------------------------------------------------------------
    public partial class ROIController
    {
        //=========================================================
        // Transparent overlay Actual's region displaying
        //=========================================================
        void DisplayActROI()
        {
            // Painting needs a bound window, so with none open nothing happens.
            if (m_hv_window == null)
                return;
            // activeROIidx of -1 means no ROI is active, so there is nothing to highlight.
            if (activeROIidx < 0)
                return;

            // These draw settings stay on the window after this call and apply to whatever is
            // painted next on it.
            HOperatorSet.SetDraw(m_hv_window, "margin");
            HOperatorSet.SetColor(m_hv_window, m_SelectColor);
            HOperatorSet.SetLineWidth(m_hv_window, 4);

            ROIDoc.ROIs[activeROIidx].Paint(m_hv_window);
        }
        //------------------------------------
        // Paint all roi regions
        //------------------------------------
        void PaintVisibleRois()
        {
            // Graphics output is held back while the window is cleared and repainted, so the
            // shapes appear in one update.
            HOperatorSet.SetSystem("flush_graphic", "false");
            HOperatorSet.ClearWindow(m_hv_window);
            foreach (ROI roi in ROIDoc.ROIs)
            {
                roi.Paint(m_hv_window);
            }
            // This has to run after the loop, or later drawing on any window stays held back.
            HOperatorSet.SetSystem("flush_graphic", "true");
        }
        //=========================================================
        // ROIs operation and setting value
        //=========================================================
        //------------------------------------------------------
        // Get concatenate of all ROIs regions
        //------------------------------------------------------
        public HObject GetROISRegion(HSystem hsys)
        {
            //--------------------------------------------------
            // generate region from each ROIs
            //--------------------------------------------------
            HObject hotmp, ho_Rgn, ho_Shape;

            // With an empty ROI list this empty object is what gets returned.
            HOperatorSet.GenEmptyObj(out ho_Rgn);
            foreach (ROI r in ROIDoc.ROIs)
            {
                r.Union(out ho_Shape, out hotmp, hsys);
                HOperatorSet.Union2(out ho_Rgn, ho_Rgn, ho_Shape);
            }

            return ho_Rgn;
        }
        //------------------------------------------------------
        // Get list of ROIs defined when typing region 
        // from display window.
        // It should be used only to typing mouse process.
        //------------------------------------------------------
        public List<ROI> GetDrawedROIs(HSystem hsys)
        {
            // The controller's own list is returned, not a copy, so changes the caller makes to it
            // change the controller.
            return ROIDoc.ROIs;
        }
        //------------------------------------------------------
        public ROI GetActiveROI()
        {
            // Precondition: an ROI is active. With activeROIidx at -1 the List indexer throws
            // ArgumentOutOfRangeException.
            return ROIDoc.ROIs[activeROIidx];
        }
        //------------------------------------------------------
        public void DisplayROIs(HTuple win)
        {
            // Unlike PaintVisibleRois, this holds back output only for the given window and does
            // not clear it, so the shapes draw over what is already shown.
            HOperatorSet.SetWindowParam(win, "flush", "false");
            foreach (ROI roi in ROIDoc.ROIs)
            {
                roi.Paint(win);
            }
            HOperatorSet.SetWindowParam(win, "flush", "true");
        }
        //=========================================================
        // ROIs list manupilation
        //=========================================================
        //------------------------------------------------------
        // Add ROI instance to list
        //   [note ] NOT display anything.
        //------------------------------------------------------
        public void AddROI(ROI roi)
        {
            ROIDoc.ROIs.Add(roi);
            // The ROI just added becomes the active one; its index is always the last in the list.
            activeROIidx = ROIDoc.ROIs.Count - 1;
        }
        //------------------------------------------------------
        // Delete active ROI in list
        //   [note ] doesn't display anything.
        //------------------------------------------------------
        public void DeleteActiveROIList()
        {
            // With no active ROI this does nothing.
            if (activeROIidx >= 0)
            {
                ROIDoc.ROIs.RemoveAt(activeROIidx);
                // Removing shifts the indices of later ROIs, so no ROI stays active.
                activeROIidx = -1;
            }
        }
        //------------------------------------------------------
        // Delete all ROIs in list
        //  [note ] doesn't display anything.
        //------------------------------------------------------
        public void DeleteAllROIList()
        {
            ROIDoc.ROIs.Clear();
            activeROIidx = -1;
        }
        //--------------------------------------------------------
        // Set ROI list to changing list region
        //--------------------------------------------------------
        public void SetList(List<ROI> ROIs, DelegateROIsChanged cb)
        {
            // The caller's list is copied by reference into the existing list, so adding or
            // removing items here later does not change the caller's list. No ROI stays active,
            // and cb, when given, is told of the new list.
            ROIDoc.ROIs.Clear();
            foreach (ROI r in ROIs)
            {
                ROIDoc.ROIs.Add(r);
            }
            activeROIidx = -1;
            if (cb != null)
                cb(this, ROIsEventType.EVENT_RESET_ROILIST);
        }

    }
}
