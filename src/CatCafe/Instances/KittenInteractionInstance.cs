using System;

namespace CatCafe.Instances
{
    /// <summary>
    /// A customer's interaction with a kitten.
    /// </summary>
    [Serializable]
    public class KittenInteractionInstance : InteractionInstance
    {
    }
}
