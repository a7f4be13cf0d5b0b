/*
 * The player's saved wallet and progress: five currency balances plus XP and level, delivery and
 * goal setup flags, notification settings, purchase tiers and counts of upgrade items. Item counts
 * live in a Dictionary, which Unity cannot serialize. OnBeforeSerialize flattens it into
 * UpgradeItemsProxy and OnAfterDeserialize rebuilds it. CurrentDay is carried by a private
 * ToBinary proxy and is reset to today on every load unless the saved value falls on today's date.
 */
using System;
using System.Collections.Generic;
using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Managers;
using UnityEngine;

namespace CatCafe.Instances
{
    [Serializable]
    public class InventoryInstance : ISerializationCallbackReceiver
    {
        // common
        public long SC;

        public long HC;

        public long Tokens;

        public long Hearts;

        public long KittenCurrency;

        public long XP;
        public int Level;

        public int NumDeliveries;
        public int DeliveryVersionNumber;

        /// <summary>
        /// Unity does not serialize DateTime, so this value is saved only through _currentDayProxy.
        /// </summary>
        public DateTime CurrentDay;

        [SerializeField]
        private long _currentDayProxy;

        public bool HCHasBeenBalancedToServer;

        // 1 for purchase, -1 for subtract
        public int LastHCTransaction;

        public bool RatePromptAccepted;
        public int LastRatePromptProgress;

        public int CurrentShopVersion;

        public bool firstTimeDeliverySetup = true;

        public List<string> BurntInDeliveryIDs = new List<string>();
        public List<string> NormalDeliveryIDs = new List<string>();

        public bool firstTimePlaying = true;
        public bool firstTimeGoalSetup = true;

        public List<string> BurntInGoalIDs = new List<string>();

        public List<UpgradeItemProxy> UpgradeItemsProxy = new List<UpgradeItemProxy>();
        // save space - not deep proxies, map unique id to quantity
        public Dictionary<string, long> UpgradeItemsDictionary = new Dictionary<string, long>();

        public List<string> DiscoveredItemIDs = new List<string>();

        public bool AllowFreeBasketNotifications = true;
        public bool AllowBasketNotifications = true;
        public bool AllowCustomerNotifications = true;

        public int IAPTier = 1;

        public int HighestIAPTierPurchased = 1;

        public string LastTieredIAPID = string.Empty;

        public List<ShelfItemType> VisitedShelfItems = new List<ShelfItemType>();

        public InventoryInstance()
        {
            SC = 0;
            HC = 0;
            Tokens = 0;
            Hearts = 0;
            KittenCurrency = 0;
            XP = 0;
            Level = 1;
        }

        /// <summary>
        /// Sets each listed item's count to 0, overwriting any count already stored for that ID. A
        /// repeated ID in the list just sets 0 again.
        /// </summary>
        public void InitializeInventory(List<CatUpgradeItemData> itemDataList)
        {
            foreach (CatUpgradeItemData itemData in itemDataList)
            {
                UpgradeItemsDictionary[itemData.ID] = 0;
            }
        }

        /// <summary>
        /// Adds delta to the matching balance, and a negative delta subtracts; no lower bound is
        /// checked here. A currency without a case changes nothing.
        /// </summary>
        public void ModifyCurrency(Currency currency, long delta)
        {
            switch(currency)
            {
                case Currency.HC:
                    HC += delta;
                    break;
                case Currency.SC:
                    SC += delta;
                    break;
                case Currency.Tokens:
                    Tokens += delta;
                    break;
                case Currency.Hearts:
                    Hearts += delta;
                    break;
                case Currency.KittenCurrency:
                    KittenCurrency += delta;
                    break;
                case Currency.XP:
                    XP += delta;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Mirrors ModifyCurrency; a currency without a case reads as 0.
        /// </summary>
        public long GetCurrency(Currency currency)
        {
            switch(currency)
            {
                case Currency.HC:
                    return HC;
                case Currency.SC:
                    return SC;
                case Currency.Tokens:
                    return Tokens;
                case Currency.Hearts:
                    return Hearts;
                case Currency.KittenCurrency:
                    return KittenCurrency;
                case Currency.XP:
                    return XP;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// An unknown ID returns 0 without adding an entry.
        /// </summary>
        public long GetItemAmount(string id)
        {
            long amount = 0;
            UpgradeItemsDictionary.TryGetValue(id, out amount);
            return amount;
        }

        /// <summary>
        /// A missing entry is created at 0 first, so ModifyItem("X", 3) on an empty inventory
        /// leaves X at 3.
        /// </summary>
        public void ModifyItem(string id, long delta)
        {
            if (!UpgradeItemsDictionary.ContainsKey(id))
            {
                UpgradeItemsDictionary.Add(id, 0);
            }

            UpgradeItemsDictionary[id] += delta;
        }

        public void OnBeforeSerialize()
        {
            // The list is rebuilt from scratch on each save so entries removed from the dictionary
            // do not linger in it.
            UpgradeItemsProxy = new List<UpgradeItemProxy>();
            foreach (KeyValuePair<string, long> kvp in UpgradeItemsDictionary)
            {
                UpgradeItemsProxy.Add(new UpgradeItemProxy(kvp.Key, kvp.Value));
            }
            
            _currentDayProxy = CurrentDay.ToBinary();
        }

        public void OnAfterDeserialize()
        {
            // A fresh dictionary drops any entries made before loading. If the proxy list repeats
            // an ID, the last amount wins.
            UpgradeItemsDictionary = new Dictionary<string, long>();
            foreach (UpgradeItemProxy proxy in UpgradeItemsProxy)
            {
                UpgradeItemsDictionary[proxy.id] = proxy.amount;
            }

            // A zero proxy leaves CurrentDay as it was instead of decoding 0; the check below then
            // applies either way.
            if (_currentDayProxy != 0)
            {
                CurrentDay = DateTime.FromBinary(_currentDayProxy);
            }

            // A saved day is kept only when it is today. Any other day resets CurrentDay to local
            // midnight today.
            if (CurrentDay.Date != DateTime.Today)
            {
                CurrentDay = DateTime.Today;
            }
        }
    }
}
