/*
 * Serializable state for earned deliveries. It holds a version number and count, a first-run flag
 * that starts true, two pools of pooled delivery entries and a provider holding the earned
 * delivery instances.
 */
using System;
using System.Collections.Generic;

namespace CatCafe.Instances
{
    [Serializable]
    public class EarnedDeliveryTrackerInstance
    {
        public int DeliveryVersionNumber;
        public int NumDeliveries;

        public bool firstTimeDeliverySetup = true;

        public List<PooledEarnedDeliveryInstance> EarnedDeliveryPool = new List<PooledEarnedDeliveryInstance>();
        public List<PooledEarnedDeliveryInstance> BurntInDeliveryPool = new List<PooledEarnedDeliveryInstance>();

        public DeliveryProvider EarnedDeliveries = new DeliveryProvider();
    }
}
