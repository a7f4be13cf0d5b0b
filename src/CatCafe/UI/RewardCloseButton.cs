/*
 * Closes the delivery reward view through the item selection scroll view manager, first
 * deselecting all menu buttons when the player is below level 3.
 */
using CatCafe.Managers;
using UnityEngine;
using Zenject;

namespace CatCafe.UI {
    public class RewardCloseButton : MonoBehaviour {
        ItemSelectionScrollViewManager _itemSelectionScrollViewManager;
        MenuManager _menuManager;
        InventoryManager _inventoryManager;

        [Inject]
        void Initialise(ItemSelectionScrollViewManager itemSelectionScrollViewManager,
            MenuManager menuManager, InventoryManager inventoryManager) {
            _itemSelectionScrollViewManager = itemSelectionScrollViewManager;
            _menuManager = menuManager;
            _inventoryManager = inventoryManager;
        }

        public void CloseDeliveryRewardWindow() {

            // Any level under 3 deselects; from level 3 up only the rewards are hidden.
            if(_inventoryManager.GetPlayerLevel() < 3) {
                _menuManager.DeselectAllButtons(true);
            }

            _itemSelectionScrollViewManager.HideRewards();
        }

    }
}
