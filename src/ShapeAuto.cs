using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using HalconDotNet;

namespace HalROIs
{
    //======================================================================
    // Shape and Automatic ROI
    //   Automatic ROI is made of one or more shape ROIs
    //======================================================================
    //----------------------------------------------------------------------
    // Type of shaped ROI
    //----------------------------------------------------------------------
    public enum roiOperation { none, union, intersection, difference, xor };
    /// <summary>
    /// yes marks a shape whose area is subtracted; MakeROIObj maps it to MODE_ROI_NEG and any other
    /// value to MODE_ROI_POS.
    /// </summary>
    public enum roiComplement { no, yes };
    //----------------------------------------------------------------------
    // Automatic roi
    //----------------------------------------------------------------------
    public enum roiMode { region }
}
