/*
 * Furniture item instance with flags for placement and purchase preview and a remembered position
 * from before a drag. On save, an unplaced piece that has such a position writes it into PositionX
 * and PositionY in place of its current position.
 */
using System;
using CatCafe.Data;

namespace CatCafe.Instances
{
    [Serializable]
    public class FurnitureInstance : ItemInstance
    {
        public bool IsPurchasePreview;

        public bool IsPlaced;

        public float preDraggingPositionX;
        public float preDraggingPositionY;
        public bool HasPreDragPosition;

        public FurnitureInstance()
        {
            
        }

        public FurnitureInstance(FurnitureItemData furnitureItemData) : base(furnitureItemData)
        {
            
        }

        /// <summary>
        /// The base hook runs first so the override below is the value that gets saved. For
        /// example, an unplaced piece whose pre-drag position was (2, 3) saves (2, 3) whatever its
        /// current position is.
        /// </summary>
        public override void OnBeforeSerialize()
        {
            base.OnBeforeSerialize();

            // if we aren't placed in the environment, still save the preDraggingPos to the PosX / PosY
            if (!IsPlaced && HasPreDragPosition)
            {
                PositionX = preDraggingPositionX;
                PositionY = preDraggingPositionY;
            }
        }

        public override void OnAfterDeserialize()
        {
            base.OnAfterDeserialize();
        }
    }
}
