/*
 * Pairs an item type and ID, a currency and a quantity in one serializable record.
 */
using CatCafe.Enums;
using System;
using UnityEngine;

namespace CatCafe.Instances
{
    [Serializable]
    public class ItemInfoInstance
    {
        public ItemType ItemType;
        public string ItemID;

        public Currency Currency;

        public int Quantity;

        public ItemInfoInstance(ItemType itemType, string itemId, Currency currency, int quantity)
        {
            ItemType = itemType;
            ItemID = itemId;
            Currency = currency;
            Quantity = quantity;
        }

        /// <summary>
        /// Currency is left at its enum default.
        /// </summary>
        public ItemInfoInstance(ItemType itemType, string itemId, int quantity)
        {
            ItemType = itemType;
            ItemID = itemId;
            Quantity = quantity;
        }

        /// <summary>
        /// Currency-only entries use ItemType.GenericCurrency and leave ItemID null.
        /// </summary>
        public ItemInfoInstance(Currency currency, int quantity)
        {
            ItemType = ItemType.GenericCurrency;
            Currency = currency;
            Quantity = quantity;
        }

        public ItemInfoInstance()
        {
        }
    }
}
