using System;
using CatCafe.Enums;

namespace CatCafe.Data
{
    /// <summary>
    /// Serializable so that JsonUtility can read it as a row of Data/Cats.
    /// </summary>
    [Serializable]
    public class CatItemData : ItemData
    {
        public ItemRarity Rarity;
    }
}
