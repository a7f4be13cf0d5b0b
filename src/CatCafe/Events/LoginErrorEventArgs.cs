/*
 * Carries the LoginData returned by a failed login and the Action that the failure interrupted;
 * both are set once in the constructor.
 */
using System;
using UPlatform;

namespace CatCafe.Events
{
	public class LoginErrorEventArgs : EventArgs
	{
		public LoginErrorEventArgs(LoginData loginData, Action interruptedAction)
		{
			LoginData = loginData;
			InterruptedAction = interruptedAction;
		}
		
		public LoginData LoginData { get; private set; }
		public Action InterruptedAction { get; private set; }
	}
}
