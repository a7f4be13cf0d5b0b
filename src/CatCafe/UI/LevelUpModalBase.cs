using CatCafe.Enums;
using UnityEngine;

namespace CatCafe.UI
{
    /// <summary>
    /// The new player level and its three rewards, shown by LevelUpModalPanel.
    /// </summary>
    public class LevelUpModalBase : ModalDialogueBase
    {
        public int Level;
        public Sprite RewardSprite1, RewardSprite2, RewardSprite3;
        public string RewardDescription1, RewardDescription2, RewardDescription3;

        public LevelUpModalBase(int level) : base(false, ModalDialogueType.LevelUp, null)
        {
            Level = level;
        }
    }
}
