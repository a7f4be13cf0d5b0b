using System;

namespace CatCafe.Data
{
    /// <summary>
    /// An upgrade item ID with an amount, saved in place of a dictionary entry.
    /// </summary>
    [Serializable]
    public class UpgradeItemProxy
    {
        public string id;
        public long amount;

        public UpgradeItemProxy(string id, long amount)
        {
            this.id = id;
            this.amount = amount;
        }
    }
}
