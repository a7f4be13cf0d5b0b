using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;

namespace CatCafe
{
	/// <summary>
	/// The developer menu's button handlers: each gives or changes what its name says in the world.
	/// </summary>
	public class DebugCommands
	{
		/// <summary>
		/// Used both for currency gifts and for each cat's hearts.
		/// </summary>
		const long CURRENCY_GIFT = 1000;
		const long ITEM_GIFT = 10;

		/// <summary>
		/// These are also the ItemIDs of VIP customers. Their order decides which VIP
		/// ArriveUniqueCustomer picks.
		/// </summary>
		static readonly string[] VIP_NAMES = { "Cherry", "Sarah", "Riley", "JunSeo", "Jordan", "Suzy", "Shelby" };

		InventoryManager _inventoryManager;
		WorldManager _worldManager;
		CatManager _catManager;
		DataManager _dataManager;
		TimeManager _timeManager;
		GameLoadManager _gameLoadManager;
		bool _incentivisedShare;

		/// <summary>
		/// Zenject calls this after construction, so the managers are null until then.
		/// </summary>
		[Inject]
		public void Initialise(InventoryManager inventoryManager, WorldManager worldManager, CatManager catManager,
			DataManager dataManager, TimeManager timeManager, GameLoadManager gameLoadManager)
		{
			_inventoryManager = inventoryManager;
			_worldManager = worldManager;
			_catManager = catManager;
			_dataManager = dataManager;
			_timeManager = timeManager;
			_gameLoadManager = gameLoadManager;
		}

		public void ResetGameButtonHandler() { _gameLoadManager.NewWorld(); }
		public void GiveXPButtonHandler() { _inventoryManager.ModifyCurrency(Currency.XP, CURRENCY_GIFT); }
		public void GiveSCButtonHandler() { _inventoryManager.ModifyCurrency(Currency.SC, CURRENCY_GIFT); }
		public void GiveHCButtonHandler() { _inventoryManager.ModifyCurrency(Currency.HC, CURRENCY_GIFT); }
		public void GiveFCHandler() { _inventoryManager.ModifyCurrency(Currency.Tokens, CURRENCY_GIFT); }
		public void GiveHeartsHandler() { _inventoryManager.ModifyCurrency(Currency.Hearts, CURRENCY_GIFT); }
		/// <summary>
		/// Skips one hour per press.
		/// </summary>
		public void SkipTimeButtonHandler() { _timeManager.SkipTime(TimeSpan.FromHours(1)); }
		public void GoToCustomerViewerHandler() { SceneManager.LoadScene("CustomerViewer"); }
		public void ToggleIncentivisedShare() { _incentivisedShare = !_incentivisedShare; }

		public void GiveItemsHandler()
		{
			// Adds ten of every upgrade item, then re-checks the upgrade status once after the
			// loop.
			foreach (CatUpgradeItemData item in _dataManager.CatUpgradeItemDB.Items)
			{
				_inventoryManager.ModifyItem(item, ITEM_GIFT);
			}
			CatUpgradeStatusChanged();
		}

		public void GiveFurnitureButtonHandler()
		{
			foreach (FurnitureItemData furniture in _dataManager.FurnitureDB.Items)
			{
				// Gets the stored entry or adds a new one, so every press adds exactly one of each
				// furniture item.
				FurnitureStorageInstance stored = _worldManager.World.FurnitureStorage.GetByItemID(furniture.ID)
					?? _worldManager.World.FurnitureStorage.AddInstance(new FurnitureStorageInstance(furniture));
				stored.Quantity++;
			}
		}

		/// <summary>
		/// Every cat of the data that the world lacks is added already adopted, and enters the world.
		/// </summary>
		public void GiveAllCatsHandler()
		{
			foreach (CatItemData cat in _dataManager.CatsDB.Items)
			{
				// Matched by ItemID against the data's ID, so cats the world already holds are
				// skipped.
				if (_worldManager.World.Cats.GetByItemID(cat.ID) == null)
				{
					_catManager.CreateCatInWorldFromInstance(new CatInstance(cat));
				}
			}
			CatUpgradeStatusChanged();
		}

		public void LevelUpAllCats()
		{
			foreach (CatInstance cat in _worldManager.GetAllCats())
			{
				// Capped at MAX_LEVEL, so a cat already at the cap stays there.
				cat.Level = Mathf.Min(cat.Level + 1, CatManager.MAX_LEVEL);
			}
			CatUpgradeStatusChanged();
		}

		public void GiveCatHearts()
		{
			foreach (CatInstance cat in _worldManager.GetAllCats())
			{
				cat.IncrementTotalHeartsEarned(CURRENCY_GIFT);
			}
			CatUpgradeStatusChanged();
		}

		/// <summary>
		/// Puts a free delivery, ready to open, in the free delivery slot.
		/// </summary>
		public void FreeDelivery()
		{
			_worldManager.World.FreeDeliveryTracker.CurrentDeliveries.AddInstance(new DeliveryInstance(null) { IsFreeDelivery = true, IsReadyToOpen = true });
		}

		public void StopMinigamesHandler() { TriggerMinigame(MinigameType.None); }
		public void StartMiniInteraction() { Debug.Log("Mini interaction started"); }
		public void TriggerBrushMinigameHandler() { TriggerMinigame(MinigameType.Brush); }
		public void TriggerDrinkMinigameHandler() { TriggerMinigame(MinigameType.Drink); }
		public void TriggerPawprintsMinigameHandler() { TriggerMinigame(MinigameType.Pawprints); }
		public void TriggerSaladMinigameHandler() { TriggerMinigame(MinigameType.Salad); }
		public void TriggerSundaeMinigameHandler() { TriggerMinigame(MinigameType.Sundae); }
		public void TriggerSmoothieMinigameHandler() { TriggerMinigame(MinigameType.Smoothie); }
		public void TriggerAdMinigameHandler() { TriggerMinigame(MinigameType.Ad); }
		public void TriggerWaffleMinigameHandler() { TriggerMinigame(MinigameType.Waffle); }
		public void TriggerCatTreatMinigameHandler() { TriggerMinigame(MinigameType.CatTreat); }
		public void TriggerCatToyMinigame() { TriggerMinigame(MinigameType.CatToy); }
		public void TriggerThrowCatTreatMinigame() { TriggerMinigame(MinigameType.ThrowCatTreat); }

		/// <summary>
		/// Range's int maximum is exclusive, so the index runs from 0 to Length - 1 and any of the
		/// seven can come.
		/// </summary>
		public void IntroduceVIPCustomerHandler() { IntroduceVIPCustomer(VIP_NAMES[UnityEngine.Random.Range(0, VIP_NAMES.Length)]); }
		public void IntroduceCherryHandler() { IntroduceVIPCustomer("Cherry"); }
		public void IntroduceSarahHandler() { IntroduceVIPCustomer("Sarah"); }
		public void IntroduceRileyHandler() { IntroduceVIPCustomer("Riley"); }
		public void IntroduceJunSeoHandler() { IntroduceVIPCustomer("JunSeo"); }
		public void IntroduceJordanHandler() { IntroduceVIPCustomer("Jordan"); }
		public void IntroduceSuzyHandler() { IntroduceVIPCustomer("Suzy"); }
		public void ArriveShelby() { IntroduceVIPCustomer("Shelby"); }

		/// <summary>
		/// Brings in the first VIP who is not in the world yet.
		/// </summary>
		public void ArriveUniqueCustomer()
		{
			// Takes the first name, in VIP_NAMES order, with no entry in VIPCustomers. When all
			// seven are present, nothing happens.
			string name = VIP_NAMES.FirstOrDefault(n => _worldManager.World.VIPCustomers.GetByItemID(n) == null);
			if (name != null)
			{
				IntroduceVIPCustomer(name);
			}
		}

		/// <summary>
		/// The minigame system is not part of this build, so the trigger is logged;
		/// None stops it.
		/// </summary>
		void TriggerMinigame(MinigameType minigame)
		{
			Debug.Log("Minigame triggered: " + minigame);
		}

		/// <summary>
		/// Adds the named VIP to the world's VIP customers, waiting to arrive.
		/// </summary>
		void IntroduceVIPCustomer(string name)
		{
			// The flag is set with a RandomCustomerInstance that holds only the first name and the
			// VIP mark. Its other fields keep their defaults.
			VIPCustomerInstance vip = new VIPCustomerInstance { ItemID = name, HasRandomInstanceGenerated = true };
			vip.RandomCustomerInstance = new RandomCustomerInstance { FirstName = name, IsVIP = true };
			_worldManager.World.VIPCustomers.AddInstance(vip);
		}

		void CatUpgradeStatusChanged()
		{
			// Listeners get the current answer of CatsAreAvailableForUpgrade, not a fixed value.
			_catManager.OnCatUpgradeStatusChanged(_catManager.CatsAreAvailableForUpgrade());
		}
	}
}
