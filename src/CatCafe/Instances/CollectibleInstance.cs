/*
 * Holds the saved state of one collectible. This covers its payout amount with either a currency
 * or a reward string, the customer parts and cat that produced it, and where it sits on a table.
 * Unity cannot serialize TimeSpan, so the time taken is copied into a seconds double before
 * serialization and rebuilt from it after loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CatCafe.Enums;
using CatCafe.Behaviours;

namespace CatCafe.Instances
{
    [Serializable]
    public class CollectibleInstance : ItemInstance
    {
        public string Reward = string.Empty;
        public Currency Currency;
        public long CurrencyAmount;
        public long BonusAmount;
        public List<CustomerComponentInstance> CustomerComponents;
        public string CatID;
        public string CustomerName;

        [NonSerialized]
        public TimeSpan _timeTaken;
        public double _timeTakenProxy;

        public bool FreshThisSession = true;

        public bool ShouldDisplayBonusRibbon;

        // data for the spawning position of the collectible
        public string TableToSitOnID;
        public string SortingLayer;
        public int SortingOrder;

        public float offsetOnTableX;
        public float offsetOnTableY;

        public bool NoTable;

        public bool IsFake;

        public CollectibleInstance()
        {

        }

        /// <summary>
        /// Every collectible starts with BonusAmount 0 and the placeholder ItemID "-". The two
        /// overloads below chain here first and then set either the reward string or the currency.
        /// </summary>
        public CollectibleInstance(long currencyAmount, List<CustomerComponentInstance> customerComponents, string catID, string customerName, TimeSpan timeTaken, bool displayBonusRibbon = false)
        {
            this.CurrencyAmount = currencyAmount;
            this.CustomerComponents = customerComponents;
            this.CatID = catID;
            this.CustomerName = customerName;
            this.BonusAmount = 0;
            ItemID = "-";
            _timeTaken = timeTaken;
            ShouldDisplayBonusRibbon = displayBonusRibbon;
        }

        public CollectibleInstance(string reward, long currencyAmount, List<CustomerComponentInstance> customerComponents, string catID, string customerName, TimeSpan timeTaken, bool displayBonusRibbon = false) : this(currencyAmount, customerComponents, catID, customerName, timeTaken, displayBonusRibbon)
        {
            Reward = reward;
        }

        public CollectibleInstance(Currency currency, long currencyAmount, List<CustomerComponentInstance> customerComponents, string catID, string customerName, TimeSpan timeTaken, bool displayBonusRibbon = false) : this(currencyAmount, customerComponents, catID, customerName, timeTaken, displayBonusRibbon)
        {
            Currency = currency;
        }

        /// <summary>
        /// The base hook runs first so inherited fields are restored before this one; a stored
        /// proxy of 90.5 becomes a TimeSpan of 90.5 seconds.
        /// </summary>
        public override void OnAfterDeserialize()
        {
            base.OnAfterDeserialize();

            _timeTaken = TimeSpan.FromSeconds(_timeTakenProxy);
        }

        /// <summary>
        /// Copies the TimeSpan into seconds before writing; for example, 1 minute 30 seconds is
        /// stored as 90.
        /// </summary>
        public override void OnBeforeSerialize()
        {
            base.OnBeforeSerialize();

            _timeTakenProxy = _timeTaken.TotalSeconds;
        }
    }
}
