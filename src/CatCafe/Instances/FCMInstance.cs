/*
 * Saves an active flag, a renewal day count and three timestamps. Unity cannot serialize DateTime,
 * so each timestamp has a long proxy. OnBeforeSerialize writes the proxies with ToBinary and
 * OnAfterDeserialize reads them back with FromBinary.
 */
using System;
using UnityEngine;

namespace CatCafe.Instances
{
    [Serializable]
    public class FCMInstance : ISerializationCallbackReceiver
    {
        public bool FCMActive;
        public long DaysRenewedFor;

        [NonSerialized]
        public DateTime LastRenewalDate;
        public long LastRenewalDateProxy;

        [NonSerialized]
        public DateTime LastBonusCurrencyClaimedDate;
        public long LastBonusCurrencyClaimedDateProxy;

        [NonSerialized]
        public DateTime RenewalCountdownStartTime;
        public long RenewalCountdownStartTimeProxy;

        public FCMInstance()
        {

        }

        /// <summary>
        /// A proxy of 0 decodes to DateTime.MinValue, which is also what an unset date saves as, so
        /// a never-set date stays unset across a round trip.
        /// </summary>
        public void OnAfterDeserialize()
        {
            LastRenewalDate = DateTime.FromBinary(LastRenewalDateProxy);
            LastBonusCurrencyClaimedDate = DateTime.FromBinary(LastBonusCurrencyClaimedDateProxy);
            RenewalCountdownStartTime = DateTime.FromBinary(RenewalCountdownStartTimeProxy);
        }

        public void OnBeforeSerialize()
        {
            LastRenewalDateProxy = LastRenewalDate.ToBinary();
            LastBonusCurrencyClaimedDateProxy = LastBonusCurrencyClaimedDate.ToBinary();
            RenewalCountdownStartTimeProxy = RenewalCountdownStartTime.ToBinary();
        }
    }
}
