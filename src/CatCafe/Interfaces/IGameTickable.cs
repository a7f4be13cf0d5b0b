namespace CatCafe.Interfaces
{
    /// <summary>
    /// Ticked every frame by the StartableManager once the game has started.
    /// </summary>
    public interface IGameTickable
    {
        void Tick();
    }
}
