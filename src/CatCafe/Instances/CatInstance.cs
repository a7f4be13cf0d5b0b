/*
 * A serializable cat item that tracks its level, heart counters and a match time. MatchTime is not
 * serialized directly; the serialization hooks copy it to and from the long MatchTimeProxy.
 */
using System;
using CatCafe.Data;
using Newtonsoft.Json;
using UnityEngine;

namespace CatCafe.Instances
{
    [Serializable]
    public class CatInstance : ItemInstance
    {
        public int Level = 1;
        public long _totalHeartsEarned;
        public long _heartsForLevel;
        public bool IsExcessCat;
        public bool IsPinned;
        [NonSerialized] public DateTime MatchTime;
        public long MatchTimeProxy;

        public CatInstance()
        {

        }

        public CatInstance(CatItemData catItemData) : base(catItemData)
        {

        }

        public long TotalHeartsEarned
        {
            get => _totalHeartsEarned;
            private set { _totalHeartsEarned = value; }
        }

        public long HeartsForLevel
        {
            get => this._heartsForLevel;
            private set => this._heartsForLevel = value;
        }

        /// <summary>
        /// The base hook runs first. ToBinary keeps the DateTimeKind, so FromBinary later restores
        /// the same kind.
        /// </summary>
        public override void OnBeforeSerialize()
        {
            base.OnBeforeSerialize();
            MatchTimeProxy = MatchTime.ToBinary();
        }

        public override void OnAfterDeserialize()
        {
            base.OnAfterDeserialize();
            MatchTime = DateTime.FromBinary(MatchTimeProxy);
        }

        /// <summary>
        /// Adds to both counters at once, so totals of 100 and 30 with an increment of 5 become 105
        /// and 35.
        /// </summary>
        public void IncrementTotalHeartsEarned(long increment)
        {
            this.TotalHeartsEarned += increment;
            this.HeartsForLevel += increment;
        }

        public void UpdateHeartsForLevel(long newValue)
        {
            this.HeartsForLevel = newValue;
        }

        /// <summary>
        /// Compares only by Level, in ascending order, and fits the Comparison&lt;CatInstance&gt;
        /// shape used for sorting; a null argument throws.
        /// </summary>
        public static int CompareLevel(CatInstance a, CatInstance b)
        {
            if (a.Level > b.Level)
            {
                return 1;
            }

            if (a.Level < b.Level)
            {
                return -1;
            }

            return 0;
        }
    }
}
