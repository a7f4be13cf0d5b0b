/*
 * Reports a persistence failure with the user data of WorldInstance and CatCafePublicData involved
 * and the Action it interrupted; both are fixed at construction.
 */
using System;
using CatCafe.Data;
using CatCafe.Instances;
using UPlatform;

namespace CatCafe.Events
{
	public class PersistenceErrorEventArgs:EventArgs
	{
		public UserData<WorldInstance, CatCafePublicData> UserData { get; private set; }
		public Action InterruptedAction { get; private set; }

		public PersistenceErrorEventArgs(UserData<WorldInstance, CatCafePublicData> userData, Action interruptedAction)
		{
			UserData = userData;
			InterruptedAction = interruptedAction;
		}
	}
}
