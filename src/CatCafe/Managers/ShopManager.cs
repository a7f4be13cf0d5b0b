using Zenject;

namespace CatCafe.Managers
{
    public class ShopManager
    {
        WorldManager _worldManager;

        [Inject]
        public void Initialise(WorldManager worldManager)
        {
            _worldManager = worldManager;
        }

        /// <summary>
        /// True when the world's current shop has an entry selling this item.
        /// </summary>
        public bool CheckShopContainsItem(string itemID)
        {
            return _worldManager.World.ShopItems.GetByItemID(itemID) != null;
        }
    }
}
