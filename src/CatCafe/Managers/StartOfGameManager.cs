using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Zenject;
using DG.Tweening;

using CatCafe.Instances;
using CatCafe.UI;
using CatCafe.Data;
 
#if UNITY_ANDROID
using FyberPlugin;
#endif

namespace CatCafe.Managers
{
    public class StartOfGameManager
    {
        DeliveryManager _deliveryManager;
        CustomerManager _customerManager;
        WorldManager _worldManager;
        HintsManager _hintManager;
        public bool DeliveryRewardFastClose = false;
        PushNotificationManager _pushNotificationManager;
        CatManager _catManager;
        DataManager _dataManager;
        InventoryManager _inventoryManager;

        #region Init
        [Inject]
        public void Initialise(    DeliveryManager deliveryManager,
                                   CustomerManager customerManager,
                                   WorldManager worldManager,
                                   HintsManager hintManager,
                                   PushNotificationManager pushNotificationManager,
                                   CatManager catManager,
                                   DataManager dataManager,
                                   InventoryManager inventoryManager
                                   )
        {
            _deliveryManager         = deliveryManager;
            _customerManager         = customerManager;
            _worldManager            = worldManager;
            _hintManager             = hintManager;
            _pushNotificationManager = pushNotificationManager;
            _catManager              = catManager;
            _dataManager             = dataManager;
            _inventoryManager        = inventoryManager;
        }
        #endregion

        public bool ShouldPerformFirstTimeDelivery()
        {
            return _worldManager.GetInventory().firstTimePlaying;
        }

        public IEnumerator FirstTimeStartingGame() {
            yield return 0;

            if( ShouldPerformFirstTimeDelivery() )
            {
                _pushNotificationManager.CancelAllNotifications();

                _customerManager.CheckForCustomerArrival = false;

                _inventoryManager.ModifyCurrency(Enums.Currency.SC, 5);

                _worldManager.GetInventory().firstTimePlaying = false;
                _customerManager.CheckForCustomerArrival = true;

                CatItemData catItemData = _dataManager.CatsDB.GetByID("CAT_003");
                CatInstance catInstance = new CatInstance(catItemData);
                catInstance.Level = 0;
                _worldManager.AddCat(catInstance);
            }

            _catManager.OnCatUpgradeStatusChanged.Invoke(_catManager.CatsAreAvailableForUpgrade());
            yield return null;
        }

        public void SetCatInventoryButtonSoftGuidance(bool active) {
            if (_inventoryManager.GetPlayerLevel() > 3.5f) {
                _hintManager.SoftGuidance.SetCatHintGuidanceActive(false, 0);
                return;
            }
            _hintManager.SoftGuidance.SetCatHintGuidanceActive(active, 10f);
        }

        public bool SetCatInventoryCardsSoftGuidance(bool active) {
            if (_inventoryManager.GetPlayerLevel() > 3.5f) {
                return false;
            }
            return true;
        }
    }
}
