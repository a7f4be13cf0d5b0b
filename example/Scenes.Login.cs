// The login scene's prefabs, as the inspector would set them on LoginInstaller, and its message box.
using CatCafe.UI;
using CatCafe.UI.InputBlocking;
using CatCafe.UI.ModalDialogue;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void AddLoginObjects(LoginInstaller installer)
    {
        installer.InputBlockerPanelPrefab = Prefab<InputBlocker>("InputBlocker");
        installer.DeviceAccountCardPrefab = Prefab<DeviceAccountCard>("DeviceAccountCard");

        // The message box starts inactive.
        Object("UI/LoginMessageBox").SetActive(false);
        foreach (string image in new[] { "ErrorBackground", "ModalBackground" }) Add<Image>("UI/LoginMessageBox/" + image);
        foreach (string text in new[] { "Title", "Description" }) Add<Text>("UI/LoginMessageBox/" + text);
        foreach (string button in new[] { "AcceptButton", "CancelButton" }) Add<Button>("UI/LoginMessageBox/" + button);
        // The dialogue component is added last, after its images, texts and buttons exist.
        Add<ModalDialogueLoginScreen>("UI/LoginMessageBox");
    }
}
