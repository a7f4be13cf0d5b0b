/*
 * Keeps the free deliveries currently held and the time the last one arrived. The arrival DateTime
 * is saved through a ToBinary long proxy.
 */
using System;
using UnityEngine;
using CatCafe.Data;
using CatCafe.Behaviours;

namespace CatCafe.Instances
{
    [Serializable]
    public class FreeDeliveryTrackerInstance : ISerializationCallbackReceiver
    {
        [NonSerialized]
        public DateTime LastDeliveryArrivedTime;
        public long LastDeliveryArrivedTimeProxy;

        public DeliveryProvider CurrentDeliveries = new DeliveryProvider();

        public FreeDeliveryTrackerInstance()
        {
            
        }

        /// <summary>
        /// Restores only the arrival time; CurrentDeliveries is a plain serializable field that the
        /// serializer handles by itself.
        /// </summary>
        public void OnAfterDeserialize()
        {
            LastDeliveryArrivedTime = DateTime.FromBinary(LastDeliveryArrivedTimeProxy);
        }

        public void OnBeforeSerialize()
        {
            LastDeliveryArrivedTimeProxy = LastDeliveryArrivedTime.ToBinary();
        }
    }
}
