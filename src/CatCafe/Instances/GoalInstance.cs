/*
 * A goal whose settings are copied from its GoalItemData when it is created, plus progress, reward
 * flags and the day it was made. Photo goals keep a SnapshotObjectiveInstance parsed from the JSON
 * in VarString. The property parses it lazily, OnBeforeSerialize writes it back into VarString,
 * and OnAfterDeserialize parses it again. Edits made through that object are saved, while direct
 * edits to VarString on a photo goal are replaced at the next save. DayCreated travels through a
 * ToBinary long proxy.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Managers;

namespace CatCafe.Instances
{
    [Serializable]
    public class GoalInstance : ItemInstance
    {
        public string CatID;
        public CatTrait Trait;
        public Currency CollectType;
        public ItemRarity BasketRarity;
        public float Amount;
        public string RewardType;
        public bool RewardShown;
        public string Description;
        public IconSpriteType GoalIcon;
        public bool IsBurntIn;
        public MinigameType Minigame;

        public TrackedEvent EventType;
        public int VarInt;
        public string VarString;

        public float currentAmount;
        public bool RewardGiven;

        public bool SoloGoal;

        public bool RewardDoubleCheck;

        [NonSerialized]
        public DateTime DayCreated;

        public List<string> customerBioNamesUsed = new List<string>();

        public long DayCreatedProxy;
        
        public GoalType Type;

        // The serialized VarString of the backing objective instance (in the VarString field) doesn't support our JSON child objective instances atm, so we internally always grab the object from VarString from this object. We operate on and serialize this object instead of VarString
        SnapshotObjectiveInstance _snapshotObjectiveInstance;

        public GoalInstance()
        {
            
        }

        /// <summary>
        /// Copies each setting into this instance's own fields. Only photo goals parse VarString
        /// here.
        /// </summary>
        public GoalInstance(GoalItemData goalItemData, DateTime day) : base(goalItemData)
        {
            SoloGoal = goalItemData.SoloGoal;
            Type = goalItemData.Type;
            CatID = goalItemData.CatID;
            Trait = goalItemData.Trait;
            CollectType = goalItemData.CollectType;
            BasketRarity = goalItemData.BasketRarity;
            Amount = goalItemData.Amount;
            RewardType = goalItemData.RewardType;
            Description = goalItemData.Description;
            GoalIcon = goalItemData.GoalIcon;
            Minigame = goalItemData.Minigame;
            EventType = goalItemData.EventType;
            VarInt = goalItemData.VarInt;
            VarString = goalItemData.VarString;
            DayCreated = day;

            if (Type == GoalType.Photo)
            {
                _snapshotObjectiveInstance = JsonConvert.DeserializeObject<SnapshotObjectiveInstance>(VarString);
            }
        }

        public SnapshotObjectiveInstance SnapshotObjectiveInstance
        {
            get
            {
                // Non-photo goals always get null, even when VarString holds JSON.
                if (Type != GoalType.Photo)
                {
                    return null;
                }

                if (_snapshotObjectiveInstance != null)
                {
                    return _snapshotObjectiveInstance;
                }

                // Parses once and caches the result, so later calls return the same object and
                // OnBeforeSerialize saves any edits made to it.
                _snapshotObjectiveInstance = JsonConvert.DeserializeObject<SnapshotObjectiveInstance>(VarString);
                return _snapshotObjectiveInstance;
            }
        }

        public override void OnBeforeSerialize()
        {
            base.OnBeforeSerialize();

            DayCreatedProxy = DayCreated.ToBinary();

            // Writes the cached object back so changes made through the property end up in the
            // saved VarString.
            if (Type == GoalType.Photo)
            {
                VarString = JsonConvert.SerializeObject(_snapshotObjectiveInstance);
            }
        }

        public override void OnAfterDeserialize()
        {
            base.OnAfterDeserialize();
            DayCreated = DateTime.FromBinary(DayCreatedProxy);
            
            // Re-parses after load, replacing any previously cached object.
            if (Type == GoalType.Photo)
            {
                _snapshotObjectiveInstance = JsonConvert.DeserializeObject<SnapshotObjectiveInstance>(VarString);
            }
        }
    }
}
