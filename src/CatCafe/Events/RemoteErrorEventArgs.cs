/*
 * Provides generic error arguments for any ReturnedData result: HasErrors, IsSuccessStatusCode,
 * StatusCode and Errors are read live from RemoteData, and InterruptedAction stays null unless the
 * two-argument constructor supplies it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using UPlatform;

namespace CatCafe.Events
{
	public class RemoteErrorEventArgs<T> : EventArgs where T : ReturnedData
	{
		public RemoteErrorEventArgs(T remoteData)
		{
			RemoteData = remoteData;
		}

		public RemoteErrorEventArgs(T remoteData, Action interruptedAction) : this(remoteData)
		{
			InterruptedAction = interruptedAction;
		}

		/// <summary>
		/// Each of these getters dereferences RemoteData, so a null remoteData makes them throw
		/// NullReferenceException.
		/// </summary>
		public bool HasErrors
		{
			get
			{
				return RemoteData.HasErrors();
			}
		}

		public bool IsSuccessStatusCode
		{
			get
			{
				return RemoteData.IsSuccessStatusCode;
			}
		}

		public HttpStatusCode StatusCode
		{
			get
			{
				return RemoteData.StatusCode;
			}
		}

		public IList<int> Errors
		{
			get
			{
				return RemoteData.errors;
			}
		}

		public T RemoteData { get; protected set; }
		
		public Action InterruptedAction { get; protected set; }
	}
}
