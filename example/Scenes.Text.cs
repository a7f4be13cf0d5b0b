// The customer bio panels (plain and VIP), the GDPR window, the floaty text prefab's label, loading
// paws, an ebbing glow and ebbing text, with the children they look up by name.
using CatCafe.Effects;
using CatCafe.Localization;
using CatCafe.UI;
using CatCafe.UI.Effects;
using CatCafe.UI.ModalDialogue;
using CatCafe.UI.UIButton;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void AddTextObjects(GameInstaller installer)
    {
        installer.ModalDialogueContainer.CustomerBioPanel = BioPanel("CustomerBio", false);
        installer.ModalDialogueContainer.VIPCustomerBioPanel = BioPanel("VIPCustomerBio", true);

        Object("UI/GDPR").SetActive(false);
        foreach (string button in new[] { "Submit", "Privacy" })
        {
            Add<Button>("UI/GDPR/" + button);
            Add<Text>("UI/GDPR/" + button + "/Text");
        }
        foreach (string text in new[] { "Title", "Description", "Toggle/Label" }) Add<Text>("UI/GDPR/" + text);
        Add<ModalDialogueGDPR>("UI/GDPR");

        installer.FloatyTextPrefab.gameObject.AddComponent<RectTransform>();
        Child(installer.FloatyTextPrefab.gameObject, "Text").AddComponent<Text>();

        Object("UI/LoadingPaws").SetActive(false);
        for (int i = 1; i <= 3; i++) Add<Image>("UI/LoadingPaws/Paw" + i);
        Add<LoadingPaws>("UI/LoadingPaws");

        Add<Image>("UI/HUD/StatusPanel/XP/StaticBar");
        Add<Image>("UI/HUD/StatusPanel/XP/GreenBar");
        Add<AnimatedProgressBar>("UI/HUD/StatusPanel/XP");
        Add<Image>("UI/HUD/StatusPanel/XP/Glow").gameObject.AddComponent<ImageEbbing>();

        Add<Text>("UI/TapToContinue/Label");
        Add<TextEffects>("UI/TapToContinue").ColorEbb = true;
    }

    /// <summary>
    /// A bio panel, active while the scene is injected: window, body texts, portrait camera and
    /// skeleton, close button, and on a VIP panel four paragraphs (bullet image with its text) and
    /// four trait slots.
    /// </summary>
    static CustomerBioPanel BioPanel(string name, bool isVIP)
    {
        string path = "UI/ModalDialogues/" + name;
        string window = path + "/Container/Window";
        string body = window + "/Body";
        Add<Text>(body + "/NameValue");
        Add<Text>(body + "/Occupation");
        Add<RawImage>(window + "/Mask/Profile");
        Add<CustomButton>(window + "/FakeCloseButton");
        Object(window + "/Deny");
        Object(window + "/Confirm");
        Add<Camera>(path + "/Container/Camera");
        Add<SkeletonAnimation>(path + "/Container/DummyCustomer");
        if (isVIP)
        {
            Add<RectTransform>(window + "/LargeDescription/Paragraphs");
            for (int i = 0; i < 4; i++)
            {
                string paragraph = window + "/LargeDescription/Paragraphs/Paragraph" + i;
                Add<Image>(paragraph);
                Add<Text>(paragraph + "/Text").gameObject.AddComponent<LocalizedText>();
                string slot = body + "/VIPPass/Preferences/Trait" + i;
                Add<Image>(slot);
                Add<Text>(slot + "/Text").gameObject.AddComponent<LocalizedText>();
            }
            Add<RectTransform>(window + "/LargeDescription/UnlockPrompt");
            Add<Text>(window + "/LargeDescription/About");
            Add<Image>(window + "/Ribbon");
        }
        else
        {
            Add<Text>(body + "/PreferenceValue").gameObject.AddComponent<LocalizedText>();
            Add<Image>(body + "/TraitImage");
        }
        CustomerBioPanel panel = Add<CustomerBioPanel>(path);
        panel.IsVIPPanel = isVIP;
        return panel;
    }
}
