/*
 * Describes a furniture event: the instance, whether it was placed, and an optional payment
 * receipt.
 */
using System;
using CatCafe.Enums;
using CatCafe.Instances;

namespace CatCafe.Events
{
	public class FurnitureEventArgs:EventArgs
	{
		/// <summary>
		/// The receipt defaults to null, so handlers must allow PaymentReceipt to be absent.
		/// </summary>
		public FurnitureEventArgs(FurnitureInstance furnitureInstance, bool placed, 
                                  TransactionReceiptInstance receipt = null)
		{
			FurnitureInstance = furnitureInstance;
			Placed = placed;
			PaymentReceipt = receipt;
		}

		public FurnitureInstance FurnitureInstance { get; private set; }
		public bool Placed { get; private set; }
		public TransactionReceiptInstance PaymentReceipt { get; private set; }
	}
}
