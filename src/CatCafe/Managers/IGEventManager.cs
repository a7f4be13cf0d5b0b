using CatCafe.Data;

namespace CatCafe.Managers
{
    /// <summary>
    /// The in-game event that is running, if any.
    /// </summary>
    public class IGEventManager
    {
        public IGEventItemData ActiveIGEvent;

        public bool EventIsActive
        {
            get { return ActiveIGEvent != null; }
        }
    }
}
