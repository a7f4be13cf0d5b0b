/*
 * Passes a DeliveryInstance and its DeliveryType to event handlers; both are set only by the
 * constructors.
 */
using System;
using CatCafe.Instances;
using CatCafe.Enums;

namespace CatCafe.Events
{
	public class DeliveryEventArgs:EventArgs
	{
        public DeliveryEventArgs(DeliveryInstance deliveryInstance)
		{
			DeliveryInstance = deliveryInstance;
			// The one-argument constructor defaults the type to Normal.
			DeliveryType = DeliveryType.Normal;
		}

		public DeliveryEventArgs(DeliveryInstance deliveryInstance, DeliveryType deliveryType)
		{
			DeliveryInstance = deliveryInstance;
			DeliveryType = deliveryType;
		}

		public DeliveryInstance DeliveryInstance { get; private set; }
		public DeliveryType DeliveryType { get; private set; }
	}
}
