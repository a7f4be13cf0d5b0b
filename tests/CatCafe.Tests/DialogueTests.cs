/*
 * Drives the modal dialogue system through a simulated engine clock and checks the results by
 * reading scene objects by path. Each test advances time with EngineDriver.Run and then opens
 * dialogues through ModalDialogueManager, the controller's queue or UI button handlers. It then
 * asserts on text, layout, scale and activity, and on the answers the dismissal callbacks write
 * into _answers. Timing matters throughout, because opening and closing are animated over seconds
 * of engine time.
 */
using System.Collections.Generic;
using System.Linq;
using CatCafe.Enums;
using CatCafe.Localization;
using CatCafe.Managers;
using CatCafe.UI;
using CatCafe.UI.ModalDialogue;
using CatCafe.UIControllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CatCafe.Tests
{
    public class DialogueTests : GameTest
    {
        /// <summary>
        /// Scene path prefix under which every dialogue panel in these tests is found.
        /// </summary>
        const string Modals = "UI/ModalDialogues/";
        /// <summary>
        /// Receives each value a dialogue passes to its dismissal callback. xUnit builds a new
        /// test-class instance per test, so the list starts empty every time.
        /// </summary>
        readonly List<bool> _answers = new List<bool>();

        [Fact]
        public void NotificationShowsLocalisedTitleAndDenyAnswersFalse()
        {
            EngineDriver.Run(0.5f);
            Resolve<ModalDialogueManager>().CreateNotificationDialogue("NOT_ENOUGH_SC", "PURCHASE_MORE_CURRENCY", true, _answers.Add, "Plain words");
            // Four seconds of engine time lets the open animation finish, so the panel is checked
            // at full scale.
            EngineDriver.Run(4f);
            GameObject panel = Scenes.Find(Modals + "Notification");
            Assert.Equal(1f, panel.transform.localScale.x);
            Assert.Equal("Not enough coins", TextAt(Modals + "Notification/Title"));
            Assert.Equal("You can buy more in the shop.", TextAt(Modals + "Notification/Description"));
            Assert.Equal("Plain words", TextAt(Modals + "Notification/Description2"));
            Assert.True(Scenes.Find(Modals + "Notification/Deny").activeSelf);
            // With Deny shown, Confirm sits 40 units left of its anchor, giving a two-button
            // layout.
            Assert.Equal(new Vector2(-40, 0), ((RectTransform)Scenes.Find(Modals + "Notification/Confirm").transform).anchoredPosition);

            // Deny sends false. The answer is only delivered once the close finishes: nothing
            // after 1 s, then false by 4 s, with the panel inactive and scaled to 0.
            Program.Call(Modals + "Notification/Deny", "ModalDialogueButton.CloseModal", "false");
            EngineDriver.Run(1f);
            Assert.Empty(_answers);
            EngineDriver.Run(3f);
            Assert.Equal(new[] { false }, _answers);
            Assert.False(panel.activeSelf);
            Assert.Equal(0f, panel.transform.localScale.x);
        }

        [Fact]
        public void DialogueThatCannotBeDeniedCentresConfirmAndClosesOnBackKey()
        {
            EngineDriver.Run(0.5f);
            // An empty description and no deny option.
            Resolve<ModalDialogueManager>().CreateNotificationDialogue("Hello", "", false, _answers.Add);
            EngineDriver.Run(4f);
            Assert.Equal("Hello", TextAt(Modals + "Notification/Title"));
            Assert.False(Scenes.Find(Modals + "Notification/Deny").activeSelf);
            var confirm = (RectTransform)Scenes.Find(Modals + "Notification/Confirm").transform;
            // Without Deny, Confirm is anchored at the horizontal centre and raised 60 units.
            Assert.Equal(new Vector2(.5f, 0), confirm.anchorMin);
            Assert.Equal(new Vector2(0, 60), confirm.anchoredPosition);

            // Escape works like denying and answers false.
            EngineDriver.PressKey(KeyCode.Escape);
            EngineDriver.Run(4f);
            Assert.Equal(new[] { false }, _answers);
            Assert.False(Scenes.Find(Modals + "Notification").activeSelf);
        }

        [Fact]
        public void DescriptionKeyIsLocalisedWhenTheTitleHasNoLocaliser()
        {
            // Builds a bare panel by hand: Title has no LocalizedText and Description has one, so
            // the two keys are treated differently.
            const string path = "UI/ModalDialogues/Plain";
            Scenes.Add<Text>(path + "/Title");
            Scenes.Add<Text>(path + "/Description").gameObject.AddComponent<LocalizedText>();
            Scenes.Object(path + "/Deny");
            Scenes.Add<RectTransform>(path + "/Confirm");
            ModalDialoguePanel panel = Scenes.Add<ModalDialoguePanel>(path);
            // Injection gives the hand-built panel its dependencies. Swapping it into the
            // installer's container then makes the manager use it.
            Scenes.SceneContainer.InjectGameObject(panel.gameObject);
            Installer.ModalDialogueContainer.ModalNotificationDialoguePanel = panel;

            // No engine time passes before the assertions, so the texts must be set during this
            // call. The title keeps its raw key, while the description is localised.
            Resolve<ModalDialogueManager>().CreateNotificationDialogue("NOT_ENOUGH_SC", "PURCHASE_MORE_CURRENCY", false, _answers.Add);
            Assert.Equal("NOT_ENOUGH_SC", TextAt(Modals + "Plain/Title"));
            Assert.Equal("You can buy more in the shop.", TextAt(Modals + "Plain/Description"));
        }

        [Fact]
        public void GetErrorShowsTheLoggedErrorAndClosesTheDialogue()
        {
            EngineDriver.Run(0.5f);
            // Logs an error before the dialogue opens, so an error exists for the viewer to show.
            Debug.LogError("Spilt milk");
            Resolve<ModalDialogueManager>().CreateNotificationDialogue("Hello", "", false, _answers.Add);
            EngineDriver.Run(4f);
            // GetError answers the open dialogue with true and opens the error viewer. The saved
            // ErrorInstance holds the logged message, and the viewer shows the first saved error
            // as "type: condition" with its stack trace.
            Program.Call(Modals + "ErrorViewer/Next", "ModalDialogueButton.GetError", "true");
            EngineDriver.Run(8f);
            Assert.Equal(new[] { true }, _answers);
            var saved = new ErrorInstance();
            saved.LoadState();
            Assert.Contains(saved.Errors, e => e.Condition == "Spilt milk");
            Assert.True(Scenes.Find(Modals + "ErrorViewer").activeSelf);
            Assert.Equal(saved.Errors[0].TypeOfError + ": " + saved.Errors[0].Condition, TextAt(Modals + "ErrorViewer/Title"));
            Assert.Equal(saved.Errors[0].StackTrace, TextAt(Modals + "ErrorViewer/Description"));
        }

        [Fact]
        public void AfterReloadsOnlyTheLiveErrorHandlerSavesAnError()
        {
            // The constructor already loaded the game once, so three loads have now happened. A
            // single "Saved state" log shows that only the handler from the latest load reacts to
            // the error.
            Scenes.LoadGame();
            Scenes.LoadGame();
            // Subscribes before logging, so the error's own messages are captured.
            List<string> logs = Logs();
            Debug.LogError("Spilt milk");
            Assert.Single(logs, l => l.StartsWith("Saved state"));
        }

        [Fact]
        public void ManyDialoguesOpenOneAfterAnother()
        {
            EngineDriver.Run(0.5f);
            // The dev button queues three numbered dialogues that must open one at a time.
            Program.Call(Modals + "DevButton", "ModalDevButton.MakeMultipleModalDialogues", "3");
            for (int i = 0; i < 3; i++)
            {
                // Each dialogue shows its own index. One second after confirming, the title still
                // reads the same index, so the next dialogue has not yet replaced it.
                EngineDriver.Run(4f);
                Assert.Equal("Title: " + i, TextAt(Modals + "Notification/Title"));
                Assert.Equal("Description: " + i, TextAt(Modals + "Notification/Description"));
                Program.Call(Modals + "Notification/Confirm", "ModalDialogueButton.CloseModal", "true");
                EngineDriver.Run(1f);
                Assert.Equal("Title: " + i, TextAt(Modals + "Notification/Title"));
            }
            // Once the queue is empty, the panel ends up inactive.
            EngineDriver.Run(4f);
            Assert.False(Scenes.Find(Modals + "Notification").activeSelf);
        }

        [Fact]
        public void LevelUpBannerSlidesInSwingsBlinksAndCloses()
        {
            EngineDriver.Run(0.5f);
            // Level 5 with three reward texts; the second one is checked later in Box2.
            Resolve<ModalDialogueController>().QueueModalDialogue(new LevelUpModalBase(5)
            {
                OnDialogueDismissed = _answers.Add,
                RewardDescription1 = "100 SC", RewardDescription2 = "2 HC", RewardDescription3 = "Sofa"
            });
            Transform container = Scenes.Find(Modals + "LevelUp/Container").transform;
            // After 0.1 s the banner is still far off to the left and tilted: a z angle above 180
            // means a negative tilt.
            EngineDriver.Run(0.1f);
            Assert.True(container.localPosition.x < -600);
            Assert.True(container.eulerAngles.z > 180);
            // The true argument includes inactive children, so all 14 glow images are counted.
            Image[] glows = container.GetComponentsInChildren<Image>(true).Where(i => i.name.StartsWith("Glow")).ToArray();
            Assert.Equal(14, glows.Length);
            bool blinked = false;
            // Samples 120 frames, because a blink only needs to be seen at some frame, not at a
            // fixed time.
            for (int f = 0; f < 120; f++)
            {
                EngineDriver.Frame();
                blinked |= glows.Any(g => g.color.a > 0.1f);
            }
            Assert.True(blinked);
            // After one more second the banner has settled at (0, 490, 0) with no tilt, to two
            // decimals.
            EngineDriver.Run(1f);
            Assert.Equal(new Vector3(0, 490, 0), container.localPosition);
            Assert.Equal(0f, container.eulerAngles.z, 2);
            Assert.Equal("LEVEL 5", TextAt(Modals + "LevelUp/Container/Level"));
            Assert.Equal("2 HC", TextAt(Modals + "LevelUp/Container/Boxes/Box2/ItemName"));

            // Escape closes the banner and answers false.
            EngineDriver.PressKey(KeyCode.Escape);
            EngineDriver.Run(1f);
            Assert.False(Scenes.Find(Modals + "LevelUp").activeSelf);
            Assert.Equal(new[] { false }, _answers);
            // Glow alphas stay the same over a further second after closing, so blinking has
            // stopped.
            float[] alphas = glows.Select(g => g.color.a).ToArray();
            EngineDriver.Run(1f);
            Assert.Equal(alphas, glows.Select(g => g.color.a).ToArray());
        }
    }
}
