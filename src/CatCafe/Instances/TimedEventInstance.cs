using System;
using CatCafe.Enums;

namespace CatCafe.Instances
{
    /// <summary>
    /// A timed event such as the kitten event; IsEventActive is false once it has ended.
    /// </summary>
    [Serializable]
    public class TimedEventInstance : ItemInstance
    {
        public TimedEventType EventType;
        public bool IsEventActive;
    }
}
