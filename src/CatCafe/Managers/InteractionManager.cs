namespace CatCafe.Managers
{
    /// <summary>
    /// Scene manager each InteractionInstance keeps a reference to.
    /// </summary>
    public class InteractionManager
    {
    }
}
