/*
 * Serializable list of VIPCustomerInstance objects built on the generic provider.
 */
using System;
using CatCafe.Data;
using UnityEngine;

namespace CatCafe.Instances
{
    [Serializable]
    public class VIPCustomerProvider : ItemInstanceProvider<VIPCustomerInstance>
    {
        public VIPCustomerProvider()
        {

        }
    }
}
