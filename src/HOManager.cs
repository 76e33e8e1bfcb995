namespace HalROIs.HObjectsManager
{
    //===========================================================
    // Base of the objects managers (see ROIsManager)
    //===========================================================
    public class HOManager<TList, TState, TCtrl>
    {
        public HOManager()
        {
        }
    }
}
