/*
 * Carries the callback to run once GDPR acceptance is given; it is fixed at construction.
 */
using System;

namespace CatCafe.Events
{
	public class GDPRAcceptanceRequiredEventArgs:EventArgs
	{
		public GDPRAcceptanceRequiredEventArgs(Action onGDPRAcceptance)
		{
			OnGDPRAcceptance = onGDPRAcceptance;
		}
		
		public Action OnGDPRAcceptance { get; private set; }
	}
}
