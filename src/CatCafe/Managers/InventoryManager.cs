using System;
using System.Collections.Generic;
using Zenject;
using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Instances;

namespace CatCafe.Managers
{
    /// <summary>
    /// Reads and changes the player's currencies, upgrade items and level in the world's inventory.
    /// </summary>
    public class InventoryManager
    {
        WorldManager _worldManager;
        DataManager _dataManager;

        /// <summary>
        /// Raised for each level gained, with the new level and its row, once its rewards are credited.
        /// </summary>
        public event Action<int, LevelData> OnPlayerLevelUp;
        public event Action OnXPChanged;

        [Inject]
        public void Initialise(WorldManager worldManager, DataManager dataManager)
        {
            _worldManager = worldManager;
            _dataManager = dataManager;
        }

        /// <summary>
        /// XP that covers the next levels' needs raises the level once for each of them.
        /// </summary>
        public void ModifyCurrency(Currency currency, long delta)
        {
            _worldManager.GetInventory().ModifyCurrency(currency, delta);
            if (currency != Currency.XP)
            {
                return;
            }
            InventoryInstance inventory = _worldManager.GetInventory();
            for (LevelData next = GetNextLevel(); next != null && inventory.XP >= next.XP; next = GetNextLevel())
            {
                inventory.Level++;
                foreach (LevelRewardData reward in next.Rewards)
                {
                    inventory.ModifyCurrency(reward.Currency, reward.Amount);
                }
                OnPlayerLevelUp?.Invoke(inventory.Level, next);
            }
            OnXPChanged?.Invoke();
        }

        /// <summary>
        /// Null once there is no next level.
        /// </summary>
        public LevelData GetNextLevel()
        {
            return _dataManager.LevelDB.GetByID((GetPlayerLevel() + 1).ToString());
        }

        public long GetCurrency(Currency currency)
        {
            return _worldManager.GetInventory().GetCurrency(currency);
        }

        public void ModifyItem(CatUpgradeItemData item, long delta)
        {
            _worldManager.GetInventory().ModifyItem(item.ID, delta);
        }

        public void ModifyItems(List<UpgradeItemProxy> items)
        {
            foreach (UpgradeItemProxy item in items)
            {
                _worldManager.GetInventory().ModifyItem(item.id, item.amount);
            }
        }

        public long GetCatUpgradeItemQuantityForID(string id)
        {
            return _worldManager.GetInventory().GetItemAmount(id);
        }

        public int GetPlayerLevel()
        {
            return _worldManager.GetInventory().Level;
        }
    }
}
