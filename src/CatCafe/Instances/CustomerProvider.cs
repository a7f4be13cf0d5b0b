/*
 * Serializable list of CustomerInstance objects built on the generic provider.
 */
using System;
using CatCafe.Data;
using UnityEngine;

namespace CatCafe.Instances
{
    [Serializable]
    public class CustomerProvider : ItemInstanceProvider<CustomerInstance>
    {
        public CustomerProvider()
        {

        }
    }
}
