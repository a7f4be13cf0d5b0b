/*
 * Serializable list of TimedShopPackInstance objects built on the generic provider.
 */
using System;
using CatCafe.Data;

namespace CatCafe.Instances
{
    [Serializable]
    public class TimedShopPackProvider : ItemInstanceProvider<TimedShopPackInstance>
    {
        public TimedShopPackProvider()
        {
            
        }
    }
}
