/*
 * Passes the RecoveredUserData of CatCafePublicData from a failed user recovery to handlers; it is
 * read-only after construction.
 */
using System;
using CatCafe.Data;
using UPlatform;

namespace CatCafe.Events
{
	public class RecoverUserErrorEventArgs : EventArgs
	{
		public RecoverUserErrorEventArgs(RecoveredUserData<CatCafePublicData> recoveredUserData)
		{
			RecoveredUserData = recoveredUserData;
		}

		public RecoveredUserData<CatCafePublicData> RecoveredUserData { get; private set; }
	}
}
