/*
 * Registers the game-wide services in a Zenject container, and Zenject calls InstallBindings to do
 * it. GlobalSettings comes from a component on the installer's own GameObject. Most managers are
 * declared as single shared instances that are built on demand. SERVER_URL reaches both the
 * PlatformServer instance and a string bound under the id "ServerURL", so both always use the same
 * address.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using UP = UPlatform;

namespace CatCafe.Injection
{
    public class GlobalInstaller : MonoInstaller<GlobalInstaller>
    {
        private const string PRODUCTION_SERVER_URL = "https://platform.example";
        private const string STAGING_SERVER_URL = "https://platform-staging.example";

        #region Variables for updating to spin off a new PlatformServer

        private const string MAD_HACK_TO_ACCESS_STAGING_SERVER_WITHOUT_CLOUDFLARE = "http://203.0.113.10";

        private const string TEMP_STAGING_SERVER_FOR_TESTING_RETURN_OF_SERVER_VERSION = "http://203.0.113.11";

        #endregion

        /// <summary>
        /// Changing this constant to STAGING_SERVER_URL or another address changes where both the
        /// PlatformServer instance and the "ServerURL" string point.
        /// </summary>
        private const string SERVER_URL = PRODUCTION_SERVER_URL;

        public override void InstallBindings()
        {
            Debug.Log ("Installing Global Bindings");

            // Requires a GlobalSettings component on the same GameObject as this installer.
            Container.BindInstance<GlobalSettings>(GetComponent<GlobalSettings>()).AsSingle();
            // FromNew().AsSingle() makes the container construct one instance on first resolve and
            // give that same object to every consumer, so the order of these bindings does not set
            // the order of construction.
            Container.Bind<Managers.AnalyticsManager>().FromNew().AsSingle();
            Container.Bind<Managers.CustomerNameManager>().FromNew().AsSingle();
            Container.Bind<Managers.CustomerEthnicityToColorsManager>().FromNew().AsSingle();
            Container.Bind<Managers.DataManager>().FromNew().AsSingle();
            Container.Bind<Managers.DeviceManager>().FromNew().AsSingle();
            Container.Bind<Managers.WorldManager>().FromNew().AsSingle();
            Container.Bind<Managers.InventoryManager>().FromNew().AsSingle();
            Container.Bind<Managers.PlayerAccountManager>().FromNew().AsSingle();
            Container.Bind<Managers.FacebookManager>().FromNew().AsSingle();
            Container.Bind<Managers.LocalizationManager>().FromNew().AsSingle();
            Container.Bind<PersistenceManager>().FromNew().AsSingle();
            Container.Bind<Managers.LoginManager>().FromNew().AsSingle();
            // Unlike the managers, PlatformServer is constructed right here at install time, with
            // SERVER_URL passed to its constructor.
            Container.BindInstance<UP.PlatformServer<Instances.WorldInstance, Data.CatCafePublicData>>(new UP.PlatformServer<Instances.WorldInstance, Data.CatCafePublicData>(SERVER_URL)).AsSingle();

            Container.Bind<Managers.GameLoadManager>().FromNew().AsSingle();
            Container.Bind<Managers.DLCManager>().FromNew().AsSingle();
            // CoroutineContainer is added as a component to a newly created GameObject, since a
            // MonoBehaviour cannot be created with new.
            Container.Bind<CoroutineContainer>().FromNewComponentOnNewGameObject().AsSingle();
            // NonLazy makes Zenject create RemoteErrorHandler when the container starts, even if
            // nothing ever injects it.
            Container.Bind<RemoteErrorHandler>().FromNew().AsSingle().NonLazy();
            Container.Bind<Managers.EncryptionManager>().FromNew().AsSingle();
            Container.Bind<Managers.UIManager> ().FromNew ().AsSingle ();
            Container.Bind<Managers.BackButtonManager>().FromNew().AsSingle();
            Container.Bind<Managers.PlatformSettingsManager>().FromNew().AsSingle();
            Container.Bind<Managers.PermissionManager>().FromNew().AsSingle();

            // The id is required to inject this value, for example with [Inject(Id = "ServerURL")]
            // on a string member, so that it stays distinct from any other string binding.
            Container.Bind<string>().WithId("ServerURL").FromInstance(SERVER_URL).AsSingle();
        }
    }
}
