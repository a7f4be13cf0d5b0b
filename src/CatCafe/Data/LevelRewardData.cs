using System;
using CatCafe.Enums;

namespace CatCafe.Data
{
    /// <summary>
    /// An amount of a currency credited when a level is reached.
    /// </summary>
    [Serializable]
    public class LevelRewardData
    {
        public Currency Currency;
        public long Amount;
    }
}
