namespace CatCafe.Interfaces
{
    /// <summary>
    /// Told once by the StartableManager when the game starts.
    /// </summary>
    public interface IGameStartable
    {
        void GameStarted();
    }
}
