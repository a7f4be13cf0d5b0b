/*
 * Serializable list of KittenInstance objects using the generic provider.
 */
using System;
using CatCafe.Data;

namespace CatCafe.Instances
{
    [Serializable]
    public class KittenProvider : ItemInstanceProvider<KittenInstance>
    {
        public KittenProvider()
        {

        }
    }
}
