using System;
using CatCafe.Enums;

namespace CatCafe.Data
{
    /// <summary>
    /// Template a GoalInstance copies; for a photo goal VarString holds a SnapshotObjectiveInstance
    /// as JSON.
    /// </summary>
    [Serializable]
    public class GoalItemData : ItemData
    {
        public bool SoloGoal;
        public GoalType Type;
        public string CatID;
        public CatTrait Trait;
        public Currency CollectType;
        public ItemRarity BasketRarity;
        public float Amount;
        public string RewardType;
        public string Description;
        public IconSpriteType GoalIcon;
        public MinigameType Minigame;
        public TrackedEvent EventType;
        public int VarInt;
        public string VarString;
    }
}
