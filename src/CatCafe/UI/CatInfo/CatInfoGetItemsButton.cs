/*
 * Buys, for Currency.SC, whatever the shown cat still lacks of its two upgrade items. TopUpItems
 * reads the cat from the enclosing CatInfoContainer and works out the missing amounts and their
 * price. It then asks for a two-tap confirm: the first tap shows a floaty prompt, and a second tap
 * within PROMPT_TIMER seconds acts. IsDoubleTap and ResetDoubleTap share _tapTime, and disabling
 * the button clears it, so the first press after re-enabling never counts as a confirmation.
 */
using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;
using CatCafe.UI.Effects;
using CatCafe.UIControllers;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace CatCafe.UI.CatInfo
{
	public class CatInfoGetItemsButton : MonoBehaviour
	{
		private const string TOOLTIP_TAP_CONFIRM = "TOOLTIP_TAP_CONFIRM";
		private const string TOOLTIP_CANNOT_AFFORD = "UPGRADE_FAILED_REASON3";
		/// <summary>
		/// Seconds that the floaty prompts stay up, and also the window in which a second tap
		/// counts as a confirmation.
		/// </summary>
		private const float PROMPT_TIMER = 2.5f;

		private CatInfoContainer _catInfoContainer;
		private FloatyTextBehaviour.Factory _floatyTextFactory;
		private CatInfoController _catInfoController;

		private DataManager _dataManager;
		private CatManager _catManager;
		private InventoryManager _inventoryManager;
		private WorldManager _worldManager;
		private ModalDialogueManager _modalDialogueManager;
		private TimeManager _timeManager;
		private ShopManager _shopManager;
		private StatisticsManager _statsManager;

		/// <summary>
		/// Time of the last tap seen by IsDoubleTap. DateTime.MinValue, the default and the value
		/// ResetDoubleTap sets, makes the next tap a first tap.
		/// </summary>
		private DateTime _tapTime;

		[Inject]
		private void Initialise(FloatyTextBehaviour.Factory floatyTextFactory, CatInfoController catInfoController, DataManager dataManager, CatManager catManager, InventoryManager inventoryManager, WorldManager worldManager, ModalDialogueManager modalDialogueManager, TimeManager timeManager, ShopManager shopManager, StatisticsManager statisticsManager)
		{
			this._floatyTextFactory = floatyTextFactory;
			this._catInfoController = catInfoController;

			this._dataManager = dataManager;
			this._catManager = catManager;
			this._inventoryManager = inventoryManager;
			this._worldManager = worldManager;
			this._modalDialogueManager = modalDialogueManager;
			this._timeManager = timeManager;
			this._shopManager = shopManager;
			this._statsManager = statisticsManager;
		}

		private void OnDisable()
		{
			ResetDoubleTap();
		}
		public void TopUpItems()
		{
			// Looked up on each press, so the button acts on whichever cat its parent container
			// currently holds.
			this._catInfoContainer = this.GetComponentInParent<CatInfoContainer>();

			CatInstance catInstance = _catInfoContainer._catInstance;
			CatItemData catItemData = _dataManager.CatsDB.GetByID(catInstance.ItemID);

			List<UpgradeItemProxy> itemRequirements = this._catManager.GetItemRequirementsToUpgradeForCatInstance(catInstance);

			InventoryInstance playerInventory = this._worldManager.GetInventory();

			bool canAffordItemsNeeded = true;
			long cost = -1;

			//no purchase requirements at L10
			if (catInstance.Level >= CatManager.MAX_LEVEL)
			{
				return;
			}

			//no purchase requirements before adoption
			if (catInstance.Level < 1)
			{
				return;
			}
			
			// Entries 0 and 1 are read directly, so the requirement list must hold at least two
			// items for cats from level 1 up to below MAX_LEVEL.
			List<UpgradeItemProxy> catUpgradeItemRequirement = this._catManager.GetItemRequirementsToUpgradeForCatInstance(catInstance);
			CatUpgradeItemData item1 = _dataManager.CatUpgradeItemDB.GetByID(catUpgradeItemRequirement[0].id);
			CatUpgradeItemData item2 = _dataManager.CatUpgradeItemDB.GetByID(catUpgradeItemRequirement[1].id);
			long item1Amount = _inventoryManager.GetCatUpgradeItemQuantityForID(item1.ID);
			long item2Amount = _inventoryManager.GetCatUpgradeItemQuantityForID(item2.ID);
			// The amount missing is required minus owned, clamped below at zero. Need 5 and own 3
			// gives 2; need 5 and own 8 gives -3, which then becomes 0.
			long item1Needed = catUpgradeItemRequirement[0].amount - item1Amount;
			long item2Needed = catUpgradeItemRequirement[1].amount - item2Amount;

			if (item1Needed < 0)
			{
				item1Needed = 0;
			}
			if (item2Needed < 0)
			{
				item2Needed = 0;
			}

			long totalItemsToBuy = item1Needed + item2Needed;

			long item1Price = 0;
			long item2Price = 0;
			// Each item is priced at SalePrice while the shop lists it, otherwise at BasePrice.
			// For example, 2 missing at 40, plus none missing of the other item, gives a cost of
			// 80.
			var item1OnSale = _shopManager.CheckShopContainsItem(item1.ID);
			if (item1OnSale)
			{
				item1Price = item1Needed * item1.SalePrice;
			}
			else
			{
				item1Price = item1Needed * item1.BasePrice;
			}
			item2Price = item2Needed * (_shopManager.CheckShopContainsItem(item2.ID) ? item2.SalePrice : item2.BasePrice);
			cost = item1Price + item2Price;

			// A total of zero means nothing is missing, so no floaty text or purchase follows; a
			// negative total is treated the same way.
			if (cost <= 0)
			{
				cost = 0;
				canAffordItemsNeeded = false;
			}

			// When there is too little SC, the first tap shows the cannot-afford text and a second
			// tap within PROMPT_TIMER opens the currency purchase dialogue instead.
			if (_inventoryManager.GetCurrency(Currency.SC) < cost)
			{
				canAffordItemsNeeded = false;
				if (IsDoubleTap())
				{
					this._modalDialogueManager.CreatePurchaseMoreCurrencyPrompt(Currency.SC);
				}
				else
				{
					this._floatyTextFactory.Create(TOOLTIP_CANNOT_AFFORD, this.transform.position, PROMPT_TIMER, this.transform);
				}
			}

			if (canAffordItemsNeeded)
			{
				// A tap at 0 s shows the confirm text and stores the time; a tap at 1.8 s is under
				// 2.5 s, so the purchase runs.
				if (IsDoubleTap())
				{
					//deduct the amount from the players bank
					this._inventoryManager.ModifyCurrency(Currency.SC, -cost);

					//add the items to the users inventory
					List<UpgradeItemProxy> upgradeItems = new List<UpgradeItemProxy>()
					{
						new UpgradeItemProxy(item1.ID, item1Needed),
						new UpgradeItemProxy(item2.ID, item2Needed)
					};
					// Both missing amounts are added, even when one of them is zero, after the
					// currency has been taken.
					this._inventoryManager.ModifyItems(upgradeItems);

					this._statsManager.SendEvent(TrackedEvent.TopupCatItems);
					// Refreshing the panel and re-announcing upgrade availability let the panel
					// and the inventory button's alert reflect the new stock.
					this._catInfoController.ResetContainer(catInstance);
					this._catManager.OnCatUpgradeStatusChanged(this._catManager.CatsAreAvailableForUpgrade());
				}
                else
                {
					this._floatyTextFactory.Create(TOOLTIP_TAP_CONFIRM, this.transform.position, PROMPT_TIMER, this.transform);
				}
			}
		}

		private bool IsDoubleTap()
		{
			DateTime lastTap = _timeManager.GetTime();
			// Every call records the current time whether or not it counts, so three quick taps
			// after a reset count as first, double, double.
			if (((lastTap - _tapTime).TotalSeconds) < PROMPT_TIMER)
			{
				_tapTime = lastTap;
				return true;
			}
			_tapTime = lastTap;
			return false;

		}

		private void ResetDoubleTap()
		{
			_tapTime = DateTime.MinValue;
		}
	}
}
