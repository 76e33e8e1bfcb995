using System.Collections.Generic;
using System.Windows.Forms;
using HalconDotNet;

namespace HalROIs
{
    //======================================================
    // Drawing list of image evaluation region interpret
    //   for use in Halcon.Net
    //======================================================
    public partial class ROIController
    {
        //========================================================
        // ROI doc protocol
        //========================================================
        //--------------------------------------------------------------
        // Re-create ROI-list and display it
        //   in partly compatible HalROIs style 0.2-past.
        //--------------------------------------------------------------
        public void CreateROIs_L(HTuple win, int mode, List<ROI> ROIs)
        {
            // Any window opened earlier is closed first, so the list is always shown on a freshly
            // opened one.
            CloseWindow();

            setOpenCloseWindowState(true);
            OpenWindow(win);
            // If no window could be bound, the method returns before the list is replaced.
            if (m_hv_window == null)
            {
                return;
            }
            // Set ROIs parameters
            DisplayMode = (ROIOpMode)mode;
            // No change callback is passed, so replacing the list here does not notify handlers.
            SetList(ROIs, null);

            // The active selection is cleared before repainting so that no shape is drawn
            // highlighted.
            DisplayActROINone();
            // DisplayROIs does not clear the window itself, so earlier drawings would otherwise
            // remain under the shapes.
            HOperatorSet.ClearWindow(m_hv_window);
            DisplayROIs(m_hv_window);

        }

        //--------------------------------------------------------------
        // Window bound by OpenWindow; null when none is open.
        //--------------------------------------------------------------
        private HTuple m_hv_window = null;
        private bool m_bOpenCloseWindow = false;

        // The active ROI is highlighted in the active colour.
        private string m_SelectColor { get { return activeColor; } }

        public ROIOpMode DisplayMode { get; set; }

        public void setOpenCloseWindowState(bool bOpen)
        {
            m_bOpenCloseWindow = bOpen;
        }

        // Binds win only while opening is allowed and win holds a window.
        public void OpenWindow(HTuple win)
        {
            if (m_bOpenCloseWindow && win != null && win.Length > 0)
                m_hv_window = win;
        }

        public void CloseWindow()
        {
            m_hv_window = null;
        }

        public void DisplayActROINone()
        {
            activeROIidx = -1;
        }
    }
}
