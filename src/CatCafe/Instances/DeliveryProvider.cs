/*
 * Serializable list of DeliveryInstance objects using the generic provider's methods.
 */
using System;
using CatCafe.Data;

namespace CatCafe.Instances
{
    [Serializable]
    public class DeliveryProvider : ItemInstanceProvider<DeliveryInstance>
    {
        public DeliveryProvider()
        {

        }
    }
}
