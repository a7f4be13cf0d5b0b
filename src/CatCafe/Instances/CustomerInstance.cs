/*
 * Tracks one customer's visit: arrival, pairing with a cat, payment, the level, traits or specific
 * cat wanted, and the timing of the session. DateTime and TimeSpan fields are not serialized
 * directly. OnBeforeSerialize packs each one into a proxy, using a ToBinary long for dates and
 * total seconds for durations, and OnAfterDeserialize unpacks them. The two hooks must therefore
 * list the same fields. A static comparer orders customers by desired level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CatCafe.Instances;
using CatCafe.Data;
using CatCafe.Behaviours;
using CatCafe.Enums;
using CatCafe.Managers;
using CatCafe.AI;

namespace CatCafe.Instances
{
    [Serializable]
    public class CustomerInstance : ItemInstance
    {
        public RandomCustomerInstance RandomCustomerInstance;

        // common
        [NonSerialized] public CatInstance PairedCatInstance;

        public bool HasRandomInstanceGenerated;
        public bool Arrived;
        public bool HasPaired;
        public bool Paid;
        public bool PaidBonus;


        public int DesiredLevel;
        public CatTrait[] DesiredTraits;

        public string DesiredCatID;

        public bool IsPicky;

        // times
        [NonSerialized] public DateTime ArriveTime;
        [NonSerialized] public DateTime SessionStartTime;
        [NonSerialized] public DateTime CurrentInteractionStartTime;

        [NonSerialized] public TimeSpan TotalInteractionTime;
        [NonSerialized] public TimeSpan NextInteractionTarget;
        [NonSerialized] public TimeSpan TotalSessionTargetTime;

        [NonSerialized] public TimeSpan MaxWaitTime;

        /// <summary>
        /// Each proxy mirrors the NonSerialized time field of the same name. Adding a time field
        /// means adding a proxy and a line in both hooks.
        /// </summary>
        public long ArriveTimeProxy;
        public long SessionStartTimeProxy;
        public long CurrentInteractionStartTimeProxy;
        public double TotalInteractionTimeProxy;
        public double NextInteractionTargetProxy;
        public double TotalSessionTargetTimeProxy;
        public double MaxWaitTimeProxy;

        public CustomerInstance()
        {

        }

        /// <summary>
        /// True only when the runtime type is VIPCustomerInstance or a type derived from it.
        /// </summary>
        public bool IsVIPInstance => this as VIPCustomerInstance != null;

        /// <summary>
        /// Both null and empty count as wanting no specific cat.
        /// </summary>
        public bool DesiresSpecificCat => !string.IsNullOrEmpty(DesiredCatID);

        public override void OnBeforeSerialize()
        {
            base.OnBeforeSerialize();

            ArriveTimeProxy = ArriveTime.ToBinary();
            SessionStartTimeProxy = SessionStartTime.ToBinary();
            CurrentInteractionStartTimeProxy = CurrentInteractionStartTime.ToBinary();
            TotalInteractionTimeProxy = TotalInteractionTime.TotalSeconds;
            NextInteractionTargetProxy = NextInteractionTarget.TotalSeconds;
            TotalSessionTargetTimeProxy = TotalSessionTargetTime.TotalSeconds;
            MaxWaitTimeProxy = MaxWaitTime.TotalSeconds;
        }

        public override void OnAfterDeserialize()
        {
            base.OnAfterDeserialize();

            ArriveTime = DateTime.FromBinary(ArriveTimeProxy);
            SessionStartTime = DateTime.FromBinary(SessionStartTimeProxy);
            CurrentInteractionStartTime = DateTime.FromBinary(CurrentInteractionStartTimeProxy);
            TotalInteractionTime = TimeSpan.FromSeconds(TotalInteractionTimeProxy);
            NextInteractionTarget = TimeSpan.FromSeconds(NextInteractionTargetProxy);
            TotalSessionTargetTime = TimeSpan.FromSeconds(TotalSessionTargetTimeProxy);
            MaxWaitTime = TimeSpan.FromSeconds(MaxWaitTimeProxy);
        }

        // this checks the desired level against the instances level to determine if they are higher or lower for sorting
        // we use this to sort our queue of customers
        public static int CompareDesiredLevel(CustomerInstance a, CustomerInstance b)
        {
            // Sorts in ascending order. With levels 3 and 5, a returns -1 against b, so the
            // level-3 customer sorts first. Equal levels return 0, and List.Sort may then place
            // them in either order.
            if (a.DesiredLevel > b.DesiredLevel)
            {
                return 1;
            }
            else if (a.DesiredLevel < b.DesiredLevel)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }
}
