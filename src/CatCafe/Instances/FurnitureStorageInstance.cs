/*
 * Counts how many of one furniture item are held in storage, built from the same FurnitureItemData
 * as placed furniture.
 */
using System;
using CatCafe.Data;

namespace CatCafe.Instances
{
    [Serializable]
    public class FurnitureStorageInstance : ItemInstance
    {
        public int Quantity;

        public FurnitureStorageInstance()
        {
            
        }

        public FurnitureStorageInstance(FurnitureItemData furnitureItemData) : base(furnitureItemData)
        {
            
        }
    }
}
