/*
 * Serializable collection of CatInstance items that uses the generic provider's methods unchanged.
 */
using System;

namespace CatCafe.Instances
{
    [Serializable]
    public class CatProvider : ItemInstanceProvider<CatInstance>
    {
        public CatProvider()
        {

        }
    }
}
