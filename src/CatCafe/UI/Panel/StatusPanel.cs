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
        /// Also called when XP changes: the XP bar shows the XP as a share of the next level's need,
        /// full once there is no next level.
        /// </summary>
        public void GameStarted()
        {
            LevelData next = _inventoryManager.GetNextLevel();
            _xpBar.StaticBar.fillAmount = next == null ? 1f : (float)_inventoryManager.GetCurrency(Currency.XP) / next.XP;
        }
    }
}
