namespace CatCafe.Managers
{
    /// <summary>
    /// Scene manager handed to every cat AI.
    /// </summary>
    public class MinigameManager
    {
    }
}
