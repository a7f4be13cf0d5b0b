/*
 * Saved progress for the current in-game event: its ID, the event currency held, the completion
 * count, indices of claimed rewards and an ownership flag.
 */
using System;
using System.Collections.Generic;

namespace CatCafe.Instances
{
    [Serializable]
    public class IGEventTrackerInstance
    {
        public string CurrentEventID;
        public int CurrentEventCurrencyQuantity;
        public int NumCompletions;
        public List<int> RewardsClaimedIndices;
        public bool PlayerAlreadyOwnedUniqueMaxTierReward;

        /// <summary>
        /// Starts with an empty claimed-reward list, so indices can be added without a null check.
        /// </summary>
        public IGEventTrackerInstance()
        {
            RewardsClaimedIndices = new List<int>();
        }
    }
}
