/*
 * Extends ShopEventArgs for a failed in-app purchase, giving the base only the pack ID and adding
 * the IAPErrors value.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UPlatform;

namespace CatCafe.Events
{
	public class IAPFailedEventArgs:ShopEventArgs
	{
		public IAPFailedEventArgs(string shopPackID, IAPErrors IAPError) : base (shopPackID, null, null)
		{
			this.IAPError = IAPError;
		}

		public IAPErrors IAPError { get; protected set; }
	}
}
