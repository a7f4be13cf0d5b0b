namespace UPlatform
{
	/// <summary>
	/// The game's platform server at ServerURL. Constructing it connects to nothing.
	/// </summary>
	public class PlatformServer<TUserData, TPublicData>
	{
		public string ServerURL { get; private set; }

		public PlatformServer(string serverURL)
		{
			ServerURL = serverURL;
		}
	}
}
