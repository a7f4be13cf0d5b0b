using System;

namespace CatCafe.Data
{
    /// <summary>
    /// An item spent on cat upgrades; Path is its sprite under Resources, the prices are in SC.
    /// </summary>
    [Serializable]
    public class CatUpgradeItemData : ItemData
    {
        public string Path;
        public long BasePrice;
        public long SalePrice;
    }
}
