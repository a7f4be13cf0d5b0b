using System.Collections.Generic;

namespace UPlatform
{
	/// <summary>
	/// The game's side of a store: the SKUs it sells and where purchase outcomes are reported.
	/// </summary>
	public interface ITalbefenStorefront
	{
		List<string> GetConsumableSkus();
		List<string> GetNonConsumableSkus();
		List<string> GetSubscriptionSkus();
		void OnPurchaseCompleted(string sku);
		void OnPurchaseFailed(string sku, IAPErrors error);
	}
}
