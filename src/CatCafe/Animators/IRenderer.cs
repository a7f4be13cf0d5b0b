namespace CatCafe.Animators
{
    /// <summary>
    /// Marks the components that draw an entity. Kept beside its implementers: BehaviourWidget and
    /// ExpansionLockRenderer name it without a using of CatCafe.Interfaces.
    /// </summary>
    public interface IRenderer
    {
    }
}
