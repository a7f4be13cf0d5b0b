/*
 * Serializable list of ShopItemInstance objects using the generic provider.
 */
using System;
using CatCafe.Data;

namespace CatCafe.Instances
{
    [Serializable]
    public class ShopItemProvider : ItemInstanceProvider<ShopItemInstance>
    {
        public ShopItemProvider()
        {

        }
    }
}
