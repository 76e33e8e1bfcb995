/*
 * Container for a list of ROIs together with a mode value and two names; ROIController reads,
 * edits and replaces its ROIs list.
 */
using System.Collections.Generic;

namespace HalROIs
{
    //ROI文档，保存ROI集合及其名称
    public class ROIDoc
    {
        private roiMode _roiMode = HalROIs.roiMode.region;

        public List<ROI> ROIs = new List<ROI>();

        public ROIDoc()
        {
        }

        public roiMode roiMode
        {
            get { return _roiMode; }
            set { _roiMode = value; }
        }

        public string ROIName { get; set; }

        public string DocName { get; set; }
    }
}
