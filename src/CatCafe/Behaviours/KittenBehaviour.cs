namespace CatCafe.Behaviours
{
    /// <summary>
    /// A kitten in the world; KittenAI drives it and switches its dragging on and off.
    /// </summary>
    public class KittenBehaviour : BehaviourBase
    {
    }
}
