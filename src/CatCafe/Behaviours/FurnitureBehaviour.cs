namespace CatCafe.Behaviours
{
    /// <summary>
    /// A placed piece of furniture; it is picked up while being dragged.
    /// </summary>
    public class FurnitureBehaviour : BehaviourBase
    {
        public bool PickedUp => IsDragging;
    }
}
