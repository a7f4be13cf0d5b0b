/*
 * Serializable list of CollectibleInstance objects with the generic provider's add, remove and
 * lookup methods.
 */
using System;

namespace CatCafe.Instances
{
    [Serializable]
    public class CollectibleProvider : ItemInstanceProvider<CollectibleInstance>
    {
        public CollectibleProvider()
        {

        }
    }
}
