// The modal dialogue panels of UI/ModalDialogues with the children they look up by name, their
// confirm and deny buttons, and the developer's dialogue button, as the inspector would set them.
using CatCafe.Localization;
using CatCafe.UI.ModalDialogue;
using CatCafe.UI.ModalDialogue.RatePrompt;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void AddDialogueObjects(GameInstaller installer)
    {
        ModalDialogueContainer container = installer.ModalDialogueContainer;
        container.ModalNotificationDialoguePanel = Panel<ModalDialoguePanel>("Notification");
        container.ModalErrorDialoguePanel = Panel<ModalDialoguePanel>("Error");
        container.ModalErrorViewerDialoguePanel = Panel<ModalDialoguePanel>("ErrorViewer");
        container.ModalGoalHelperDialoguePanel = Panel<ModalDialoguePanel>("GoalHelper");
        container.FirstTimePlayingDialoguePanel = Panel<ModalDialoguePanel>("FirstTimePlaying");
        container.RatePromptDialoguePanel = Panel<RatePromptDialog>("RatePrompt");
        container.RatePromptDialoguePanelStage2 = Panel<RatePromptDialog>("RatePromptStage2");
        container.SnapshotShareDialogue = Panel<SnapshotShareDialogue>("SnapshotShare");
        container.PurchaseMoreCurrencyDialogue = Panel<PurchaseMoreCurrencyPrompt>("PurchaseMoreCurrency");
        Add<ModalDialogueButton>("UI/ModalDialogues/ErrorViewer/Next");
        Add<ModalDialogueButton>("UI/ModalDialogues/ErrorViewer/Previous");
        Add<ModalDevButton>("UI/ModalDialogues/DevButton");

        const string levelUp = "UI/ModalDialogues/LevelUp";
        Add<Text>(levelUp + "/Container/Level").gameObject.AddComponent<LocalizedText>();
        foreach (string box in new[] { "Box", "Box2", "Box3" })
        {
            Add<Text>(levelUp + "/Container/Boxes/" + box + "/ItemName");
            Add<Image>(levelUp + "/Container/Boxes/" + box + "/ItemImage");
        }
        for (int i = 1; i < 15; i++) Add<Image>(levelUp + "/Container/Glow" + i);
        Object(levelUp + "/Pole");
        LevelUpModalPanel levelUpPanel = Panel<LevelUpModalPanel>("LevelUp");
        levelUpPanel.OffScreenPosition = -1200;
        container.ModalLevelUpDialoguePanel = levelUpPanel;
    }

    /// <summary>
    /// An inactive panel of type T with its title and description texts and a confirm and deny
    /// button that close the dialogue with their answer.
    /// </summary>
    static T Panel<T>(string name) where T : ModalDialoguePanel
    {
        string path = "UI/ModalDialogues/" + name;
        foreach (string text in new[] { "Title", "Description", "Description2" })
        {
            Add<Text>(path + "/" + text).gameObject.AddComponent<LocalizedText>();
        }
        foreach (string answer in new[] { "Deny", "Confirm" })
        {
            ModalDialogueButton close = Add<ModalDialogueButton>(path + "/" + answer);
            Add<Button>(path + "/" + answer).onClick.AddListener(() => close.CloseModal(answer == "Confirm"));
        }
        Object(path).SetActive(false);
        return Add<T>(path);
    }
}
