namespace UPlatform
{
	/// <summary>
	/// The game's platform server. Constructing it connects to nothing.
	/// </summary>
	public class PlatformServer<TUserData, TPublicData>
	{
		public PlatformServer(string serverURL)
		{
		}
	}
}
