using System;

namespace CatCafe.Instances
{
    /// <summary>
    /// Adds nothing to ItemInstance and serves as a distinct type for timed packs.
    /// </summary>
    [Serializable]
    public class TimedShopPackInstance : ItemInstance
    {
    }
}
