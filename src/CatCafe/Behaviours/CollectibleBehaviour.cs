namespace CatCafe.Behaviours
{
    /// <summary>
    /// A currency collectible shown in the world; its ItemInstance is the CollectibleInstance.
    /// </summary>
    public class CollectibleBehaviour : BehaviourBase
    {
    }
}
