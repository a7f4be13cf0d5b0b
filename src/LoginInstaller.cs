/*
 * Binds the login scene's objects in a scene-level Zenject container: the LoginSceneManager
 * assigned in the Inspector, the StartableManager taken from that same GameObject, and factories
 * that instantiate the InputBlocker and DeviceAccountCard prefabs.
 */
using UnityEngine;
using Zenject;
using CatCafe.Managers;
using CatCafe.UI.InputBlocking;
using CatCafe.UI;

public class LoginInstaller : MonoInstaller<LoginInstaller>
{
    public DeviceAccountCard DeviceAccountCardPrefab;
    public LoginSceneManager LoginSceneManager;
    public InputBlocker InputBlockerPanelPrefab;

    public override void InstallBindings()
    {
        Container.BindInstance<LoginSceneManager>(LoginSceneManager).AsSingle();
        // Requires a StartableManager component on the LoginSceneManager's GameObject.
        Container.BindInstance<StartableManager>(LoginSceneManager.GetComponent<StartableManager>()).AsSingle();

        // Each Create call on the factory instantiates a new copy of the prefab, names it
        // "InputBlockerPanel", and returns its InputBlocker component.
        Container.BindFactory<InputBlocker, InputBlocker.Factory>().FromComponentInNewPrefab(InputBlockerPanelPrefab).WithGameObjectName("InputBlockerPanel");
        Container.BindFactory<DeviceAccountCard, DeviceAccountCard.Factory>().FromComponentInNewPrefab(DeviceAccountCardPrefab).WithGameObjectName("DeviceAccountCard");
    }
}
