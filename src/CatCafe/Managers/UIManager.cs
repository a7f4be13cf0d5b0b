namespace CatCafe.Managers
{
    /// <summary>
    /// Game-wide UI singleton bound by the GlobalInstaller; nothing calls into it yet.
    /// </summary>
    public class UIManager
    {
    }
}
