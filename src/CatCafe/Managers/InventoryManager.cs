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

        [Inject]
        public void Initialise(WorldManager worldManager)
        {
            _worldManager = worldManager;
        }

        public void ModifyCurrency(Currency currency, long delta)
        {
            _worldManager.GetInventory().ModifyCurrency(currency, delta);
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
