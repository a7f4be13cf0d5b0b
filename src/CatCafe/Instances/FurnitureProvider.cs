/*
 * Serializable list of FurnitureInstance objects built on the generic provider.
 */
using System;
using CatCafe.Data;
using UnityEngine;

namespace CatCafe.Instances
{
    [Serializable]
    public class FurnitureProvider : ItemInstanceProvider<FurnitureInstance>
    {
        public FurnitureProvider()
        {

        }
    }
}
