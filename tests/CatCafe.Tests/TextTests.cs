/*
 * Checks text and visual effects in the game scene: customer and VIP bio dialogues queued through
 * ModalDialogueController, GDPR and login message boxes, the cat name tag, floaty text, loading
 * paws, the animated progress bar, glow ebbing and pulsing text. Components are found by scene
 * path with Scenes.Find and TextAt. Time moves only through EngineDriver.Run and Frame, so each
 * assertion depends on the time run before it. OpenBio builds the customer object and animator
 * that both bio tests show.
 */
using System.Collections.Generic;
using CatCafe.AI;
using CatCafe.Animators;
using CatCafe.Behaviours;
using CatCafe.Effects;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;
using CatCafe.UI;
using CatCafe.UI.CustomerBio;
using CatCafe.UI.Effects;
using CatCafe.UI.ModalDialogue;
using CatCafe.UIControllers;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CatCafe.Tests
{
    public class TextTests : GameTest
    {
        /// <summary>
        /// A customer in the world with its animator, opened in a bio dialogue of the given type.
        /// </summary>
        T OpenBio<T>(T customer, ModalDialogueType type, string[] paragraphs, List<bool> answers) where T : CustomerInstance
        {
            // The scene runs its first frames before the bio customer is built.
            EngineDriver.Run(0.2f);
            var go = new GameObject("BioCustomer");
            new GameObject("Skeleton").AddComponent<SkeletonAnimation>().transform.SetParent(go.transform, false);
            CustomerAnimator animator = go.AddComponent<CustomerAnimator>();
            // The scene container injects the object before SetupAnimator runs and before the
            // behaviour is added.
            Scenes.SceneContainer.InjectGameObject(go);
            animator.SetupAnimator();
            customer.Behaviour = go.AddComponent<CustomerBehaviour>();
            // Only the constructor's effect is wanted; the CustomerAI object is not kept.
            new CustomerAI(animator, (CustomerBehaviour)customer.Behaviour);
            customer.RandomCustomerInstance = new RandomCustomerInstance { FirstName = "Sam", Age = 30, Occupation = "OCCUPATION_CHEF" };
            customer.DesiredTraits = new[] { CatTrait.Friendly };
            // The dialogue's bool result is appended to answers, so a test can check how it
            // closed.
            Resolve<ModalDialogueController>().QueueModalDialogue(new CustomerBioBase(customer, "Sam", "America", "30", "OCCUPATION_CHEF",
                paragraphs, type, answers.Add));
            // Half a second lets the queued dialogue open and finish its show animation.
            EngineDriver.Run(0.5f);
            return customer;
        }

        [Fact]
        public void CustomerBioShowsNameOccupationTraitAndPortraitThenCloses()
        {
            const string window = "UI/ModalDialogues/CustomerBio/Container/Window";
            var answers = new List<bool>();
            OpenBio(new CustomerInstance(), ModalDialogueType.CustomerBio, null, answers);
            // Name and age are joined as "Sam, 30", and the occupation key comes back localised as
            // "Chef".
            Assert.Equal("Sam, 30", TextAt(window + "/Body/NameValue"));
            Assert.Equal("Chef", TextAt(window + "/Body/Occupation"));
            Assert.Equal("Friendly", TextAt(window + "/Body/PreferenceValue"));
            Assert.NotNull(Scenes.Find(window + "/Body/TraitImage").GetComponent<Image>().sprite);
            Assert.NotNull(Scenes.Find(window + "/Mask/Profile").GetComponent<RawImage>().texture);
            Assert.Equal("customersSkin", Scenes.Find("UI/ModalDialogues/CustomerBio/Container/DummyCustomer").GetComponent<SkeletonAnimation>().skeleton.Skin.Name);
            // A scale of 1 to two decimals shows the open animation has finished.
            Assert.Equal(1f, Scenes.Find(window).transform.localScale.x, 2);

            EngineDriver.Tap(Scenes.Find(window + "/FakeCloseButton"));
            EngineDriver.Run(0.5f);
            Assert.False(Scenes.Find("UI/ModalDialogues/CustomerBio").activeSelf);
            // Closing releases the profile texture and reports false to the callback.
            Assert.Null(Scenes.Find(window + "/Mask/Profile").GetComponent<RawImage>().texture);
            Assert.Equal(new[] { false }, answers);
        }

        [Fact]
        public void VipBioShowsUnlockedParagraphsAndRevealsTheNewestTrait()
        {
            const string window = "UI/ModalDialogues/VIPCustomerBio/Container/Window";
            const string slots = window + "/Body/VIPPass/Preferences/Trait";
            // With two paragraphs unlocked, Paragraph1 shows the second key, localised. Paragraph2
            // stays hidden.
            var vip = OpenBio(new VIPCustomerInstance { NoParagraphsUnlocked = 2, UnlockedTraits = new[] { CatTrait.Shy, CatTrait.Curious } },
                ModalDialogueType.VIPCustomerBio, new[] { "TRAIT_SMART", "TRAIT_CHILL", "TRAIT_SHY", "TRAIT_GENTLE" }, new List<bool>());
            Assert.Equal("About Sam", TextAt(window + "/LargeDescription/About"));
            Assert.Equal("Chef", TextAt(window + "/Body/Occupation"));
            Assert.Equal("Chill", TextAt(window + "/LargeDescription/Paragraphs/Paragraph1/Text"));
            Assert.False(Scenes.Find(window + "/LargeDescription/Paragraphs/Paragraph2").activeSelf);
            Assert.Equal("Shy", TextAt(slots + "0/Text"));
            // Trait slot 2 has no unlocked trait and shows placeholder text.
            Assert.Equal("? ? ?", TextAt(slots + "2/Text"));
            Assert.True(Scenes.Find(window + "/LargeDescription/UnlockPrompt").activeSelf);
            Assert.Equal(2, vip.NoFieldsRevealed);
            // After 2 s the newest trait, Curious, appears in slot 1 at full alpha.
            EngineDriver.Run(2f);
            Assert.Equal("Curious", TextAt(slots + "1/Text"));
            Assert.Equal(1f, Scenes.Find(slots + "1/Text").GetComponent<Text>().color.a, 2);
            // Escape closes the VIP bio just as the close button does.
            EngineDriver.PressKey(KeyCode.Escape);
            EngineDriver.Run(0.5f);
            Assert.False(Scenes.Find("UI/ModalDialogues/VIPCustomerBio").activeSelf);
        }

        [Fact]
        public void GdprSubmitRunsTheCallbackHidesAndLogsPostGdpr()
        {
            EngineDriver.Run(0.2f);
            int completed = 0;
            List<string> logs = Logs();
            Scenes.Find("UI/GDPR").GetComponent<ModalDialogueGDPR>().ShowGDPRWindow(() => completed++);
            EngineDriver.Frame();
            Assert.Equal("Privacy policy", TextAt("UI/GDPR/Title"));
            Assert.Equal("PRIVACY POLICY", TextAt("UI/GDPR/Privacy/Text"));
            Assert.Equal("SUBMIT", TextAt("UI/GDPR/Submit/Text"));
            // Tapping Submit runs the callback before any frame passes, hides the window and logs
            // PostGDPR.
            EngineDriver.Tap(Scenes.Find("UI/GDPR/Submit"));
            Assert.Equal(1, completed);
            Assert.False(Scenes.Find("UI/GDPR").activeSelf);
            Assert.Contains(logs, l => l.Contains("Analytic: PostGDPR"));
        }

        [Fact]
        public void LoginMessageAcceptRunsItsActionOnceAndAFollowUpStaysOpen()
        {
            Scenes.LoadLogin();
            var box = Scenes.Find("UI/LoginMessageBox").GetComponent<ModalDialogueLoginScreen>();
            int accepted = 0;
            // The accept action opens a follow-up message in the same box. Totals trace the calls:
            // 1 after the first accept, then 1 + 10 = 11.
            box.Show("Oops", "No connection", () => { accepted++; box.Show("Retry", "Try again", () => accepted += 10, false, false); }, true, true);
            Assert.True(Scenes.Find("UI/LoginMessageBox/ErrorBackground").activeSelf);
            // With these two flags true, the error background shows and the modal background stays
            // off.
            Assert.False(Scenes.Find("UI/LoginMessageBox/ModalBackground").activeSelf);
            EngineDriver.Tap(Scenes.Find("UI/LoginMessageBox/AcceptButton"));
            Assert.Equal(1, accepted);
            Assert.True(Scenes.Find("UI/LoginMessageBox").activeSelf);
            Assert.Equal("Retry", TextAt("UI/LoginMessageBox/Title"));
            Assert.True(Scenes.Find("UI/LoginMessageBox/ModalBackground").activeSelf);
            // Called with both flags false, the follow-up shows the modal background and hides
            // Cancel.
            Assert.False(Scenes.Find("UI/LoginMessageBox/CancelButton").activeSelf);
            EngineDriver.Tap(Scenes.Find("UI/LoginMessageBox/AcceptButton"));
            Assert.Equal(11, accepted);
        }

        [Fact]
        public void LoginMessageCancelRunsOnlyTheCancelAction()
        {
            Scenes.LoadLogin();
            var box = Scenes.Find("UI/LoginMessageBox").GetComponent<ModalDialogueLoginScreen>();
            var log = new List<string>();
            // Cancel runs only the cancel action and hides the box.
            box.Show("Sign out?", "", () => log.Add("accept"), () => log.Add("cancel"), true, false);
            EngineDriver.Tap(Scenes.Find("UI/LoginMessageBox/CancelButton"));
            Assert.Equal(new[] { "cancel" }, log);
            Assert.False(Scenes.Find("UI/LoginMessageBox").activeSelf);
        }

        [Fact]
        public void CatNameTagShownAfterAPeekIsOpaque()
        {
            EngineDriver.Run(0.1f);
            var tag = Scenes.Find("World/Cat/NameTag").GetComponent<CatNameRenderer>();
            tag.PeekAtWidget(0.5f);
            EngineDriver.Run(4f);
            // After a peek and 4 s, TryShow still brings the text to full opacity.
            tag.TryShow();
            Assert.Equal(1f, tag.Text.BaseColor.a);
        }

        [Fact]
        public void FloatyTextRisesAndLivesForTheTimerGivenToCreate()
        {
            // The prefab timer is set to 5 s, but Create is given 1 s. The object still exists at
            // 0.8 s and is gone by 1.2 s, so the lifetime comes from Create.
            Installer.FloatyTextPrefab.DeathTimer = 5f;
            FloatyTextBehaviour floaty = Resolve<FloatyTextBehaviour.Factory>().Create("NOT_ENOUGH_SC", Vector2.zero, 1f);
            Assert.Equal("Not enough coins", floaty.Text);
            Assert.Same(Scenes.Find("UI/FloatyTextCanvas").transform, floaty.transform.parent);
            EngineDriver.Run(0.8f);
            Assert.True(floaty != null);
            Assert.True(floaty.GetComponent<RectTransform>().anchoredPosition.y > 10f);
            EngineDriver.Run(0.4f);
            // Unity's == null is true for a destroyed object.
            Assert.True(floaty == null);
        }

        [Fact]
        public void LoadingPawsAppearInTurnAndHide()
        {
            var paws = Scenes.Find("UI/LoadingPaws").GetComponent<LoadingPaws>();
            paws.Show();
            EngineDriver.Run(0.1f);
            Image paw1 = Scenes.Find("UI/LoadingPaws/Paw1").GetComponent<Image>();
            Image paw3 = Scenes.Find("UI/LoadingPaws/Paw3").GetComponent<Image>();
            // At 0.1 s Paw1 is opaque and Paw3 is not yet; by 0.8 s Paw3 is opaque.
            Assert.Equal(1f, paw1.color.a);
            Assert.Equal(0f, paw3.color.a);
            EngineDriver.Run(0.7f);
            Assert.Equal(1f, paw3.color.a);
            paws.Hide();
            // Hide deactivates the object at once, without a frame.
            Assert.False(paws.gameObject.activeSelf);
        }

        [Fact]
        public void ProgressBarFillsOverASecondAndSkips()
        {
            var bar = Scenes.Find("UI/HUD/StatusPanel/XP").GetComponent<AnimatedProgressBar>();
            bar.StartCoroutine(bar.AnimateProgressBarOverTime(0.2f, 0.6f, 3f));
            EngineDriver.Run(0.5f);
            // At 0.5 s the fill is strictly between the start value 0.2 and the target 0.6.
            Assert.InRange(bar.StaticBar.fillAmount, 0.21f, 0.59f);
            Assert.False(bar.ProgressBarHasFinished);
            EngineDriver.Run(0.6f);
            // By 1.1 s the bar sits at the target, is marked finished and has hidden the green
            // bar.
            Assert.Equal(0.6f, bar.StaticBar.fillAmount, 3);
            Assert.True(bar.ProgressBarHasFinished);
            Assert.False(bar.GreenBar.gameObject.activeSelf);

            bar.StartCoroutine(bar.AnimateProgressBarOverTime(0.5f, 1.5f, 1f));
            // A new animation turns the green bar on at once.
            Assert.True(bar.GreenBar.gameObject.activeSelf);
            bar.SkipAnimation(0.3f);
            // SkipAnimation sets the fill to the value it is given, not to the animation's target.
            Assert.Equal(0.3f, bar.StaticBar.fillAmount);
        }

        [Fact]
        public void GlowEbbsAndHidesWhenStopped()
        {
            var ebbing = Scenes.Find("UI/HUD/StatusPanel/XP/Glow").GetComponent<ImageEbbing>();
            Image glow = ebbing.GetComponent<Image>();
            // Alpha starts at 0.2, and the ebbing raises it into 0.6–0.8 by 0.5 s.
            glow.color = new Color(1f, 1f, 1f, 0.2f);
            EngineDriver.Run(0.5f);
            Assert.InRange(glow.color.a, 0.6f, 0.8f);
            EngineDriver.Run(0.6f);
            Assert.InRange(glow.color.a, 0.6f, 1f);
            ebbing.Ebb = false;
            EngineDriver.Frame();
            // After Ebb is turned off, a single frame sets alpha to 0.
            Assert.Equal(0f, glow.color.a);
        }

        [Fact]
        public void TextEffectsPulseTheAlphaOnceTheGameStarts()
        {
            Text label = Scenes.Find("UI/TapToContinue/Label").GetComponent<Text>();
            var seen = new HashSet<float>();
            for (int i = 0; i < 20; i++)
            {
                EngineDriver.Run(0.05f);
                // The sleep lets real time pass between samples as well as game time.
                System.Threading.Thread.Sleep(15);
                seen.Add(label.color.a);
            }
            Assert.True(seen.Count > 5);
            // More than five distinct alphas, all between 0.2 and 1 with a small tolerance, show
            // the pulse moving.
            Assert.All(seen, a => Assert.InRange(a, 0.19f, 1.01f));
            Scenes.Find("UI/TapToContinue").GetComponent<TextEffects>().Reset();
            // Reset sets the label alpha to 0 at once.
            Assert.Equal(0f, label.color.a);
        }
    }
}
