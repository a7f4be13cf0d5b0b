using System;
using UnityEngine;
using CatCafe.Data;

namespace CatCafe.Instances
{
    /// <summary>
    /// Saved state of one reward delivery: its pack, its slot, its open or store flags, and its
    /// open timer.
    /// </summary>
    [Serializable]
    public class DeliveryInstance : ItemInstance
    {
        public string DeliveryID;

        // grab this INSTEAD of getting the item from the shop DB by ID, since shop items can have multiple delivery packs
        public string PackID;

        public bool TimerIsCountingDown;
        public bool IsOpenable;

        // what slot is this instance in, for affecting time on free delivery & for UI placement
        public int SlotIndex;

        // am i an event basket?
        public bool IsEventBasket;

        // what NAMED slot (event, free, shop, etc) is this in?
        public int DeliverySlot;

        // am currently opening?
        public bool IsOpening;

        // was this (originally) created as a free delivery?
        public bool IsFreeDelivery;

        public bool IsReadyToOpen;

        public bool IsStored;

        // is this a repurchase as most expensive? only used to remain most expensive when going from
        // unstored -> stored since we don't store this bool in the shop
        public bool IsInstantBasket;

        /// <summary>
        /// Not saved. After load it is null until it is assigned again.
        /// </summary>
        [NonSerialized]
        public DeliveryItemData DeliveryItemData;

        /// <summary>
        /// Round-trips through the proxy with ToBinary. A start time that was never set saves and
        /// loads as DateTime.MinValue.
        /// </summary>
        [NonSerialized] public DateTime DeliveryOpenStartTime;
        public long DeliveryOpenStartTimeProxy;

        public DeliveryInstance()
        {

        }

        /// <summary>
        /// DeliveryID and PackID both start as the data's ID. With null data both stay null.
        /// </summary>
        public DeliveryInstance(DeliveryItemData deliveryItemData, int slotIndex = 0)
        {
            DeliveryItemData = deliveryItemData;
            SlotIndex = slotIndex;

            if (deliveryItemData != null)
            {
                DeliveryID = deliveryItemData.ID;
                PackID = deliveryItemData.ID;
            }

            // The timer always starts stopped. Counting down is switched on elsewhere through this
            // flag.
            TimerIsCountingDown = false;
        }

        public override void OnBeforeSerialize()
        {
            base.OnBeforeSerialize();
            DeliveryOpenStartTimeProxy = DeliveryOpenStartTime.ToBinary();
        }

        public override void OnAfterDeserialize()
        {
            base.OnAfterDeserialize();
            DeliveryOpenStartTime = DateTime.FromBinary(DeliveryOpenStartTimeProxy);
        }
    }
}
