using System;
using System.Collections.Generic;

namespace CatCafe.Data
{
    /// <summary>
    /// A player level: ID is the level number, XP the total XP it needs, and its three rewards.
    /// </summary>
    [Serializable]
    public class LevelData : ItemData
    {
        public long XP;
        public List<LevelRewardData> Rewards;
    }
}
