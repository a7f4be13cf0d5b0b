/*
 * Passes the EmptyData result of a failed add-account request to handlers; it is read-only after
 * construction.
 */
using System;
using UPlatform;

namespace CatCafe.Events
{
	public class AddAccountErrorEventArgs : EventArgs
	{
		public AddAccountErrorEventArgs(EmptyData addAccountData)
		{
			AddAccountData = addAccountData;
		}
		
		public EmptyData AddAccountData { get; private set; }
	}
}
