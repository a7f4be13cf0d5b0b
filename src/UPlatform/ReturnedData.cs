using System.Collections.Generic;
using System.Net;

namespace UPlatform
{
	/// <summary>
	/// Base of every platform server reply: the HTTP status of the response and the platform's
	/// error codes (5 means the reply could not be parsed).
	/// </summary>
	public class ReturnedData
	{
		public HttpStatusCode StatusCode { get; set; }
		public bool IsSuccessStatusCode { get; set; }
		public List<int> errors = new List<int>();

		public bool HasErrors()
		{
			return errors != null && errors.Count > 0;
		}
	}

	public class EmptyData : ReturnedData
	{
	}

	public class LoginData : ReturnedData
	{
	}

	public class JsonData : ReturnedData
	{
	}

	/// <summary>
	/// A reply carrying the user's saved game (TUserData) and its public block (TPublicData).
	/// </summary>
	public class UserData<TUserData, TPublicData> : ReturnedData
	{
	}

	public class RecoveredUserData<TPublicData> : ReturnedData
	{
	}

	public delegate void SessionDelegate(SessionData sessionData);
	public delegate void SubscriptionDelegate(SubscriptionData subscriptionData);
	public delegate void ProcessMailboxDelegate(MailboxData mailboxData);
}
