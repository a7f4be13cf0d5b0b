/*
 * Carries an error title and description, plus the Action to run once the error has been handled;
 * all three are set only in the constructor.
 */
using System;

namespace CatCafe.Events
{
	public class RemoteErrorWithActionEventArgs:EventArgs
	{
		public RemoteErrorWithActionEventArgs(string errorTitle, string errorDescription, Action onHandledAction)
		{
			ErrorTitle = errorTitle;
			ErrorDescription = errorDescription;
			OnHandledAction = onHandledAction;
		}
		
		public string ErrorTitle { get; private set; }
		public string ErrorDescription { get; private set; }
		public Action OnHandledAction { get; private set; }
	}
}
