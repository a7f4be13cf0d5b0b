/*
 * Resolves game icons and artwork to Unity Sprite objects from several sources: fixed tables that
 * map currencies and icon kinds to a folder-and-name pair, asset bundles read through a
 * SpriteStorage wrapper, and paths under Resources taken from the cat-upgrade and furniture
 * databases or built from a hint name. The tables are readonly fields filled when the object is
 * created. Data lookups go through the DataManager given to the constructor. The event currency's
 * sprite name depends on the IGEventManager's current state, so the same call can return different
 * names as events start and end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CatCafe.UI;
using CatCafe.Interfaces;
using CatCafe.Instances;
using CatCafe.Data;
using CatCafe.Enums;
using System.IO;

namespace CatCafe.Managers
{
    /// <summary>
    /// Built with an ordinary constructor rather than field injection, so both managers must be
    /// supplied when it is created; it keeps no sprite cache of its own, so each call loads or
    /// builds its sprite again.
    /// </summary>
    public class SpriteResourceManager
    {
        /// <summary>
        /// Maps a currency to the icon kind for its generic icon; RealCurrency and XP both map to
        /// IconSpriteType.XP. A currency with no entry here, such as EventCurrency, makes an
        /// indexer read throw KeyNotFoundException, so use TryGetValue for such currencies.
        /// </summary>
        readonly IDictionary<Currency, IconSpriteType> CurrencyToSpriteType = new Dictionary<Currency, IconSpriteType> {
            { Currency.RealCurrency, IconSpriteType.XP    },
            { Currency.Hearts      , IconSpriteType.Hearts  },
            { Currency.Tokens      , IconSpriteType.Tokens  },
            { Currency.HC          , IconSpriteType.HC      },
            { Currency.KittenCurrency , IconSpriteType.KittenCurrency},
            { Currency.SC          , IconSpriteType.SC      },
            { Currency.XP          , IconSpriteType.XP      },
        };

        /// <summary>
        /// Each list holds six tier icons at indices 0 to 5, and index n resolves through
        /// SpriteToAtlas to the sprite numbered n+1; e.g. Tokens at index 2 gives ShopTokens2,
        /// which maps to ("Currencies", "Token_03"). Only SC, Tokens and HC have tier lists.
        /// </summary>
        public readonly IDictionary<Currency, List<IconSpriteType>> CurrencyToTieredShopSpriteType = new Dictionary<Currency, List<IconSpriteType>> {
            { Currency.SC          , new List<IconSpriteType>() { IconSpriteType.ShopFish0, IconSpriteType.ShopFish1,  IconSpriteType.ShopFish2,  IconSpriteType.ShopFish3,  IconSpriteType.ShopFish4,  IconSpriteType.ShopFish5} },
            { Currency.Tokens      , new List<IconSpriteType>() { IconSpriteType.ShopTokens0, IconSpriteType.ShopTokens1,  IconSpriteType.ShopTokens2,  IconSpriteType.ShopTokens3,  IconSpriteType.ShopTokens4, IconSpriteType.ShopTokens5} },
            { Currency.HC          , new List<IconSpriteType>() { IconSpriteType.ShopHC0, IconSpriteType.ShopHC1,  IconSpriteType.ShopHC2,  IconSpriteType.ShopHC3,  IconSpriteType.ShopHC4, IconSpriteType.ShopHC5} },
        };

        /// <summary>
        /// Maps each icon kind to the pair given to SpriteToAtlasStorage: a first string naming a
        /// folder or atlas, such as "HUD" or "Sprites/Currencies", and the sprite name inside it.
        /// Several highlighted HUD states share "Back_Icon", and FurnitureInventory and
        /// FurnitureIcon share "Furniture_Icon", so different keys can resolve to the same art. The
        /// shop tier entries use "Currencies" where the base currency icons use
        /// "Sprites/Currencies", so changing one group's location does not move the other.
        /// </summary>
        public readonly IDictionary<IconSpriteType, SpriteToAtlasStorage> SpriteToAtlas = new Dictionary<IconSpriteType, SpriteToAtlasStorage> {
            { IconSpriteType.HC,                                 new SpriteToAtlasStorage("Sprites/Currencies", "KittyKash") },
            { IconSpriteType.SC,                                 new SpriteToAtlasStorage("Sprites/Currencies", "FishCoin") },
            { IconSpriteType.Tokens,                             new SpriteToAtlasStorage("Sprites/Currencies", "Token") },
            { IconSpriteType.Hearts,                             new SpriteToAtlasStorage("Sprites/Currencies", "Heart") },
            { IconSpriteType.XP,                                 new SpriteToAtlasStorage("Sprites/Currencies", "LevelStar") },
            { IconSpriteType.HeartHUD,                           new SpriteToAtlasStorage("Sprites/Currencies", "HeartHUD") },
            { IconSpriteType.BonusHeart,                         new SpriteToAtlasStorage("Sprites/Currencies", "HeartOrange") },
            { IconSpriteType.NoteCard,                           new SpriteToAtlasStorage("Sprites/Currencies", "Harvest_Card") },
            { IconSpriteType.NoteCardFG,                         new SpriteToAtlasStorage("Sprites/Currencies", "Harvest_CardFG") },
            { IconSpriteType.EventCurrencyIcon,                  new SpriteToAtlasStorage("Sprites/Currencies", "EventCurrency") },
            { IconSpriteType.DeliveryStartOpening,               new SpriteToAtlasStorage("HUD", "Basket_Icon_Empty") },
            { IconSpriteType.DeliveryReady,                      new SpriteToAtlasStorage("HUD", "Basket_Icon_Max") },
            { IconSpriteType.DeliveryQueueEmpty,                 new SpriteToAtlasStorage("HUD", "Basket_Icon") },
            { IconSpriteType.DeliveryStartOpeningHighlighted,    new SpriteToAtlasStorage("HUD", "Back_Icon") },
            { IconSpriteType.DeliveryQueueFullHighlighted,       new SpriteToAtlasStorage("HUD", "Back_Icon") },
            { IconSpriteType.DeliveryQueueEmptyHighlighted,      new SpriteToAtlasStorage("HUD", "Back_Icon") },
            { IconSpriteType.KittenEventActive,                  new SpriteToAtlasStorage("HUD", "KittenFace_Active") },
            { IconSpriteType.KittenEventNormal,                  new SpriteToAtlasStorage("HUD", "KittenFace_Default") },
            { IconSpriteType.CatInventoryNormal,                 new SpriteToAtlasStorage("HUD", "Cat_Icon") },
            { IconSpriteType.CatInventoryAlert,                  new SpriteToAtlasStorage("HUD", "Cat_Icon_New") },
            { IconSpriteType.CatInventoryNormalHighlighted,      new SpriteToAtlasStorage("HUD", "Back_Icon") },
            { IconSpriteType.CatInventoryAlertHighlighted,       new SpriteToAtlasStorage("HUD", "Back_Icon") },
            { IconSpriteType.ToDoIconNormal,                     new SpriteToAtlasStorage("HUD", "Goal_Icon") },
            { IconSpriteType.ToDoIconAlert,                      new SpriteToAtlasStorage("HUD", "Goal_Icon_New") },
            { IconSpriteType.ToDoIconNormalHighlighted,          new SpriteToAtlasStorage("HUD", "Back_Icon") },
            { IconSpriteType.ToDoIconAlertHighlighted,           new SpriteToAtlasStorage("HUD", "Back_Icon") },
            { IconSpriteType.ShopIconNormal,                     new SpriteToAtlasStorage("HUD", "Shop_Icon") },
            { IconSpriteType.ShopIconAlert,                      new SpriteToAtlasStorage("HUD", "Shop_Icon_New") },
            { IconSpriteType.ShopIconNormalHighlighted,          new SpriteToAtlasStorage("HUD", "Back_Icon") },
            { IconSpriteType.ShopIconAlertHighlighted,           new SpriteToAtlasStorage("HUD", "Back_Icon") },
            { IconSpriteType.FurnitureInventoryIn,               new SpriteToAtlasStorage("HUD", "Furniture_Icon_In") },
            { IconSpriteType.FurnitureInventory,                 new SpriteToAtlasStorage("HUD", "Furniture_Icon") },
            { IconSpriteType.FurnitureIcon,                      new SpriteToAtlasStorage("HUD", "Furniture_Icon") },
            { IconSpriteType.BackIcon,                           new SpriteToAtlasStorage("HUD", "Back_Icon") },
            { IconSpriteType.WoodenCrate,                        new SpriteToAtlasStorage("Sprites/Customisations/Decos/Misc", "FURN_015") },
            { IconSpriteType.ThoughtBubble3,                     new SpriteToAtlasStorage("ThoughtBubbles", "ThoughtBubble_3") },
            { IconSpriteType.ThoughtBubble2,                     new SpriteToAtlasStorage("ThoughtBubbles", "ThoughtBubble_2") },
            { IconSpriteType.ThoughtBubble1,                     new SpriteToAtlasStorage("ThoughtBubbles", "ThoughtBubble_1") },
            { IconSpriteType.Attention,                          new SpriteToAtlasStorage("ThoughtBubbles", "AttentionIcon") },
            { IconSpriteType.CatnipEvent,                        new SpriteToAtlasStorage("HUD", "CatnipEventIcon") },
            { IconSpriteType.MatatabiEvent,                      new SpriteToAtlasStorage("HUD", "MatatabiEventIcon") },
            { IconSpriteType.LeavesEvent,                        new SpriteToAtlasStorage("HUD", "LeavesEventIcon") },
            { IconSpriteType.PaperBallEvent,                     new SpriteToAtlasStorage("HUD", "PaperEventIcon") },
            { IconSpriteType.BonusTokenEvent,                    new SpriteToAtlasStorage("HUD", "TokenEventIcon") },
            { IconSpriteType.BonusFishEvent,                     new SpriteToAtlasStorage("HUD", "FishEventIcon") },
            { IconSpriteType.IconHelp,                           new SpriteToAtlasStorage("Goal", "Icon_Help") },
            { IconSpriteType.DeliveryBasketCommon,               new SpriteToAtlasStorage("HUD", "Basket_Common") },
            { IconSpriteType.DeliveryBasketUncommon,             new SpriteToAtlasStorage("HUD", "Basket_Uncommon") },
            { IconSpriteType.DeliveryBasketRare,                 new SpriteToAtlasStorage("HUD", "Basket_Rare") },
            { IconSpriteType.DeliveryBasketEpic,                 new SpriteToAtlasStorage("HUD", "Basket_Epic") },
            { IconSpriteType.DeliveryBasketLegendary,            new SpriteToAtlasStorage("HUD", "Basket_Legendary") },
            { IconSpriteType.DeliveryBasketCommonFront,          new SpriteToAtlasStorage("HUD", "Basket_Common_Front") },
            { IconSpriteType.DeliveryBasketUncommonFront,        new SpriteToAtlasStorage("HUD", "Basket_Uncommon_Front") },
            { IconSpriteType.DeliveryBasketRareFront,            new SpriteToAtlasStorage("HUD", "Basket_Rare_Front") },
            { IconSpriteType.DeliveryBasketEpicFront,            new SpriteToAtlasStorage("HUD", "Basket_Epic_Front") },
            { IconSpriteType.DeliveryBasketLegendaryFront,       new SpriteToAtlasStorage("HUD", "Basket_Legendary_Front") },
            { IconSpriteType.ShopFish0,                          new SpriteToAtlasStorage("Currencies", "Fish_01") },
            { IconSpriteType.ShopFish1,                          new SpriteToAtlasStorage("Currencies", "Fish_02") },
            { IconSpriteType.ShopFish2,                          new SpriteToAtlasStorage("Currencies", "Fish_03") },
            { IconSpriteType.ShopFish3,                          new SpriteToAtlasStorage("Currencies", "Fish_04") },
            { IconSpriteType.ShopFish4,                          new SpriteToAtlasStorage("Currencies", "Fish_05") },
            { IconSpriteType.ShopFish5,                          new SpriteToAtlasStorage("Currencies", "Fish_06") },
            { IconSpriteType.ShopHC0,                            new SpriteToAtlasStorage("Currencies", "Kittykash_01") },
            { IconSpriteType.ShopHC1,                            new SpriteToAtlasStorage("Currencies", "Kittykash_02") },
            { IconSpriteType.ShopHC2,                            new SpriteToAtlasStorage("Currencies", "Kittykash_03") },
            { IconSpriteType.ShopHC3,                            new SpriteToAtlasStorage("Currencies", "Kittykash_04") },
            { IconSpriteType.ShopHC4,                            new SpriteToAtlasStorage("Currencies", "Kittykash_05") },
            { IconSpriteType.ShopHC5,                            new SpriteToAtlasStorage("Currencies", "Kittykash_06") },
            { IconSpriteType.ShopTokens0,                        new SpriteToAtlasStorage("Currencies", "Token_01") },
            { IconSpriteType.ShopTokens1,                        new SpriteToAtlasStorage("Currencies", "Token_02") },
            { IconSpriteType.ShopTokens2,                        new SpriteToAtlasStorage("Currencies", "Token_03") },
            { IconSpriteType.ShopTokens3,                        new SpriteToAtlasStorage("Currencies", "Token_04") },
            { IconSpriteType.ShopTokens4,                        new SpriteToAtlasStorage("Currencies", "Token_05") },
            { IconSpriteType.ShopTokens5,                        new SpriteToAtlasStorage("Currencies", "Token_06") },
            { IconSpriteType.SinglePawPrint,                     new SpriteToAtlasStorage("Minigames", "Paw_Single") },
            { IconSpriteType.SinglePawPrint_LowRes,              new SpriteToAtlasStorage("Minigames", "Paw_Single_LowRes") },
            { IconSpriteType.CoffeeSpillBig,                     new SpriteToAtlasStorage("Minigames", "SpillBig") },
            { IconSpriteType.CoffeeSpillBig_LowRes,              new SpriteToAtlasStorage("Minigames", "SpillBig_LowRes") },
            { IconSpriteType.CoffeeSpillSmall,                   new SpriteToAtlasStorage("Minigames", "SpillSmall") },
            { IconSpriteType.CoffeeSpillSmall_LowRes,            new SpriteToAtlasStorage("Minigames", "SpillSmall_LowRes") },
            { IconSpriteType.EnvironmentSpill,                   new SpriteToAtlasStorage("Minigames", "EnvSpill") },
            { IconSpriteType.CatNew,                             new SpriteToAtlasStorage("HUD", "CatNew") },
        };
        /// <summary>
        /// Source of the upgrade-item and furniture databases read by the lookup methods below.
        /// </summary>
        private DataManager _dataManager;
        /// <summary>
        /// Asked, on each event-currency name request, whether an event is running and which one.
        /// </summary>
        private IGEventManager _igEventManager;

        /// <summary>
        /// Both references are stored as given and not checked for null, so a null manager only
        /// fails later, when a method that uses it is called.
        /// </summary>
        public SpriteResourceManager(DataManager dataManager, IGEventManager igEventManager) {
            _dataManager = dataManager;
            _igEventManager = igEventManager;
        }

        /// <summary>
        /// Returns a sprite for a bundle and sprite name and never returns null: a missing sprite
        /// is logged and replaced with a placeholder, so callers cannot tell a miss from a hit by
        /// checking the result for null.
        /// </summary>
        public Sprite LoadSpriteFromBundle(string bundle, string spriteName) {
            Sprite resultSprite = null;
            // The SpriteStorage wrapper does the bundle lookup; this method only reads its Sprite
            // property.
            SpriteStorage bundleSprite = new SpriteStorage(bundle, spriteName);
            resultSprite = bundleSprite.Sprite;
            // The log uses a rich-text colour tag so misses show red in the Console, with the
            // message formed as bundle/spriteName, e.g. "HUD/Cat_Icon".
            if (resultSprite == null) {
                Debug.LogFormat("<color=red>Sprite doesn't exist {0}/{1}</color>", bundle, spriteName);
                // The placeholder is built on a new 1x1 Texture2D with a default Rect (zero
                // position and size) and a pivot at Vector2.zero; each miss creates a new texture
                // and sprite object.
                resultSprite = Sprite.Create(new Texture2D(1, 1), new Rect(), Vector2.zero);
            }
            return resultSprite;
        }

        /// <summary>
        /// Loads straight from a Resources-relative path with no fallback: Resources.Load returns
        /// null when no Sprite exists at spritePath, and that null goes back to the caller, unlike
        /// with LoadSpriteFromBundle.
        /// </summary>
        public Sprite LoadSprite(string spritePath) {
            return Resources.Load<Sprite>(spritePath);
        }

        /// <summary>
        /// Returns a sprite name, not a Sprite; the fixed names match the names listed under
        /// "Sprites/Currencies" in SpriteToAtlas for the same currencies, e.g. SC gives "FishCoin"
        /// and XP gives "LevelStar".
        /// </summary>
        public string GetCurrencySpriteName(Currency currency) {
            switch (currency) {
                // Event currency is the only case whose answer depends on runtime state; it is
                // passed on to the active-event lookup.
                case Currency.EventCurrency:
                    return GetSpriteForCurrentlyActiveEvent();
                case Currency.HC:
                    return "KittyKash";
                case Currency.Hearts:
                    return "Heart";
                case Currency.SC:
                    return "FishCoin";
                case Currency.Tokens:
                    return "Token";
                case Currency.XP:
                    return "LevelStar";
                // Any currency without its own case, such as KittenCurrency or RealCurrency, falls
                // back to the heart icon name.
                default:
                    return "Heart";
            }
        }

        /// <summary>
        /// Gives the running event's image path, or a fixed catnip item name whenever no event is
        /// active.
        /// </summary>
        public string GetSpriteForCurrentlyActiveEvent() {
            // ActiveIGEvent is only read after EventIsActive reports true, so no event object is
            // needed when nothing is running.
            if (_igEventManager.EventIsActive) {
                return _igEventManager.ActiveIGEvent.EventImagePath;
            } else {
                return "EventItem_Catnip";
            }
        }
       
        /// <summary>
        /// The ID must exist; otherwise GetByID yields null and reading Path throws a
        /// NullReferenceException.
        /// </summary>
        public Sprite GetSpriteForUpgradeItemID(string itemID) {
            var catUpgradeItemData = _dataManager.CatUpgradeItemDB.GetByID(itemID);
            // Path is passed to Resources.Load as is, so it must be relative to a Resources folder
            // and have no file extension.
            var path = catUpgradeItemData.Path;
            return Resources.Load<Sprite>(path);
        }

        /// <summary>
        /// Follows the same steps as the upgrade lookup but reads the furniture record's
        /// PreviewResourcePath; the result is null when Resources finds no sprite at that path.
        /// </summary>
        public Sprite GetPreviewSpriteForFurnitureID(string furnitureID) {
            var furnitureData = _dataManager.FurnitureDB.GetByID(furnitureID);
            var path = furnitureData.PreviewResourcePath;
            return Resources.Load<Sprite>(path);
        }

        public Sprite GetSpriteForGoalHelpSpriteName(string goalHelpSpriteName) {
            // The name is appended unchanged, e.g. "Arrow" becomes "Sprites/Hints/Arrow", so it
            // must not start with a slash or carry a file extension.
            string path = "Sprites/Hints/" + goalHelpSpriteName;
            return Resources.Load<Sprite>(path);
        }
    }
}
