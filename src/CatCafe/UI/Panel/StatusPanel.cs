using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Interfaces;
using CatCafe.Managers;
using CatCafe.UI.Effects;
using Talbefen.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CatCafe.UI.Panel
{
    /// <summary>
    /// The HUD with the player's counters; collectables fly to the counter of their currency.
    /// </summary>
    public class StatusPanel : MonoBehaviour, IGameStartable
    {
        public Text HeartsText;
        public Text FurnitureText;

        [Inject] private InventoryManager _inventoryManager;
        [Inject] private DataManager _dataManager;
        [Inject] private StartableManager _startableManager;
        private AnimatedProgressBar _xpBar;

        private void Awake()
        {
            HeartsText = transform.SearchForNamedChild<Text>("HeartsText");
            FurnitureText = transform.SearchForNamedChild<Text>("FurnitureText");
            _xpBar = transform.SearchForNamedChild<AnimatedProgressBar>("XP");
        }

        private void Start()
        {
            _startableManager.RegisterForStartup(this);
            _inventoryManager.OnXPChanged += GameStarted;
        }

        private void OnDestroy()
        {
            _inventoryManager.OnXPChanged -= GameStarted;
        }

        /// <summary>
        /// Also called when XP changes: the XP bar shows how far the XP has come from the level
        /// reached toward the next level's need, full once there is no next level.
        /// </summary>
        public void GameStarted()
        {
            LevelData next = _inventoryManager.GetNextLevel();
            LevelData reached = _dataManager.LevelDB.GetByID(_inventoryManager.GetPlayerLevel().ToString());
            long from = reached == null ? 0 : reached.XP;
            _xpBar.StaticBar.fillAmount = next == null ? 1f : (float)(_inventoryManager.GetCurrency(Currency.XP) - from) / (next.XP - from);
        }
    }
}
