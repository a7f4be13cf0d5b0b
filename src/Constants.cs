/// <summary>
/// Game-wide constant values.
/// </summary>
public static class Constants
{
    /// <summary>
    /// How the player's account signs in; every new account starts as a guest.
    /// </summary>
    public enum AccountTypes
    {
        GUEST
    }
}
