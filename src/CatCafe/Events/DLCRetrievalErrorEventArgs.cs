/*
 * Reports a failed retrieval of a manifest item together with the Action it interrupted; both
 * fields are public and writable.
 */
using System;
using CatCafe.Data;

namespace CatCafe.Events
{
	public class DLCRetrievalErrorEventArgs:EventArgs
	{
		public ManifestItemData Item;
		public Action InterruptedAction;

		public DLCRetrievalErrorEventArgs(ManifestItemData item, Action interruptedAction)
		{
			Item = item;
			InterruptedAction = interruptedAction;
		}
	}
}
