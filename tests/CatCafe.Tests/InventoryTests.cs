/*
 * Tests the cat inventory button and its soft-guidance hint, the hint's pulse and bounce
 * animations, the reward close button, the dev menu buttons, XP level-ups, inventory saving and
 * loading, and the rarity and furniture colour helpers. The small helpers read the button's sprite
 * name and the hint image from fixed scene paths. The hint's alpha is used as its visibility. Most
 * tests let engine time pass before acting, so that timed UI changes have happened before the
 * assertions.
 */
using System;
using System.Linq;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;
using CatCafe.UIControllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CatCafe.Tests
{
    /// <summary>Cat inventory button, soft guidance, reward window, dev menu, inventory, helpers.</summary>
    public class InventoryTests : GameTest
    {
        const string Button = "UI/CatInventoryButton";

        /// <summary>
        /// Name of the sprite the inventory button shows, used to tell its state.
        /// </summary>
        static string Icon() => Scenes.Find(Button + "/CatInventoryIcon").GetComponent<Image>().sprite.name;
        /// <summary>
        /// The hint image; an alpha of 1 means shown and 0 means hidden.
        /// </summary>
        static Image Hint() => Scenes.Find("UI/SoftGuidance/CatHint").GetComponent<Image>();
        /// <summary>
        /// Calls the button's handler directly, so one call toggles the inventory open or closed.
        /// </summary>
        static void OpenCatInventory() => Program.Call(Button, "CatInventoryButton.OpenCatInventory");

        [Fact]
        public void CatInventoryButtonOpensInventoryClosesCatInfoAndFollowsUpgradeStatus()
        {
            // At the start the button shows the "new" icon, and after 5 more seconds the hint is
            // fully visible.
            EngineDriver.Run(1.5f);
            Assert.Equal("Cat_Icon_New", Icon());
            EngineDriver.Run(5f);
            Assert.Equal(1f, Hint().color.a);

            // Opening swaps the icon to the back icon.
            OpenCatInventory();
            Assert.True(Resolve<CatInventoryController>().IsShowing);
            Assert.Equal("Back_Icon", Icon());
            Program.Call("UI/CatInventory/CatCard0", "CatInfoOpenButton.OpenCatInfo");
            Assert.True(Resolve<CatInfoController>().IsShowing);
            // Pressing the button while cat info is open closes cat info but keeps the inventory
            // open. A third press closes the inventory and deactivates it.
            OpenCatInventory();
            EngineDriver.Run(1f);
            Assert.False(Resolve<CatInfoController>().IsShowing);
            Assert.True(Resolve<CatInventoryController>().IsShowing);
            OpenCatInventory();
            Assert.False(Resolve<CatInventoryController>().IsShowing);
            Assert.False(Scenes.Find("UI/CatInventory").activeSelf);

            // After SC drops by 5 and the adoption handler runs, the icon returns to the plain one
            // and the hint is hidden.
            Resolve<InventoryManager>().ModifyCurrency(Currency.SC, -5);
            Resolve<CatManager>().OnNewCatAdoptedHandler();
            EngineDriver.Run(1.5f);
            Assert.Equal("Cat_Icon", Icon());
            Assert.Equal(0f, Hint().color.a);
        }

        [Fact]
        public void SoftGuidanceBouncesAfterItsDelayUpToLevelThree()
        {
            EngineDriver.Run(0.5f);
            StartOfGameManager startOfGame = Resolve<StartOfGameManager>();
            // Called at 0.5 s. The hint is still hidden 9.8 s later but visible 0.2 s later, so
            // the delay falls in that window. Its bounce height then lies between -450 and -420.
            startOfGame.SetCatInventoryButtonSoftGuidance(true);
            EngineDriver.Run(9.8f);
            Assert.Equal(0f, Hint().color.a);
            EngineDriver.Run(0.4f);
            Assert.Equal(1f, Hint().color.a);
            Assert.InRange(Hint().transform.localPosition.y, -450f, -420f);

            // At level 4, the same request hides the hint within 0.2 s.
            Resolve<WorldManager>().GetInventory().Level = 4;
            startOfGame.SetCatInventoryButtonSoftGuidance(true);
            EngineDriver.Run(0.2f);
            Assert.Equal(0f, Hint().color.a);
        }

        [Fact]
        public void SoftGuidancePulseGrowsShrinksAndStopFadesOut()
        {
            EngineDriver.Run(0.1f);
            SoftGuidanceHint hint = Scenes.Find("UI/SoftGuidance/CatHint").GetComponent<SoftGuidanceHint>();
            // Pulse with no delay: at 0.2 s the width is between its 50 rest size and 99 and the
            // alpha is partial. By 0.45 s the width is back to 50.
            hint.StartPulse(0);
            EngineDriver.Run(0.2f);
            Assert.InRange(Hint().rectTransform.sizeDelta.x, 51f, 99f);
            Assert.InRange(Hint().color.a, 0.01f, 0.99f);
            EngineDriver.Run(0.25f);
            Assert.Equal(50f, Hint().rectTransform.sizeDelta.x, 1);
            // Stop fades the alpha to 0 within 0.2 s.
            hint.Stop();
            EngineDriver.Run(0.2f);
            Assert.Equal(0f, Hint().color.a);

            // A pulse stopped by a bounce or by deactivating starts again.
            hint.StartPulse(0);
            hint.StartBounce(0);
            // A bounce in between does not stop the later pulse from running again.
            hint.StartPulse(0);
            EngineDriver.Run(0.2f);
            Assert.InRange(Hint().rectTransform.sizeDelta.x, 51f, 99f);
            hint.gameObject.SetActive(false);
            hint.gameObject.SetActive(true);
            EngineDriver.Run(2f);
            // Deactivating and reactivating the object, then waiting 2 s, still lets a new pulse
            // start.
            hint.StartPulse(0);
            EngineDriver.Run(0.2f);
            Assert.InRange(Hint().rectTransform.sizeDelta.x, 51f, 99f);
        }

        [Fact]
        public void RewardCloseButtonHidesRewardsAndClosesMenusBelowLevelThree()
        {
            EngineDriver.Run(0.5f);
            OpenCatInventory();
            // At the starting level, closing the reward window also closes the open inventory. The
            // next test shows level 3 keeps it open.
            Program.Call("UI/ItemSelection/Rewards/CloseButton", "RewardCloseButton.CloseDeliveryRewardWindow");
            Assert.False(Scenes.Find("UI/ItemSelection/Rewards").activeSelf);
            Assert.False(Resolve<CatInventoryController>().IsShowing);
        }

        [Fact]
        public void RewardCloseButtonKeepsTheOpenMenuAtLevelThree()
        {
            EngineDriver.Run(0.5f);
            Resolve<WorldManager>().GetInventory().Level = 3;
            OpenCatInventory();
            Program.Call("UI/ItemSelection/Rewards/CloseButton", "RewardCloseButton.CloseDeliveryRewardWindow");
            Assert.False(Scenes.Find("UI/ItemSelection/Rewards").activeSelf);
            Assert.True(Resolve<CatInventoryController>().IsShowing);
        }

        [Fact]
        public void DevMenuButtonsGiveScAndLevelUpEveryCat()
        {
            EngineDriver.Run(1f);
            InventoryManager inventory = Resolve<InventoryManager>();
            long sc = inventory.GetCurrency(Currency.SC);
            // Each tap goes through the button itself, and GiveSC adds exactly 1000.
            EngineDriver.Tap(Scenes.Find("UI/DevMenu/GiveSCButton"));
            Assert.Equal(sc + 1000, inventory.GetCurrency(Currency.SC));

            // The dev menu gives 3 cats, and levelling up raises each cat's level by exactly one.
            EngineDriver.Tap(Scenes.Find("UI/DevMenu/GiveAllCatsButton"));
            int[] before = Resolve<WorldManager>().GetAllCats().Select(c => c.Level).ToArray();
            Assert.Equal(3, before.Length);
            EngineDriver.Tap(Scenes.Find("UI/DevMenu/LevelUpAllCats"));
            Assert.Equal(before.Select(l => l + 1), Resolve<WorldManager>().GetAllCats().Select(c => c.Level));
        }

        [Fact]
        public void XpGiftRaisesTheLevelCreditsItsRewardsMovesTheEdgeAndQueuesTheBanner()
        {
            EngineDriver.Run(1f);
            InventoryManager inventory = Resolve<InventoryManager>();
            long sc = inventory.GetCurrency(Currency.SC);
            // 50 XP is not enough to leave level 1, so no banner opens.
            inventory.ModifyCurrency(Currency.XP, 50);
            EngineDriver.Run(1f);
            Assert.Equal(1, inventory.GetPlayerLevel());
            Assert.False(Scenes.Find("UI/ModalDialogues/LevelUp").activeSelf);

            // The XP gift reaches level 5. SC grows by 10 + 20 + 30 + 50 = 110, one reward for
            // each of levels 2 to 5.
            EngineDriver.Tap(Scenes.Find("UI/DevMenu/GiveXPButton"));
            EngineDriver.Run(3f);
            Assert.Equal(5, inventory.GetPlayerLevel());
            Assert.Equal(sc + 10 + 20 + 30 + 50, inventory.GetCurrency(Currency.SC));
            // The banner on screen is for level 2, so level-up banners queue in order rather than
            // showing only the latest.
            Assert.Equal("LEVEL 2", TextAt("UI/ModalDialogues/LevelUp/Container/Level"));
            Assert.Equal("1 HC", TextAt("UI/ModalDialogues/LevelUp/Container/Boxes/Box2/ItemName"));
            // The world edge states its unlock level. Reaching level 10 hides that lock canvas.
            Assert.Equal("Unlocks at level 10", TextAt("World/WorldBoundary/LockBehaviour/Canvas/LevelText"));
            inventory.ModifyCurrency(Currency.XP, 10000);
            Assert.Equal(10, inventory.GetPlayerLevel());
            Assert.False(Scenes.Find("World/WorldBoundary/LockBehaviour/Canvas").activeSelf);
        }

        [Fact]
        public void DevMenuStaysHiddenWithoutDeveloperFeatures()
        {
            // Reloads with false passed to the project context; the dev menu then stays inactive.
            EngineDriver.Reset();
            Scenes.LoadProjectContext(false);
            Scenes.LoadGame();
            EngineDriver.Run(0.5f);
            Assert.False(Scenes.Find("UI/DevMenu").activeSelf);
        }

        [Fact]
        public void InventorySurvivesASaveAndResetsAnOldDay()
        {
            EngineDriver.Run(0.5f);
            InventoryManager inventory = Resolve<InventoryManager>();
            inventory.ModifyCurrency(Currency.HC, 7);
            inventory.ModifyCurrency(Currency.EventCurrency, 3);
            // Items[1] is the item checked below as ITEM_002.
            inventory.ModifyItem(Resolve<DataManager>().CatUpgradeItemDB.Items[1], 4);
            Resolve<WorldManager>().GetInventory().CurrentDay = DateTime.Today.AddDays(-1);
            GameLoadManager gameLoad = Resolve<GameLoadManager>();
            // Saves with yesterday as the current day. The later +100 to ITEM_002 happens after
            // the save, so loading discards it.
            gameLoad.SaveWorld();
            Resolve<WorldManager>().GetInventory().ModifyItem("ITEM_002", 100);

            // Loading keeps HC and items, resets event currency to 0 because the saved day is old,
            // clears ITEM_001 and sets the day to today.
            gameLoad.LoadWorld();
            Assert.Equal(7, inventory.GetCurrency(Currency.HC));
            Assert.Equal(0, inventory.GetCurrency(Currency.EventCurrency));
            Assert.Equal(4, inventory.GetCatUpgradeItemQuantityForID("ITEM_002"));
            Assert.Equal(0, inventory.GetCatUpgradeItemQuantityForID("ITEM_001"));
            Assert.Equal(DateTime.Today, Resolve<WorldManager>().GetInventory().CurrentDay);
        }

        [Fact]
        public void InventoryKeepsTodayLetsCurrencyGoNegativeAndInitialisingWipesCounts()
        {
            // A 9:00 time today survives a JsonUtility round trip unchanged.
            var saved = new InventoryInstance { CurrentDay = DateTime.Today.AddHours(9) };
            // SC may go negative: -3 is stored as is.
            saved.ModifyCurrency(Currency.SC, -3);
            saved.ModifyItem("ITEM_001", 5);
            // Initialising sets ITEM_001 from 5 back to 0 and adds a key for ITEM_002.
            saved.InitializeInventory(Resolve<DataManager>().CatUpgradeItemDB.Items);
            InventoryInstance loaded = JsonUtility.FromJson<InventoryInstance>(JsonUtility.ToJson(saved));
            Assert.Equal(DateTime.Today.AddHours(9), loaded.CurrentDay);
            Assert.Equal(-3, loaded.SC);
            Assert.Equal(0, loaded.GetItemAmount("ITEM_001"));
            Assert.True(loaded.UpgradeItemsDictionary.ContainsKey("ITEM_002"));
        }

        [Fact]
        public void RarityStepsClampAndFurnitureTypesHaveColours()
        {
            // Upgrade and Downgrade move one rarity step and stay put at the ends.
            Assert.Equal(ItemRarity.Epic, ItemRarityHelper.Upgrade(ItemRarity.Rare));
            Assert.Equal(ItemRarity.Legendary, ItemRarityHelper.Upgrade(ItemRarity.Legendary));
            Assert.Equal(ItemRarity.Common, ItemRarityHelper.Downgrade(ItemRarity.Uncommon));
            Assert.Equal(ItemRarity.Common, ItemRarityHelper.Downgrade(ItemRarity.Common));
            Assert.Equal(Color.green, FurnitureTypeHelper.GetColor(FurnitureType.Rug));
            // An undefined FurnitureType value falls back to black.
            Assert.Equal(Color.black, FurnitureTypeHelper.GetColor((FurnitureType)99));
        }
    }
}
