// The cat inventory button, the soft guidance hint, the delivery reward window and the dev menu,
// with the children their code looks up by name.
using UnityEngine;
using UnityEngine.UI;
using CatCafe.UI;
using CatCafe.UI.CatInventory;
using CatCafe.UI.Dev;

public static partial class Scenes
{
    /// <summary>
    /// Each name becomes a Button object's name exactly as written, spaces included. It must match
    /// the child that DevMenu looks up.
    /// </summary>
    static readonly string[] DevMenuButtons = {
        "ResetGameButton", "GiveXPButton", "GiveSCButton", "GiveHCButton", "GiveFCButton", "GiveFurnitureButton",
        "GiveHearts", "LevelUpAllCats", "CheatTimeButton", "StopMinigames", "GiveAllCatsButton", "CustomerViewer",
        "ToggleShareIncentive", "StartMiniInteractionButton", "GiveItems", "IntroduceVIPCustomer",
        "TriggerBrushMinigame", "TriggerDrinkMinigame", "TriggerPawprintsMinigame", "TriggerSaladMinigame",
        "TriggerSundaeMinigame", "TriggerSmoothieMinigame", "TriggerAdMinigame", "TriggerWaffleMinigame",
        "TriggerCatTreatMinigame", "TriggerCatToyMinigame", "TriggerThrowCatTreatMinigame", "GiveCatHearts",
        "Free Delivery", "IntroduceCherry", "IntroduceSarah", "IntroduceRiley", "IntroduceJunSeo",
        "IntroduceJordan", "IntroduceSuzy", "IntroduceUniqueCustomer", "IntroduceShelby" };

    static partial void AddInventoryObjects(GameInstaller installer)
    {
        Add<CatInventoryButton>("UI/CatInventoryButton");
        Add<Image>("UI/CatInventoryButton/CatInventoryIcon").sprite = Resources.Load<Sprite>("HUD/Cat_Icon");
        Object("UI/CatInventoryButton/CatPaw");
        Add<ParticleSystem>("UI/CatInventoryButton/Particle System");

        // Both components end up on the one CatHint object.
        Add<SoftGuidanceHint>("UI/SoftGuidance/CatHint");
        Image hint = Add<Image>("UI/SoftGuidance/CatHint");
        // Alpha 0 leaves the image invisible but still present, at 50 by 50.
        hint.color = new Color(1f, 1f, 1f, 0f);
        hint.rectTransform.sizeDelta = new Vector2(50f, 50f);

        Object("UI/ItemSelection/FurnitureScrollView");
        Object("UI/ItemSelection/CatScrollView");
        Add<RewardCloseButton>("UI/ItemSelection/Rewards/CloseButton");

        Add<DevMenu>("UI/DevMenu");
        foreach (string name in DevMenuButtons)
        {
            Add<Button>("UI/DevMenu/" + name);
        }
    }
}
