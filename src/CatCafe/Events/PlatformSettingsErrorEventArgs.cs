/*
 * Carries the JsonData from a failed platform settings request and the Action that the failure
 * interrupted; both are set once in the constructor.
 */
using System;
using UPlatform;

namespace CatCafe.Events
{
	public class PlatformSettingsErrorEventArgs : EventArgs
	{
		public PlatformSettingsErrorEventArgs(JsonData data, Action interruptedAction)
		{
			Data = data;
			InterruptedAction = interruptedAction;
		}

		public JsonData Data { get; private set; }
		public Action InterruptedAction { get; private set; }
	}
}
