using System;

namespace CatCafe.Data
{
    /// <summary>
    /// Adds no fields to ItemData and serves as a distinct type.
    /// </summary>
    [Serializable]
    public class DeliveryItemData : ItemData
    {
    }
}
