/*
 * Serializable list of FurnitureStorageInstance objects built on the generic provider.
 */
using System;
using CatCafe.Data;

namespace CatCafe.Instances
{
    [Serializable]
    public class FurnitureStorageProvider : ItemInstanceProvider<FurnitureStorageInstance>
    {
        public FurnitureStorageProvider()
        {

        }
    }
}
