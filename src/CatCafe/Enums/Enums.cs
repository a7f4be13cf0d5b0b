namespace CatCafe.Enums
{
	/// <summary>
	/// Values run 0, 1, 2… with no gaps; ItemRarityHelper relies on that.
	/// </summary>
	public enum ItemRarity { Common, Uncommon, Rare, Epic, Legendary }

	/// <summary>
	/// ResourceManager turns these into currency sprite names through SpriteResourceManager.
	/// </summary>
	public enum Currency { SC, HC, Tokens, Hearts, KittenCurrency, XP, EventCurrency, RealCurrency }

	public enum ItemType { GenericCurrency }

	/// <summary>
	/// Names are used verbatim as trait sprite names and in localization keys, so renaming a value
	/// changes both.
	/// </summary>
	public enum CatTrait { Friendly, Curious, Shy }

	public enum PersonalityType { Introvert, Extrovert, Ambivert }

	public enum StarSign { Aries, Taurus, Gemini, Cancer, Leo, Virgo, Libra, Scorpio, Sagittarius, Capricorn, Aquarius, Pisces }

	/// <summary>
	/// Each value has a boy list and a girl list in DataManager, so five values need ten lists.
	/// </summary>
	public enum Ethnicity { America, China, Ethiopia, India, Norway }

	public enum DeliveryType { Normal }

	public enum FurnitureType { Normal, Rug, Wall, FloorObject }

	public enum ShelfItemType { }

	public enum GoalType { Collect, Photo }

	/// <summary>
	/// The stop button sends None.
	/// </summary>
	public enum MinigameType { None, Brush, Drink, Pawprints, Salad, Sundae, Smoothie, Ad, Waffle, CatTreat, CatToy, ThrowCatTreat }

	public enum MovementType { }

	public enum TimedEventType { KittenEvent }

	/// <summary>
	/// These are the keys of World.EventCounts. CustomerInteraction doubles as the total
	/// interaction count.
	/// </summary>
	public enum TrackedEvent { AdoptCat, CatLevelUp, TopupCatItems, PostGDPR, BioOpened, CustomerInteraction }

	public enum AudioEvent { CustomerEnter, CustomerExit, GoalSuccess, LevelUp, NewCat, UpgradeCat, SlideInShort, SlideOutShort }

	/// <summary>
	/// Notification, and any value without a case in ModalDialogueController.GetPanel, shows in the
	/// notification panel.
	/// </summary>
	public enum ModalDialogueType { Notification, Error, LevelUp, CustomerBio, VIPCustomerBio, ErrorViewer, GoalHelper, FirstTimePlaying, RatePrompt, RatePromptStage2, SnapshotShare, PurchaseMoreCurrency }

	public enum CatAction { Unsure, Wait, MoveToPoint, Sleep, UpOnSurface, ScratchPost, InteractWithCustomer, Retreat, Disabled }

	public enum AnimationMode
	{
		Idle, Unsure, Walking, Running, Sitting_Floor, Sitting_Couch, Scratching, Sleeping, Hiding, Sneaking,
		Jumping_Up, Jumping_Down, Dragging, Carrying, Sad, Entering, Conversing, Interacting, Excited,
		WaitForKitten, Laughing, Waiting, Wait_No_Pre, Interacting_Kitten_A, Interacting_Kitten_B,
		Interacting_Kitten_C, Leaving, Stand_Look_Down, Floor_Sit_Look_Down, Chair_Sit_Look_Down
	}

	/// <summary>
	/// GetSpriteFromEnum indexes SpriteToAtlas with these values, so every value in use needs an
	/// entry there.
	/// </summary>
	public enum IconSpriteType
	{
		SC, HC, Tokens, Hearts, XP, KittenCurrency, HeartHUD, BonusHeart, NoteCard, NoteCardFG, EventCurrencyIcon,
		DeliveryStartOpening, DeliveryReady, DeliveryQueueEmpty, DeliveryStartOpeningHighlighted,
		DeliveryQueueFullHighlighted, DeliveryQueueEmptyHighlighted, KittenEventActive, KittenEventNormal,
		CatInventoryNormal, CatInventoryAlert, CatInventoryNormalHighlighted, CatInventoryAlertHighlighted,
		ToDoIconNormal, ToDoIconAlert, ToDoIconNormalHighlighted, ToDoIconAlertHighlighted,
		ShopIconNormal, ShopIconAlert, ShopIconNormalHighlighted, ShopIconAlertHighlighted,
		FurnitureInventoryIn, FurnitureInventory, FurnitureIcon, BackIcon, WoodenCrate,
		ThoughtBubble1, ThoughtBubble2, ThoughtBubble3, Attention, IconHelp,
		CatnipEvent, MatatabiEvent, LeavesEvent, PaperBallEvent, BonusTokenEvent, BonusFishEvent,
		DeliveryBasketCommon, DeliveryBasketUncommon, DeliveryBasketRare, DeliveryBasketEpic, DeliveryBasketLegendary,
		DeliveryBasketCommonFront, DeliveryBasketUncommonFront, DeliveryBasketRareFront, DeliveryBasketEpicFront,
		DeliveryBasketLegendaryFront,
		ShopFish0, ShopFish1, ShopFish2, ShopFish3, ShopFish4, ShopFish5,
		ShopHC0, ShopHC1, ShopHC2, ShopHC3, ShopHC4, ShopHC5,
		ShopTokens0, ShopTokens1, ShopTokens2, ShopTokens3, ShopTokens4, ShopTokens5,
		SinglePawPrint, SinglePawPrint_LowRes, CoffeeSpillBig, CoffeeSpillBig_LowRes, CoffeeSpillSmall,
		CoffeeSpillSmall_LowRes, EnvironmentSpill, CatNew
	}
}
