namespace CatCafe.Interfaces
{
    /// <summary>
    /// Marks an object that follows a target transform around the world.
    /// </summary>
    public interface ITargetFollower
    {
    }
}
