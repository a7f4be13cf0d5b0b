/*
 * Reasons a store purchase fails, reported with its SKU through
 * ITalbefenStorefront.OnPurchaseFailed.
 */
namespace UPlatform
{
	public enum IAPErrors
	{
		UnknownError,
		StoreNotInitialised,
		ProductUnavailable,
		PurchasingUnavailable,
		PurchasePending,
		InvalidReceipt,
		PurchaseCancelled,
		PurchaseDeclined,
		DuplicatePurchase
	}
}
