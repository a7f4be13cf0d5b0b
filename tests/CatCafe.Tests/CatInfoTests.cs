/*
 * Opens the cat info panel from the first inventory card, presses its buttons through
 * Program.Call, and checks what changes in the cat, the inventory and the panel. The cases cover
 * showing and closing, upgrading or adopting, topping up items, and the heart meter. OpenFirstCat
 * and LevelOneCat build the starting state; LevelOneCat adopts CAT_003, then grants SC, hearts and
 * every upgrade item before opening the panel again. In the numbers the cases rely on, a level-1
 * upgrade costs 40 SC and two of each item and needs 20 hearts. ITEM_001 tops up at 10 SC each (5
 * when the shop lists it) and ITEM_002 at 20.
 */
using System.Linq;
using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;
using CatCafe.UI.CatInfo;
using CatCafe.UI.CatInventory;
using CatCafe.UI.Effects;
using CatCafe.UIControllers;
using Talbefen.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CatCafe.Tests
{
    /// <summary>Open and close cat info, upgrade or adopt, top up items, heart meter.</summary>
    public class CatInfoTests : GameTest
    {
        const string Info = "UI/CatInfo";

        InventoryManager Inventory => Resolve<InventoryManager>();
        long SC => Inventory.GetCurrency(Currency.SC);
        long Item(string id) => Inventory.GetCatUpgradeItemQuantityForID(id);

        /// <summary>
        /// Invokes the named handler on the panel's button at that scene path.
        /// </summary>
        static void Upgrade() => Program.Call(Info + "/UpgradeButton", "CatInfoUpgradeCatButton.UpgradeCat");
        static void TopUp() => Program.Call(Info + "/GetItemsButton", "CatInfoGetItemsButton.TopUpItems");
        /// <summary>
        /// Texts of every floating text under UI, read to see which refusal message appeared.
        /// </summary>
        static string[] FloatyTexts() => Scenes.Find("UI").GetComponentsInChildren<FloatyTextBehaviour>().Select(f => f.Text).ToArray();

        /// <summary>The first game's CAT_003 on the first card, its info panel opened from the card.</summary>
        CatInstance OpenFirstCat()
        {
            EngineDriver.Run(1f);
            Resolve<CatInventoryController>().ShowMenu();
            Program.Call("UI/CatInventory/CatCard0", "CatInfoOpenButton.OpenCatInfo");
            // _catInstance on the panel is the cat that the card opened.
            return Scenes.Find(Info).GetComponent<CatInfoContainer>()._catInstance;
        }

        /// <summary>CAT_003 adopted (level 1), with the SC, hearts and items given.</summary>
        CatInstance LevelOneCat(long sc, long hearts, long items)
        {
            CatInstance cat = OpenFirstCat();
            // This upgrade adopts the level-0 cat, leaving it at level 1 before the grants.
            Upgrade();
            Inventory.ModifyCurrency(Currency.SC, sc);
            cat.IncrementTotalHeartsEarned(hearts);
            foreach (CatUpgradeItemData item in Resolve<DataManager>().CatUpgradeItemDB.Items) Inventory.ModifyItem(item, items);
            Program.Call("UI/CatInventory/CatCard0", "CatInfoOpenButton.OpenCatInfo");
            return cat;
        }

        [Fact]
        public void OpenCatInfoShowsTheCardsCatAndACardWithoutOneDoesNothing()
        {
            EngineDriver.Run(1f);
            Resolve<CatInventoryController>().ShowMenu();
            // CatCard1 holds no cat in the first game, so its open call leaves the panel inactive.
            Program.Call("UI/CatInventory/CatCard1", "CatInfoOpenButton.OpenCatInfo");
            Assert.False(Scenes.Find(Info).activeSelf);

            Program.Call("UI/CatInventory/CatCard0", "CatInfoOpenButton.OpenCatInfo");
            EngineDriver.Run(0.5f);
            Assert.True(Resolve<CatInfoController>().IsShowing);
            Assert.Equal(Vector3.one, Scenes.Find(Info).transform.localScale);
            Assert.Equal("CAT_003", Scenes.Find(Info).GetComponent<CatInfoContainer>()._catInstance.ItemID);
            // The panel shows LEVEL 0 for the cat that is not yet adopted.
            Assert.Equal("LEVEL 0", TextAt(Info + "/Level"));
        }

        [Fact]
        public void CloseCatInfoAnimatesOutAndResetsTheInventoryAndTheBackKeyCloses()
        {
            OpenFirstCat();
            EngineDriver.Run(0.5f);
            CatInventoryCards card = Scenes.Find("UI/CatInventory/CatCard0").GetComponent<CatInventoryCards>();
            // The card's instance is cleared, so the close handler can be seen resetting it to
            // CAT_003.
            card.ItemInstance = null;
            Program.Call(Info + "/CloseButton", "CatInfoCloseButton.CloseCatInfo");
            Assert.Equal("CAT_003", card.ItemInstance.ItemID);
            // 0.15 s into closing, the panel is still active and partway scaled down. By 0.65 s it
            // is inactive and the controller no longer reports showing.
            EngineDriver.Run(0.15f);
            Assert.True(Scenes.Find(Info).activeSelf);
            Assert.InRange(Scenes.Find(Info).transform.localScale.x, 0.01f, 0.99f);
            EngineDriver.Run(0.5f);
            Assert.False(Scenes.Find(Info).activeSelf);
            Assert.False(Resolve<CatInfoController>().IsShowing);

            Program.Call("UI/CatInventory/CatCard0", "CatInfoOpenButton.OpenCatInfo");
            EngineDriver.Run(0.5f);
            // The Escape key closes a reopened panel the same way.
            EngineDriver.PressKey(KeyCode.Escape);
            EngineDriver.Run(0.5f);
            Assert.False(Scenes.Find(Info).activeSelf);
        }

        [Fact]
        public void UpgradeAdoptsALevelZeroCatThenRaisesALevelOneCatForItsCost()
        {
            CatInstance cat = OpenFirstCat();
            // At level 0 the upgrade adopts: the cat reaches level 1, gains a world behaviour,
            // leaves SC at 0, and counts one AdoptCat event.
            Upgrade();
            Assert.Equal(1, cat.Level);
            Assert.NotNull(cat.Behaviour);
            Assert.Equal(0, SC);
            Assert.Equal(1, Resolve<WorldManager>().GetEventCount(TrackedEvent.AdoptCat));

            // Grants for the level-1 upgrade are 100 SC, 25 hearts and 3 of each item. The upgrade
            // takes 40 SC (100 to 60) and two of each item (3 to 1), sets HeartsForLevel to 0, and
            // adds 40 XP shown as a CollectibleXP pickup.
            Inventory.ModifyCurrency(Currency.SC, 100);
            cat.IncrementTotalHeartsEarned(25);
            foreach (CatUpgradeItemData item in Resolve<DataManager>().CatUpgradeItemDB.Items) Inventory.ModifyItem(item, 3);
            long xp = Inventory.GetCurrency(Currency.XP);
            Upgrade();
            EngineDriver.Run(1f);
            Assert.Equal(2, cat.Level);
            Assert.Equal(60, SC);
            Assert.Equal(1, Item("ITEM_001"));
            Assert.Equal(1, Item("ITEM_002"));
            Assert.Equal(0, cat.HeartsForLevel);
            Assert.Equal(xp + 40, Inventory.GetCurrency(Currency.XP));
            Assert.NotNull(GameObject.Find("CollectibleXP"));
            Assert.Equal("LEVEL 2", TextAt(Info + "/Level"));
        }

        [Fact]
        public void UpgradeWithTooFewItemsNamesThemAndChangesNothing()
        {
            // One of each item is below the two needed, so the upgrade is refused with a floating
            // message, and SC, items and hearts stay as they were.
            CatInstance cat = LevelOneCat(100, 25, 1);
            Upgrade();
            EngineDriver.Run(0.1f);
            Assert.Contains("Not enough items", FloatyTexts());
            Assert.Equal(1, cat.Level);
            Assert.Equal(100, SC);
            Assert.Equal(1, Item("ITEM_001"));
            Assert.Equal(25, cat.HeartsForLevel);
        }

        [Fact]
        public void UpgradeShortOnlyOfScOffersMoreCurrency()
        {
            // 39 SC is one short of the 40 needed while items and hearts suffice, so the purchase
            // dialog opens with no floating text.
            CatInstance cat = LevelOneCat(39, 20, 2);
            Upgrade();
            EngineDriver.Run(0.5f);
            Assert.True(Scenes.Find("UI/ModalDialogues/PurchaseMoreCurrency").activeSelf);
            Assert.Empty(FloatyTexts());
            Assert.Equal(1, cat.Level);
        }

        [Fact]
        public void TopUpBuysTheMissingItemsOnlyOnASecondTapWithinThePromptTime()
        {
            // Owning one of each, the cat lacks one ITEM_001 at 10 SC and one ITEM_002 at 20; the
            // first tap only asks for confirmation.
            LevelOneCat(100, 0, 1);
            TopUp();
            EngineDriver.Run(0.1f);
            Assert.Contains("Tap again to confirm", FloatyTexts());
            Assert.Equal(1, Item("ITEM_001"));

            // Three seconds later the prompt has lapsed, so this tap only asks again. The tap
            // right after it buys, leaving 100 - 10 - 20 = 70 SC.
            Resolve<TimeManager>().SkipTime(System.TimeSpan.FromSeconds(3));
            TopUp();
            Assert.Equal(1, Item("ITEM_001"));
            TopUp();
            Assert.Equal(2, Item("ITEM_001"));
            Assert.Equal(2, Item("ITEM_002"));
            Assert.Equal(100 - 10 - 20, SC);
        }

        [Fact]
        public void TopUpPaysTheSalePriceWhenTheShopHasTheItem()
        {
            LevelOneCat(100, 0, 0);
            // A shop entry for ITEM_001 brings it to 5 SC each, so with none owned two of each
            // cost 2 × 5 + 2 × 20 = 50.
            Resolve<WorldManager>().World.ShopItems.AddInstance(new ShopItemInstance { ItemID = "ITEM_001" });
            TopUp();
            TopUp();
            Assert.Equal(100 - 2 * 5 - 2 * 20, SC);
            Assert.Equal(2, Item("ITEM_002"));
        }

        [Fact]
        public void TopUpWithTooLittleScNamesItAndASecondTapOffersMoreCurrency()
        {
            // Two of each cost 2 × 10 + 2 × 20 = 60, one more than the 59 held. The first tap
            // names the shortfall, the second opens the purchase dialog, and nothing is bought.
            LevelOneCat(59, 0, 0);
            TopUp();
            EngineDriver.Run(0.1f);
            Assert.Contains("Not enough coins", FloatyTexts());
            TopUp();
            EngineDriver.Run(0.5f);
            Assert.True(Scenes.Find("UI/ModalDialogues/PurchaseMoreCurrency").activeSelf);
            Assert.Equal(59, SC);
            Assert.Equal(0, Item("ITEM_001"));
        }

        [Fact]
        public void TopUpForAMaxLevelCatStopsAtTheLevelGuard()
        {
            CatInstance cat = LevelOneCat(0, 0, 0);
            // At MAX_LEVEL both taps stop before any message or dialog.
            cat.Level = CatManager.MAX_LEVEL;
            TopUp();
            TopUp();
            EngineDriver.Run(0.5f);
            Assert.Empty(FloatyTexts());
            Assert.False(Scenes.Find("UI/ModalDialogues/PurchaseMoreCurrency").activeSelf);
        }

        [Fact]
        public void HeartMeterShowsFillCappedCountAndFullOrPartialLook()
        {
            EngineDriver.Run(1f);
            CatInstance cat = Resolve<WorldManager>().GetAllCats()[0];
            // Level 1 with 10 hearts shows 10 of 20: a half-filled bar in the incomplete colour,
            // with its border and no glow.
            cat.Level = 1;
            cat.IncrementTotalHeartsEarned(10);
            HeartMeter meter = Scenes.Find(Info + "/HeartMeter").GetComponent<HeartMeter>();
            Image Bar(string name) => Scenes.Find(Info + "/HeartMeter/Bar/" + name).GetComponent<Image>();
            Text value = Scenes.Find(Info + "/HeartMeter/HeartValue").GetComponent<Text>();

            meter.SetupHeartMeterWithCatInstance(cat);
            Assert.Equal(0.5f, Bar("Image").fillAmount);
            Assert.Equal("10/20", value.text);
            Assert.Equal(ColourReference.GetColour(ColourEnum.IncompleteBar), Bar("Image").color);
            Assert.True(Bar("Border").enabled);
            Assert.False(Bar("BarGlow").enabled);

            // At 25 hearts the count is capped at 20/20, and the bar turns heart pink and glows,
            // with white text and no border.
            cat.IncrementTotalHeartsEarned(15);
            meter.SetupHeartMeterWithCatInstance(cat);
            Assert.Equal("20/20", value.text);
            Assert.Equal(ColourReference.GetColour(ColourEnum.HeartPink), Bar("Image").color);
            Assert.Equal(Color.white, value.color);
            Assert.False(Bar("Border").enabled);
            Assert.True(Bar("BarGlow").enabled);
        }
    }
}
