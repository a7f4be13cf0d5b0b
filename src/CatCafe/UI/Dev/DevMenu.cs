/*
 * Hooks up a debug menu: when the injected GlobalSettings has DevMenuEnabled set, each active
 * Button under this object is matched by its GameObject name to one handler method on the injected
 * DebugCommands and gets it as an onClick listener; otherwise the object is left inactive. All the
 * work happens once in Awake, which reads both injected fields, so injection must already have
 * filled them by then. Matching is by exact, case-sensitive name, and a button whose name hits no
 * case is left without a listener.
 */
using UnityEngine.UI;
using CatCafe.Injection;
using Zenject;

namespace CatCafe.UI.Dev {
    public class DevMenu : UIBehaviour {
        /// <summary>
        /// Read only for its DevMenuEnabled flag, which decides whether the menu is shown at all.
        /// </summary>
        [Inject]
        GlobalSettings _globalSettings;
        /// <summary>
        /// Supplies every handler wired below; each is added as a parameterless onClick listener.
        /// </summary>
        [Inject]
        DebugCommands _debugCommands;

        /// <summary>
        /// Runs once per instance, so each matched button gets its listener a single time from
        /// here.
        /// </summary>
        void Awake() {
            // Deactivating first means a disabled dev menu ends up hidden even if it was left
            // active in the scene.
            gameObject.SetActive( false );
            if( _globalSettings.DevMenuEnabled ) {
                // The object is switched back on before the search because GetComponentsInChildren
                // without includeInactive skips inactive objects.
                gameObject.SetActive( true );
                // Buttons on inactive children are not collected, so they get no listener.
                Button[] buttons = GetComponentsInChildren<Button>();
                // The collected array also includes a Button on this object itself, and two
                // buttons sharing a name both get the same handler.
                foreach( Button button in buttons ) {
                    // Renaming a button in the hierarchy silently drops its listener, since the
                    // name string is the only link to its handler.
                    switch( button.name ) {
                        // Each case adds one listener and breaks, so a button gets at most one
                        // handler from this switch.
                        case "ResetGameButton":
                            button.onClick.AddListener( _debugCommands.ResetGameButtonHandler );
                            break;
                        case "GiveXPButton":
                            button.onClick.AddListener( _debugCommands.GiveXPButtonHandler );
                            break;
                        case "GiveSCButton":
                            button.onClick.AddListener( _debugCommands.GiveSCButtonHandler );
                            break;
                        case "GiveHCButton":
                            button.onClick.AddListener( _debugCommands.GiveHCButtonHandler );
                            break;
                        case "GiveFCButton":
                            button.onClick.AddListener( _debugCommands.GiveFCHandler );
                            break;
                        case "GiveFurnitureButton":
                            button.onClick.AddListener( _debugCommands.GiveFurnitureButtonHandler );
                            break;
                        case "GiveHearts":
                            button.onClick.AddListener( _debugCommands.GiveHeartsHandler );
                            break;
                        case "LevelUpAllCats":
                            // GiveHearts and GiveCatHearts are separate names wired to separate
                            // handlers; each button must match its own string.
                            button.onClick.AddListener( _debugCommands.LevelUpAllCats );
                            break;
                        case "CheatTimeButton":
                            // The button name and the handler name differ here, so searching the
                            // hierarchy for the handler's name will not find this button.
                            button.onClick.AddListener( _debugCommands.SkipTimeButtonHandler );
                            break;
                        case "StopMinigames":
                            button.onClick.AddListener( _debugCommands.StopMinigamesHandler );
                            break;
                        case "GiveAllCatsButton":
                            button.onClick.AddListener( _debugCommands.GiveAllCatsHandler );
                            break;
                        case "CustomerViewer":
                            button.onClick.AddListener( _debugCommands.GoToCustomerViewerHandler );
                            break;
                        case "ToggleShareIncentive":
                            button.onClick.AddListener( _debugCommands.ToggleIncentivisedShare );
                            break;
                        case "StartMiniInteractionButton":
                            button.onClick.AddListener(_debugCommands.StartMiniInteraction);
                            break;
                        case "GiveItems":
                            button.onClick.AddListener(_debugCommands.GiveItemsHandler);
                            break;
                        case "IntroduceVIPCustomer":
                            button.onClick.AddListener(_debugCommands.IntroduceVIPCustomerHandler);
                            break;
                        case "TriggerBrushMinigame":
                            button.onClick.AddListener(_debugCommands.TriggerBrushMinigameHandler);
                            break;
                        case "TriggerDrinkMinigame":
                            button.onClick.AddListener(_debugCommands.TriggerDrinkMinigameHandler);
                            break;
                        case "TriggerPawprintsMinigame":
                            button.onClick.AddListener(_debugCommands.TriggerPawprintsMinigameHandler);
                            break;
                        case "TriggerSaladMinigame":
                            button.onClick.AddListener(_debugCommands.TriggerSaladMinigameHandler);
                            break;
                        case "TriggerSundaeMinigame":
                            button.onClick.AddListener(_debugCommands.TriggerSundaeMinigameHandler);
                            break;
                        case "TriggerSmoothieMinigame":
                            button.onClick.AddListener(_debugCommands.TriggerSmoothieMinigameHandler);
                            break;
                        case "TriggerAdMinigame":
                            button.onClick.AddListener(_debugCommands.TriggerAdMinigameHandler);
                            break;
                        case "TriggerWaffleMinigame":
                            button.onClick.AddListener(_debugCommands.TriggerWaffleMinigameHandler);
                            break;
                        case "TriggerCatTreatMinigame":
                            button.onClick.AddListener(_debugCommands.TriggerCatTreatMinigameHandler);
                            break;
                        case "TriggerCatToyMinigame":
                            button.onClick.AddListener(_debugCommands.TriggerCatToyMinigame);
                            break;
                        case "TriggerThrowCatTreatMinigame":
                            button.onClick.AddListener(_debugCommands.TriggerThrowCatTreatMinigame);
                            break;
                        case "GiveCatHearts":
                            button.onClick.AddListener(_debugCommands.GiveCatHearts);
                            break;
                        // This name contains a space, so the button must be named with the space
                        // exactly as written.
                        case "Free Delivery":
                            button.onClick.AddListener(_debugCommands.FreeDelivery);
                            break;
                        case "IntroduceCherry":
                            button.onClick.AddListener(_debugCommands.IntroduceCherryHandler);
                            break;
                        case "IntroduceSarah":
                            button.onClick.AddListener(_debugCommands.IntroduceSarahHandler);
                            break;
                        case "IntroduceRiley":
                            button.onClick.AddListener(_debugCommands.IntroduceRileyHandler);
                            break;
                        case "IntroduceJunSeo":
                            button.onClick.AddListener(_debugCommands.IntroduceJunSeoHandler);
                            break;
                        case "IntroduceJordan":
                            button.onClick.AddListener(_debugCommands.IntroduceJordanHandler);
                            break;
                        case "IntroduceSuzy":
                            button.onClick.AddListener(_debugCommands.IntroduceSuzyHandler);
                            break;
                        case "IntroduceUniqueCustomer":
                            // These last two cases map Introduce names to handlers named Arrive,
                            // unlike the Introduce cases above.
                            button.onClick.AddListener(_debugCommands.ArriveUniqueCustomer);
                            break;
                        case "IntroduceShelby":
                            button.onClick.AddListener(_debugCommands.ArriveShelby);
                            // With no default case, an unmatched button passes through without any
                            // error.
                            break;
                    }
                }
            }
        }
    }
}
