// The login scene's prefabs, as the inspector would set them on LoginInstaller.
using CatCafe.UI;
using CatCafe.UI.InputBlocking;

public static partial class Scenes
{
    static partial void AddLoginObjects(LoginInstaller installer)
    {
        installer.InputBlockerPanelPrefab = Prefab<InputBlocker>("InputBlocker");
        installer.DeviceAccountCardPrefab = Prefab<DeviceAccountCard>("DeviceAccountCard");
    }
}
