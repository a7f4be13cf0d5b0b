/*
 * Spends currency and upgrade items to adopt a cat at level 0 or to raise its level, then plays
 * the reward feedback. UpgradeCat checks SC, hearts and each required item. It then either calls
 * LevelUpCat and starts RunCatUpgradeFeedback, or shows why the upgrade failed. LevelUpCat makes
 * the deductions, sends analytics, plays sound and places newly adopted cats in the world.
 * RunCatUpgradeFeedback uses the container that UpgradeCat found, so it must run after that call.
 */
using CatCafe.Behaviours;
using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;
using CatCafe.UI.Effects;
using CatCafe.UIControllers;
using Talbefen.Extensions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace CatCafe.UI.CatInfo
{
	public class CatInfoUpgradeCatButton : MonoBehaviour
	{
		private CatInfoContainer _catInfoContainer;
		private FloatyTextBehaviour.Factory _floatyTextFactory;
		private CatInfoController _catInfoController;

		private DataManager _dataManager;
		private CatManager _catManager;
		private InventoryManager _inventoryManager;
		private WorldManager _worldManager;
		private CollectibleManager _collectibleManager;
		private StatisticsManager _statsManager;
		private AudioManager _audioManager;
		private MenuManager _menuManager;
		private ModalDialogueManager _modalDialogueManager;

		[Inject]
		private void Initialise(CatManager catManager, FloatyTextBehaviour.Factory floatyTextFactory, CatInfoController catInfoController, DataManager dataManager, InventoryManager inventoryManager, WorldManager worldManager, CollectibleManager collectibleManager, StatisticsManager statsManager, AudioManager audioManager, MenuManager menuManager, ModalDialogueManager  modalDialogueManager)
		{
			this._dataManager = dataManager;
			this._floatyTextFactory = floatyTextFactory;
			this._catInfoController = catInfoController;

			this._catManager = catManager;
			this._inventoryManager = inventoryManager;
			this._worldManager = worldManager;
			this._collectibleManager = collectibleManager;
			this._statsManager = statsManager;
			this._audioManager = audioManager;
			this._menuManager = menuManager;
			this._modalDialogueManager = modalDialogueManager;
		}

		public void UpgradeCat()
		{
			// Resolved on every press and kept for RunCatUpgradeFeedback.
			this._catInfoContainer = this.GetComponentInParent<CatInfoContainer>();

			CatInstance catInstance = _catInfoContainer._catInstance;
			CatItemData catItemData = _dataManager.CatsDB.GetByID(catInstance.ItemID);

			List<UpgradeItemProxy> itemRequirements = this._catManager.GetItemRequirementsToUpgradeForCatInstance(catInstance);

			InventoryInstance playerInventory = this._worldManager.GetInventory();

			bool canBuyItem = true;
			string floatyTextID = string.Empty;

			//check for requisite items
			bool hasReqItems = true;
			// Each check that fails overwrites floatyTextID, so when several fail the text comes
			// from the last one: items win over hearts, and hearts over SC.
			bool hasReqHearts = true;
			bool hasReqSC = true;

			//check sc
			if (playerInventory.SC < this._catManager.GetSCRequiredToUpgradeForRarityToLevel(catItemData.Rarity, catInstance.Level + 1))
			{
				// The SC fee is the one for reaching Level + 1, while the heart check below uses
				// the current Level.
				hasReqSC = false;
				floatyTextID = "UPGRADE_FAILED_REASON3";
			}

			//check hearts
			if (catInstance.HeartsForLevel < this._catManager.GetHeartRequirementsToUpgradeForRarityAndLevel(catItemData.Rarity, catInstance.Level))
			{
				hasReqHearts = false;
				floatyTextID = "UPGRADE_FAILED_REASON2";
			}
			//check items
			foreach (UpgradeItemProxy item in itemRequirements)
			{
				// Any item short by any amount fails the whole check; the loop carries on, but the
				// text stays the same.
				if (playerInventory.GetItemAmount(item.id) < item.amount)
				{
					hasReqItems = false;
					floatyTextID = "UPGRADE_FAILED_REASON1";
				}
			}
			canBuyItem = hasReqSC && hasReqHearts && hasReqItems;

			//CHECK IF LEVEL 10
			if (catInstance.Level >= CatManager.MAX_LEVEL)
			{
				// A cat at MAX_LEVEL is blocked from upgrading even when every requirement is met.
				canBuyItem = false;
			}

			if (canBuyItem)
			{
				//deduct the items and currency from the user's inventory and reset hearts
				this.LevelUpCat(catInstance, itemRequirements);

				// Read after LevelUpCat has raised Level, so the XP reward is for the level just
				// reached.
				long xpReward = this._catManager.GetXPRewardForUpgradeForRarityToLevel(catItemData.Rarity, catInstance.Level);
				
				StartCoroutine(this.RunCatUpgradeFeedback(xpReward, catInstance, catItemData));
			}
			else
			{
				// The currency purchase dialogue replaces the floaty text only when SC is the sole
				// shortfall.
				if(!hasReqSC && hasReqHearts && hasReqItems)
                {
					this._modalDialogueManager.CreatePurchaseMoreCurrencyPrompt(Currency.SC);
					return;
				}
				this._floatyTextFactory.Create(floatyTextID, this.transform.position, 2.5f);
			}
			
		}

		/// <summary>
		/// Returns the level before the increment, for example 3 when the cat goes from 3 to 4.
		/// Nothing is rechecked here, so callers must confirm affordability first.
		/// </summary>
		public int LevelUpCat(CatInstance instance, List<UpgradeItemProxy> itemRequirements)
		{
			CatItemData catItemData = instance.Data as CatItemData;

			//modify the currency with the sc required
			this._inventoryManager.ModifyCurrency(Currency.SC, -this._catManager.GetSCRequiredToUpgradeForRarityToLevel(catItemData.Rarity, instance.Level + 1));

			// Each requirement is removed in full, looked up as a cat upgrade item record.
			foreach (UpgradeItemProxy item in itemRequirements)
			{
				this._inventoryManager.ModifyItem(_dataManager.CatUpgradeItemDB.GetByID(item.id), -item.amount);
			}

			Dictionary<string, string> eventData = new Dictionary<string, string>();
			eventData.Add("CatID", catItemData.ID);

			// Level 0 means the cat is not yet adopted, so this upgrade is the adoption and also
			// places the cat in the world; later levels send CatLevelUp instead.
			if(instance.Level == 0)
            {
				this._catManager.OnNewCatAdoptedHandler();

				this._statsManager.SendEvent(TrackedEvent.AdoptCat, eventData);
				this._audioManager.PlaySFX(AudioEvent.NewCat);

				this._catManager.CreateCatInWorldFromInstance(instance);
			}
			else
            {
				this._statsManager.SendEvent(TrackedEvent.CatLevelUp, eventData);
				this._audioManager.PlaySFX(AudioEvent.UpgradeCat);
            }

			// Hearts restart at 0 for the new level before Level is incremented.
			instance.UpdateHeartsForLevel(0);
			return instance.Level++;
		}

		private IEnumerator RunCatUpgradeFeedback(long xpReward, CatInstance instance, CatItemData catItemData)
		{ 
			// The panel is refreshed with the new level straight away, before the animation plays.
			this._catInfoController.ResetContainer(instance);

			GameObject playerXPBar = GameObject.Find("StatusPanel").transform.SearchForNamedChild<AnimatedProgressBar>("XP").gameObject;
			// The XP collectible starts at this button's position. Its sprite and particle
			// renderers both move to FrontEffects2, so they sort together.
			CollectibleBehaviour xpIcon = this._collectibleManager.CreateCollectible(Currency.XP, xpReward, this.transform.position, true);
			xpIcon.gameObject.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "FrontEffects2";
			xpIcon.gameObject.GetComponentInChildren<ParticleSystemRenderer>().sortingLayerName = "FrontEffects2";

			// Upgrade availability is recomputed, so the inventory button's alert can change.
			this._catManager.OnCatUpgradeStatusChanged(this._catManager.CatsAreAvailableForUpgrade());

			// Waits for the container's feedback coroutine to finish before sending analytics.
			yield return this._catInfoContainer.StartCoroutine(this._catInfoContainer.RunCatUpgradeFeedback(xpIcon));

			// This CatLevelUp event carries the cat ID and the new level under different keys from
			// the one LevelUpCat sends, and it fires on adoption too.
			Dictionary<string, string> eventData = new Dictionary<string, string>(){
				{ "Cat", instance.ItemID },
				{ "NewLevel", instance.Level.ToString() }
			};
			this._statsManager.SendEvent(TrackedEvent.CatLevelUp, eventData);
		}
	}
}
