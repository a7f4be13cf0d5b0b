using System;

namespace CatCafe.Instances
{
    /// <summary>
    /// Adds nothing to ItemInstance and serves as a distinct type for shop items.
    /// </summary>
    [Serializable]
    public class ShopItemInstance : ItemInstance
    {
    }
}
