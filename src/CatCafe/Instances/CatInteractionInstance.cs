using System;

namespace CatCafe.Instances
{
    /// <summary>
    /// A customer's interaction with a cat.
    /// </summary>
    [Serializable]
    public class CatInteractionInstance : InteractionInstance
    {
    }
}
