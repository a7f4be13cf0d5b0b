using System;
using CatCafe.Enums;

namespace CatCafe.Data
{
    /// <summary>
    /// Says where an event goes: to analytics, to the world's statistics, or both.
    /// </summary>
    [Serializable]
    public class TrackedEventData : ItemData
    {
        public TrackedEvent TrackedEvent;
        public bool Analytics;
        public bool Stats;
    }
}
