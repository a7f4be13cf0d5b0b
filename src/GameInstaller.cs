/*
 * Builds the game scene's dependency container. Scene objects assigned to the installer are bound
 * as shared instances, managers and controllers are bound so the container builds each one on
 * demand, and prefab factories clone a prefab per request. Start then uses the installer's
 * injected managers to set up event tracking, tie saving to pausing, load the saved game and spawn
 * the cats. OnApplicationPause passes the engine's background and foreground messages on to the
 * GamePauseManager, whose pause event is what triggers the save.
 */
using UnityEngine;
using Zenject;
using CatCafe;
using CatCafe.AI;
using CatCafe.Animators;
using CatCafe.Behaviours;
using CatCafe.CameraControl;
using CatCafe.Managers;
using CatCafe.UI;
using CatCafe.UI.Canvases;
using CatCafe.UI.CatInfo;
using CatCafe.UI.CatInventory;
using CatCafe.UI.CollectableUI;
using CatCafe.UI.Effects;
using CatCafe.UI.ModalDialogue;
using CatCafe.UI.Panel;
using CatCafe.UI.ToolTip;
using CatCafe.UIControllers;

/// <summary>
/// Binds the game scene's objects, its managers and the factories that spawn its prefabs, then
/// starts the game once the scene is up.
/// </summary>
public class GameInstaller : MonoInstaller<GameInstaller>
{
    /// <summary>
    /// Scene objects assigned in the Inspector; InstallBindings binds each one as the single shared
    /// instance of its type.
    /// </summary>
    public StartableManager StartableManager;
    public CoroutineRunner CoroutineRunner;
    public WorldBounds WorldBounds;
    public CameraBounds CameraBounds;
    public CatInfoContainer CatInfoContainer;
    public CatInventoryContainer CatInventoryContainer;
    public ModalDialogueContainer ModalDialogueContainer;
    public TooltipController TooltipController;
    public SoftGuidance SoftGuidance;
    public StatusPanel StatusPanel;
    public CollectableCanvas CollectableCanvas;
    public FloatyTextCanvas FloatyTextCanvas;
    public DragHint DragHint;
    public FurnitureRoot FurnitureRoot;
    public ItemSelectionScrollViewManager ItemSelectionScrollViewManager;
    public DoorAnimator DoorAnimator;
    public KittenBoxAnimator KittenBox;

    /// <summary>
    /// Prefab assets that the factories further down clone; they are never bound themselves.
    /// </summary>
    public CustomerBehaviour CustomerPrefab;
    public ThoughtBubble ThoughtBubblePrefab;
    public VIPThoughtBubble VIPThoughtBubblePrefab;
    public CollectableUIBehaviour CollectableUIPrefab;
    public FloatyTextBehaviour FloatyTextPrefab;
    public CatAnimator CatPrefab;
    public KittenAnimator KittenPrefab;

    /// <summary>
    /// Used only in Start; CatManager, StatisticsManager and GamePauseManager come from the
    /// bindings below.
    /// </summary>
    [Inject]
    GameLoadManager _gameLoadManager;
    [Inject]
    StatisticsManager _statisticsManager;
    [Inject]
    CatManager _catManager;
    [Inject]
    GamePauseManager _gamePauseManager;

    public override void InstallBindings()
    {
        // BindInstance shares the existing scene object rather than creating one, so every request
        // for the type gets that object.
        Container.BindInstance<StartableManager>(StartableManager).AsSingle();
        Container.BindInstance<CoroutineRunner>(CoroutineRunner).AsSingle();
        Container.BindInstance<WorldBounds>(WorldBounds).AsSingle();
        Container.BindInstance<CameraBounds>(CameraBounds).AsSingle();
        Container.BindInstance<CatInfoContainer>(CatInfoContainer).AsSingle();
        Container.BindInstance<CatInventoryContainer>(CatInventoryContainer).AsSingle();
        Container.BindInstance<ModalDialogueContainer>(ModalDialogueContainer).AsSingle();
        Container.BindInstance<TooltipController>(TooltipController).AsSingle();
        Container.BindInstance<SoftGuidance>(SoftGuidance).AsSingle();
        Container.BindInstance<StatusPanel>(StatusPanel).AsSingle();
        Container.BindInstance<CollectableCanvas>(CollectableCanvas).AsSingle();
        Container.BindInstance<FloatyTextCanvas>(FloatyTextCanvas).AsSingle();
        Container.BindInstance<DragHint>(DragHint).AsSingle();
        Container.BindInstance<FurnitureRoot>(FurnitureRoot).AsSingle();
        Container.BindInstance<ItemSelectionScrollViewManager>(ItemSelectionScrollViewManager).AsSingle();
        Container.BindInstance<DoorAnimator>(DoorAnimator).AsSingle();
        Container.BindInstance<KittenBoxAnimator>(KittenBox).AsSingle();

        // FromNew with AsSingle lets the container construct one plain C# object per type on first
        // request and hand that same object to everyone who asks; methods marked Inject, such as
        // Initialise, run when it is built.
        Container.Bind<StartOfGameManager>().FromNew().AsSingle();
        Container.Bind<CatManager>().FromNew().AsSingle();
        Container.Bind<CustomerManager>().FromNew().AsSingle();
        Container.Bind<PartLookupManager>().FromNew().AsSingle();
        Container.Bind<TimeManager>().FromNew().AsSingle();
        Container.Bind<ShopManager>().FromNew().AsSingle();
        Container.Bind<CollectibleManager>().FromNew().AsSingle();
        Container.Bind<DeliveryManager>().FromNew().AsSingle();
        Container.Bind<GoalManager>().FromNew().AsSingle();
        Container.Bind<AudioManager>().FromNew().AsSingle();
        Container.Bind<StatisticsManager>().FromNew().AsSingle();
        Container.Bind<GamePauseManager>().FromNew().AsSingle();
        Container.Bind<PushNotificationManager>().FromNew().AsSingle();
        Container.Bind<HintsManager>().FromNew().AsSingle();
        Container.Bind<MenuManager>().FromNew().AsSingle();
        Container.Bind<ModalDialogueManager>().FromNew().AsSingle();
        Container.Bind<ErrorHandlerManager>().FromNew().AsSingle();
        Container.Bind<ResourceManager>().FromNew().AsSingle();
        Container.Bind<SpriteResourceManager>().FromNew().AsSingle();
        Container.Bind<FurnitureManager>().FromNew().AsSingle();
        Container.Bind<SnapshotModeManager>().FromNew().AsSingle();
        Container.Bind<ExpansionManager>().FromNew().AsSingle();
        Container.Bind<NavigationManager>().FromNew().AsSingle();
        Container.Bind<InteractionManager>().FromNew().AsSingle();
        Container.Bind<ThoughtBubbleManager>().FromNew().AsSingle();
        Container.Bind<IGEventManager>().FromNew().AsSingle();
        Container.Bind<MinigameManager>().FromNew().AsSingle();
        Container.Bind<MinigameInitiatorManager>().FromNew().AsSingle();
        Container.Bind<DebugCommands>().FromNew().AsSingle();
        Container.Bind<CatInfoController>().FromNew().AsSingle();
        Container.Bind<CatInventoryController>().FromNew().AsSingle();
        // The controllers are bound the same way as the managers, so ModalDialogueManager and
        // every other user receive the same ModalDialogueController.
        Container.Bind<ModalDialogueController>().FromNew().AsSingle();

        // Every instance made by a factory is a fresh copy of its prefab.
        Container.BindFactory<CustomerBehaviour, CustomerBehaviour.Factory>().FromComponentInNewPrefab(CustomerPrefab).WithGameObjectName("Customer");
        Container.BindFactory<ThoughtBubble, ThoughtBubble.Factory>().FromComponentInNewPrefab(ThoughtBubblePrefab).WithGameObjectName("ThoughtBubble");
        Container.BindFactory<VIPThoughtBubble, VIPThoughtBubble.Factory>().FromComponentInNewPrefab(VIPThoughtBubblePrefab).WithGameObjectName("VIPThoughtBubble");
        Container.BindFactory<CollectableUIBehaviour, CollectableUIBehaviour.Factory>().FromComponentInNewPrefab(CollectableUIPrefab).WithGameObjectName("CollectableUI");
        Container.BindFactory<FloatyTextBehaviour, FloatyTextBehaviour.Factory>().FromComponentInNewPrefab(FloatyTextPrefab).WithGameObjectName("FloatyText");
        // WithGameObjectName names the clone, so spawned cats appear as "Cat" rather than under
        // the prefab's name.
        Container.BindFactory<CatAnimator, CatAnimator.Factory>().FromComponentInNewPrefab(CatPrefab).WithGameObjectName("Cat");
        Container.BindFactory<KittenAnimator, KittenAnimator.Factory>().FromComponentInNewPrefab(KittenPrefab).WithGameObjectName("Kitten");
        // A CatAI is a plain object, not a prefab: each Create builds a new one from the given
        // CatAnimator and BehaviourBase.
        Container.BindFactory<CatAnimator, BehaviourBase, CatAI, CatAI.Factory>().FromNew();
        // Kittens work the same way, with a KittenBehaviour as the second argument.
        Container.BindFactory<KittenAnimator, KittenBehaviour, KittenAI, KittenAI.Factory>().FromNew();
    }

    /// <summary>
    /// Once the scene's objects are up, the tracked events are listed, the world is loaded, the
    /// game starts and the world's cats and kitten come in; from then on the world is saved whenever
    /// the game pauses.
    /// </summary>
    void Start()
    {
        _statisticsManager.SetupEventLists();
        // The save handler is attached before LoadGame, so any pause from this point on writes the
        // world.
        _gamePauseManager.OnGamePaused += _gameLoadManager.SaveWorld;
        // LoadGame receives the scene's StartableManager, with which components such as the
        // StatusPanel register for their GameStarted call.
        _gameLoadManager.LoadGame(StartableManager);
        _catManager.CreateCatsAndKittenInWorld();
    }

    /// <summary>
    /// The engine's message when the app goes to the background (true) and comes back (false).
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            // Going to the background fires OnGamePaused, which Start wired to SaveWorld, so the
            // world is written each time the app is backgrounded.
            _gamePauseManager.TriggerOnGamePaused();
        }
        else
        {
            // Coming back only raises the resume event; nothing here reloads the world.
            _gamePauseManager.TriggerOnGameResumed();
        }
    }
}
