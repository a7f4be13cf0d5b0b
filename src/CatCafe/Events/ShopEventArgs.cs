using System;
using CatCafe.Instances;

namespace CatCafe.Events
{
	/// <summary>
	/// A shop purchase: the pack's ID, the shop item bought and the receipt of its payment.
	/// </summary>
	public class ShopEventArgs : EventArgs
	{
		public ShopEventArgs(string shopPackID, ShopItemInstance shopItem, TransactionReceiptInstance receipt)
		{
		}
	}
}
