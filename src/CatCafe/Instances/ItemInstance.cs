using System;
using CatCafe.Behaviours;
using CatCafe.Data;
using UnityEngine;

namespace CatCafe.Instances
{
    /// <summary>
    /// Saved state of one thing in the world. InstanceID is unique per instance, ItemID names its
    /// data row; Data and Behaviour are not saved and are set again after a load.
    /// </summary>
    [Serializable]
    public class ItemInstance : ISerializationCallbackReceiver
    {
        public string InstanceID = Guid.NewGuid().ToString();
        public string ItemID;
        public float PositionX;
        public float PositionY;

        [NonSerialized] public ItemData Data;
        [NonSerialized] public BehaviourBase Behaviour;

        public ItemInstance()
        {
        }

        public ItemInstance(ItemData data)
        {
            Data = data;
            ItemID = data.ID;
        }

        public virtual void OnBeforeSerialize()
        {
        }

        public virtual void OnAfterDeserialize()
        {
        }
    }
}
