/*
 * Empty type with only a parameterless constructor and no state.
 */
namespace HalROIs
{
    public class ROISerializer
    {
        public ROISerializer()
        {
        }
    }
}
