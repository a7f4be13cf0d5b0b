/*
 * Drives the game's animators through the engine and checks what their Spine skeletons, renderers
 * and sprites show: a cat's sorting and pose changes, idle and personality ticks, blinking, a
 * saved cat and a kitten moving under their AI, cats using box, TV and butterfly furniture, name
 * tags, furniture sprites and currency sprites. Each case first lets the engine run so scene
 * objects start. It then looks objects up by scene path through the Get helpers and steps time
 * with EngineDriver.Run or Frame. RunUntil steps time until an AI reaches an action, and fails the
 * case if it never does.
 */
using System;
using System.Collections.Generic;
using CatCafe.AI;
using CatCafe.Animators;
using CatCafe.Behaviours;
using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;
using Spine.Unity;
using UnityEngine;
using Xunit;

namespace CatCafe.Tests
{
    /// <summary>Animators, kitten, furniture, widgets, sprites.</summary>
    public class AnimatorTests : GameTest
    {
        /// <summary>
        /// Scenes.Find is tried first, and GameObject.Find only when it returns null; if neither
        /// finds the path, GetComponent is called on null and throws NullReferenceException.
        /// </summary>
        static T Get<T>(string path) => (Scenes.Find(path) ?? GameObject.Find(path)).GetComponent<T>();
        /// <summary>
        /// Reads the entry now playing on one track of the skeleton's AnimationState; the cases
        /// read poses on track 0 and blinks on track 1.
        /// </summary>
        static Spine.TrackEntry Track(string skeleton, int track = 0) => Get<SkeletonAnimation>(skeleton).AnimationState.GetCurrent(track);
        /// <summary>
        /// Null when the track has no entry, since the null-conditional stops before Animation is
        /// read.
        /// </summary>
        static string Playing(string skeleton) => Track(skeleton)?.Animation.Name;

        /// <summary>
        /// Runs 0.1 s first so the scene's objects have started, then sets up the World/Cat
        /// animator as Tabby and returns it.
        /// </summary>
        CatAnimator SetUpCat()
        {
            EngineDriver.Run(0.1f);
            var cat = Get<CatAnimator>("World/Cat");
            cat.SetupAnimator("Tabby");
            return cat;
        }

        /// <summary>
        /// Steps the engine 0.05 s at a time, checking done before each step, for at most the given
        /// game time (60 s by default, about 1200 steps). It then asserts done, so a condition
        /// never reached fails the case instead of looping on.
        /// </summary>
        static void RunUntil(Func<bool> done, float seconds = 60f)
        {
            for (float t = 0; t < seconds && !done(); t += 0.05f) EngineDriver.Run(0.05f);
            Assert.True(done());
        }

        [Fact]
        public void AnimatorSortsByPositionPlusOffsetAndPlaysPreAnimationFirst()
        {
            CatAnimator cat = SetUpCat();
            // With an offset of 1 the three skeleton parts come out at -2099, -2098 and -2097, one
            // step apart in part order.
            cat.OffsetSortingOrder(1);
            EngineDriver.Run(0.1f);
            Assert.Equal(-2099, Get<MeshRenderer>("World/Cat/Skeleton/0").sortingOrder);
            Assert.Equal(-2098, Get<MeshRenderer>("World/Cat/Skeleton/1").sortingOrder);
            Assert.Equal(-2097, Get<MeshRenderer>("World/Cat/Skeleton/2").sortingOrder);

            // Gives Sitting_Couch a single pre-animation through the private field. Setting the
            // mode must then play Chair_Sit_Pre first, with Chair_Sit_Idle queued as the next
            // entry on the same track.
            Scenes.Set(cat, "_modesToPres", new Dictionary<AnimationMode, string[]> { { AnimationMode.Sitting_Couch, new[] { "Chair_Sit_Pre" } } });
            cat.SetMode(AnimationMode.Sitting_Couch);
            Assert.Equal("Chair_Sit_Pre", Playing("World/Cat/Skeleton"));
            Assert.Equal("Chair_Sit_Idle", Track("World/Cat/Skeleton").Next.Animation.Name);
            // Hiding has no entry in the pre-animation table set above and goes straight to one of
            // two sleep poses, so either name is accepted.
            cat.SetMode(AnimationMode.Hiding);
            Assert.Equal(AnimationMode.Hiding, cat.GetCurrentMode());
            Assert.Contains(Playing("World/Cat/Skeleton"), new[] { "Sleep_Sexy", "Sleep_Extreme" });
        }

        [Fact]
        public void IdleTickPlaysOutThenPoseReturns()
        {
            SetUpCat();
            // After setup the cat opens with the Stretch tick; it still plays at 0.5 s, and by 1.1
            // s it has played out and the Idle pose is back.
            EngineDriver.Run(0.5f);
            Assert.Equal("Stretch", Playing("World/Cat/Skeleton"));
            EngineDriver.Run(0.6f);
            Assert.Equal("Idle", Playing("World/Cat/Skeleton"));
        }

        [Fact]
        public void PersonalityPoseWithoutTickTableTakesPersonalityTicks()
        {
            CatAnimator cat = SetUpCat();
            // Three personality flags are on and Sitting_Floor takes its ticks from them:
            // Pers_Friendly by 6.2 s, then Pers_Assertive 2.1 s later.
            cat.SetPersonalityAnimations(new PersonalityAnimationsData { Pers_Assertive = true, Pers_Friendly = true, Pers_Adventurous = true });
            cat.SetMode(AnimationMode.Sitting_Floor);
            EngineDriver.Run(6.2f);
            Assert.Equal("Pers_Friendly", Playing("World/Cat/Skeleton"));
            EngineDriver.Run(2.1f);
            Assert.Equal("Pers_Assertive", Playing("World/Cat/Skeleton"));
        }

        [Fact]
        public void CatBlinksUnlessItsPoseForbidsIt()
        {
            var cat = Get<CatAnimator>("World/Cat");
            // Both blink periods go to zero before the setup runs, so a blink is due on the first
            // frame after setup.
            Scenes.Set(cat, "_blinkPeriodMax", 0f);
            Scenes.Set(cat, "_blinkPeriodMin", 0f);
            SetUpCat();
            EngineDriver.Frame();
            Assert.Equal("Blink_Normal", Track("World/Cat/Skeleton", 1).Animation.Name);
            cat.SetMode(AnimationMode.Scratching);
            // Track 1 is cleared by hand after Scratching is set. The null after 0.2 s then shows
            // that no new blink started in that pose, not only that an old one ended.
            Get<SkeletonAnimation>("World/Cat/Skeleton").AnimationState.ClearTrack(1);
            EngineDriver.Run(0.2f);
            Assert.Null(Track("World/Cat/Skeleton", 1));
        }

        /// <summary>
        /// The world as it is now is saved, so the game's start (the first frame) loads it.
        /// </summary>
        void StartWithSavedWorld()
        {
            Resolve<GameLoadManager>().SaveWorld();
            EngineDriver.Frame();
        }

        [Fact]
        public void SavedCatComesInTickingWalksThenRestsAndSortsByItsY()
        {
            // CAT_001 is saved at (1, 2). CAT_002 at level 0 is saved too but, as the next
            // assertion shows, gets no object in the world.
            Resolve<WorldManager>().AddCat(new CatInstance { ItemID = "CAT_001", PositionX = 1f, PositionY = 2f });
            Resolve<WorldManager>().AddCat(new CatInstance { ItemID = "CAT_002", Level = 0 });
            StartWithSavedWorld();
            Assert.Null(GameObject.Find("CAT_002"));
            // The loaded cat at y 2 sorts its first part at -2100 and opens with the Stretch tick.
            Assert.Equal(-2100, Get<MeshRenderer>("CAT_001/Skeleton/0").sortingOrder);
            Assert.Equal("Stretch", Playing("CAT_001/Skeleton"));
            // Assert.IsType both checks and casts, so ai is the loaded cat's CatAI for the action
            // checks that follow.
            CatAI ai = Assert.IsType<CatAI>(Get<BehaviourBase>("CAT_001").AI);

            EngineDriver.Frame();
            // One frame after loading, the AI has picked MoveToPoint and the animator has followed
            // with Walking.
            Assert.Equal(CatAction.MoveToPoint, ai.CurrentAction);
            Assert.Equal(AnimationMode.Walking, Get<CatAnimator>("CAT_001").GetCurrentMode());
            RunUntil(() => ai.CurrentAction == CatAction.Wait);
            // Once the walk ends in Wait and a frame passes, the pose is Idle and the sorting
            // order matches CalculateSortingOrderFromCoordinate for the cat's new position.
            EngineDriver.Frame();
            Assert.Equal(AnimationMode.Idle, Get<CatAnimator>("CAT_001").GetCurrentMode());
            Assert.Equal(AnimatorBase.CalculateSortingOrderFromCoordinate(Get<BehaviourBase>("CAT_001").transform.position),
                Get<MeshRenderer>("CAT_001/Skeleton/0").sortingOrder);
        }

        [Fact]
        public void KittenComesOutOfItsBoxSprintsRestsThreeSecondsAndRetreatsWhenEventEnds()
        {
            // An active kitten event in the saved world brings the kitten and its open box in at
            // the start.
            Resolve<WorldManager>().World.TimedEvents.AddInstance(new TimedEventInstance { EventType = TimedEventType.KittenEvent, IsEventActive = true });
            StartWithSavedWorld();
            Assert.Equal("Kitten_Box_Open", Get<SpriteRenderer>("World/KittenBox/Sprite").sprite.name);
            var behaviour = Get<KittenBehaviour>("Kitten");
            KittenAI ai = Assert.IsType<KittenAI>(behaviour.AI);
            // The private sprint count is set to 1 before the first frame; the kitten then runs
            // once to a target point and waits there.
            Scenes.Set(ai, "_sprintCount", 1);

            EngineDriver.Frame();
            Assert.Equal(CatAction.MoveToPoint, ai.CurrentAction);
            Assert.Equal("Run", Playing("Kitten/Skeleton"));
            RunUntil(() => ai.CurrentAction == CatAction.Wait);
            Assert.Equal((Vector2)behaviour.transform.position, ai.TargetPoint);
            // Rest timing: 2.8 s into the wait it is still idle in Wait, and by 3.1 s it has moved
            // on to MoveToPoint, so the rest lasts about three seconds.
            EngineDriver.Run(2.8f);
            Assert.Equal(AnimationMode.Idle, Get<KittenAnimator>("Kitten").GetCurrentMode());
            Assert.Equal(CatAction.Wait, ai.CurrentAction);
            EngineDriver.Run(0.3f);
            Assert.Equal(CatAction.MoveToPoint, ai.CurrentAction);

            // Ending the event moves the AI to Retreat. Retreat turns dragging off and plays Walk
            // until the kitten reaches the origin, after which the box is closed.
            Resolve<WorldManager>().GetTimedEventInstanceForEventType(TimedEventType.KittenEvent).IsEventActive = false;
            RunUntil(() => ai.CurrentAction == CatAction.Retreat);
            Assert.False(behaviour.DragEnabled);
            Assert.Equal("Walk", Playing("Kitten/Skeleton"));
            RunUntil(() => behaviour.HasReachedTarget);
            Assert.Equal(Vector3.zero, behaviour.transform.position);
            ((KittenBoxAI)Get<BehaviourBase>("World/KittenBox").AI).PlayCloseBoxAnimation();
            Assert.Equal("Kitten_Box_Closed", Get<SpriteRenderer>("World/KittenBox/Sprite").sprite.name);
        }

        /// <summary>
        /// Activates the piece under World/Furniture, calls Setup with the piece's own Instance and
        /// the resource and furniture managers, and runs 0.1 s before returning it.
        /// </summary>
        T SetUpFurniture<T>(string name) where T : InteractiveFurnitureAnimatorBase
        {
            Scenes.Find("World/Furniture/" + name).SetActive(true);
            var furniture = Get<T>("World/Furniture/" + name);
            furniture.Setup(furniture.Instance, Resolve<ResourceManager>(), Resolve<FurnitureManager>());
            EngineDriver.Run(0.1f);
            return furniture;
        }

        // A cat of the game, made as adoption makes it, with its CatAI.
        CatAI GameCat()
        {
            // Made through CatManager from a level-1 instance; the resulting object is found by
            // its ItemID name.
            Resolve<CatManager>().CreateCatInWorldFromInstance(new CatInstance { ItemID = "CAT_001", Level = 1 });
            return (CatAI)Get<BehaviourBase>("CAT_001").AI;
        }

        [Fact]
        public void GameCatInBoxStaysAtItsSpotPlaysBoxAnimationsAndSortsBetweenItsParts()
        {
            var box = SetUpFurniture<InteractiveBox>("Box");
            Scenes.Find("World/Furniture/Box").transform.position = new Vector2(1f, 2f);
            // With the box moved to (1, 2) after setup, the cat plays Int_Box_Pre with
            // Int_Box_Idle queued, and the box's own skeleton plays Int_Box_Pre too. The cat's
            // shadow is hidden.
            CatAI ai = GameCat();
            ai.UseFurniture(box);
            EngineDriver.Frame();
            Assert.True(Get<CatAnimator>("CAT_001").GetIsFacingRight());
            Assert.Equal("Int_Box_Pre", Playing("CAT_001/Skeleton"));
            Assert.Equal("Int_Box_Idle", Track("CAT_001/Skeleton").Next.Animation.Name);
            Assert.Equal("Int_Box_Pre", Playing("World/Furniture/Box/FurnitureRenderer/FurnitureSkeleton"));
            Assert.False(Get<SpriteRenderer>("CAT_001/Shadow").enabled);
            // The cat's first part at -2099 lies below the box's second separated part at -2095,
            // so the cat draws between the box's parts.
            Assert.Equal(-2099, Get<MeshRenderer>("CAT_001/Skeleton/0").sortingOrder);
            Assert.Equal(-2095, Get<SkeletonAnimation>("World/Furniture/Box/FurnitureRenderer/FurnitureSkeleton")
                .GetComponent<Spine.Unity.Modules.SkeletonRenderSeparator>().partsRenderers[1].MeshRenderer.sortingOrder);
            // After 6 s the cat stands exactly on the box's Interaction point, in UpOnSurface,
            // with the idle loop playing.
            EngineDriver.Run(6f);
            Assert.Equal(Scenes.Find("World/Furniture/Box/Interaction").transform.position, Get<BehaviourBase>("CAT_001").transform.position);
            Assert.Equal(CatAction.UpOnSurface, ai.CurrentAction);
            Assert.Equal("Int_Box_Idle", Playing("CAT_001/Skeleton"));

            // Stopping brings the shadow back and takes the AI off UpOnSurface; once it waits
            // again, its sort order follows its position again.
            box.StopCatInteraction();
            EngineDriver.Run(0.1f);
            Assert.True(Get<SpriteRenderer>("CAT_001/Shadow").enabled);
            Assert.NotEqual(CatAction.UpOnSurface, ai.CurrentAction);
            RunUntil(() => ai.CurrentAction == CatAction.Wait);
            EngineDriver.Frame();
            Assert.Equal(AnimatorBase.CalculateSortingOrderFromCoordinate(Get<BehaviourBase>("CAT_001").transform.position),
                Get<MeshRenderer>("CAT_001/Skeleton/0").sortingOrder);
        }

        [Fact]
        public void TvTogglesCommercialAndButterflyPlaysWithCat()
        {
            const string tvSkeleton = "World/Furniture/TV/FurnitureRenderer/FurnitureSkeleton";
            var tv = SetUpFurniture<InteractiveTV>("TV");
            // Each ToggleCommercial call flips the TV between Commercial and Off.
            tv.ToggleCommercial();
            Assert.Equal("Commercial", Playing(tvSkeleton));
            tv.ToggleCommercial();
            Assert.Equal("Off", Playing(tvSkeleton));
            CatAI ai = GameCat();
            // A cat using the TV plays Int_Tv and turns the commercial on.
            ai.UseFurniture(tv);
            EngineDriver.Frame();
            Assert.Equal("Int_Tv", Playing("CAT_001/Skeleton"));
            Assert.Equal("Commercial", Playing(tvSkeleton));
            var butterfly = SetUpFurniture<InteractiveButterfly>("Butterfly");
            Assert.Equal("Gothic", butterfly.SkeletonAnimation.Skeleton.Skin.Name);
            // The cat is turned left, so the later facing check shows the butterfly turning it
            // right again.
            Get<CatAnimator>("CAT_001").SetFaceRight(false);
            // Stopping the interaction also returns the TV to Off.
            tv.StopCatInteraction();
            Assert.Equal("Off", Playing(tvSkeleton));
            // Handed on in the frame the TV stops.
            ai.UseFurniture(butterfly);
            EngineDriver.Frame();
            Assert.True(Get<CatAnimator>("CAT_001").GetIsFacingRight());
            Assert.Equal("Int_Butterfly", Playing("CAT_001/Skeleton"));
            EngineDriver.Run(1f);
            // One second into using the butterfly, the AI is in UpOnSurface.
            Assert.Equal(CatAction.UpOnSurface, ai.CurrentAction);
        }

        [Fact]
        public void FurnitureSpriteForegroundAndTint()
        {
            EngineDriver.Run(0.1f);
            Scenes.Find("World/Furniture/Box").SetActive(true);
            var sprite = Get<FurnitureAnimator>("World/Furniture/Box/Sprite");
            // FURN_001's data sets both the main sprite and a FURN_001_Foreground sprite.
            sprite.SetFurnitureSprite(Resolve<DataManager>().FurnitureDB.GetByID("FURN_001"));
            Assert.Equal("FURN_001", sprite.Renderer.sprite.name);
            Assert.Equal("FURN_001_Foreground", sprite.ForegroundRenderer.sprite.name);
            // The tint reaches the foreground renderer as well; resetting restores white on the
            // main renderer.
            sprite.SetRendererTint(Color.red);
            Assert.Equal(Color.red, sprite.ForegroundRenderer.color);
            sprite.ResetRendererTint();
            Assert.Equal(Color.white, sprite.Renderer.color);
        }

        [Fact]
        public void NameTagHidesInFurnitureAndSnapshotModesAndFollowsBone()
        {
            EngineDriver.Run(0.1f);
            var tag = Get<CatNameRenderer>("World/Cat/NameTag");
            GameObject text = Scenes.Find("World/Cat/NameTag/FrontText");
            tag.SetText("Mittens");
            Resolve<FurnitureManager>().SetFurnitureMode(true);
            // TryShow while furniture mode is on leaves the text hidden; leaving the mode shows
            // it. Snapshot mode hides and shows it the same way.
            tag.TryShow();
            Assert.False(text.activeSelf);
            Resolve<FurnitureManager>().SetFurnitureMode(false);
            Assert.True(text.activeSelf);
            Resolve<SnapshotModeManager>().EnterSnapshotMode();
            Assert.False(text.activeSelf);
            Resolve<SnapshotModeManager>().ExitSnapshotMode();
            Assert.True(text.activeSelf);
            Assert.Equal("Mittens", text.transform.Find("ShadowText").GetComponent<TextMesh>().text);
            // The mode still on, or the disabled flag, keeps the tag hidden when a mode ends.
            Resolve<SnapshotModeManager>().EnterSnapshotMode();
            Resolve<FurnitureManager>().SetFurnitureMode(true);
            Resolve<FurnitureManager>().SetFurnitureMode(false);
            Assert.False(text.activeSelf);
            Resolve<FurnitureManager>().SetFurnitureMode(true);
            Resolve<SnapshotModeManager>().ExitSnapshotMode();
            Assert.False(text.activeSelf);
            tag.SetWidgetDisabled(true);
            // With the widget disabled, ending the last mode still leaves the text hidden.
            Resolve<FurnitureManager>().SetFurnitureMode(false);
            Assert.False(text.activeSelf);

            Spine.Bone bone = Get<SkeletonAnimation>("World/Cat/Skeleton").Skeleton.Bones.Find(b => b.Data.Name == "root");
            // The root bone is moved to X 0.5; after one frame of following with offset (0, 1),
            // the tag sits at (1.5, 3).
            bone.X = 0.5f;
            // A hidden tag starts no follow, so no coroutine error is logged.
            List<string> logs = Logs();
            tag.gameObject.SetActive(false);
            tag.StartFollowBehaviour(Get<BehaviourBase>("World/Cat"), bone, new Vector2(0f, 1f));
            Assert.Empty(logs);
            tag.gameObject.SetActive(true);
            tag.StartFollowBehaviour(Get<BehaviourBase>("World/Cat"), bone, new Vector2(0f, 1f));
            EngineDriver.Frame();
            Assert.Equal(new Vector3(1.5f, 3f, 0f), tag.transform.position);
        }

        [Fact]
        public void SpritesByCurrencyEventItemPreviewAndHint()
        {
            EngineDriver.Run(0.1f);
            var sprites = Resolve<SpriteResourceManager>();
            // With no active event the event currency sprite is EventItem_Catnip; an active
            // event's image path replaces it.
            Assert.Equal("EventItem_Catnip", sprites.GetCurrencySpriteName(Currency.EventCurrency));
            Resolve<IGEventManager>().ActiveIGEvent = new IGEventItemData { EventImagePath = "EventItem_Leaves" };
            Assert.Equal("EventItem_Leaves", sprites.GetCurrencySpriteName(Currency.EventCurrency));
            Assert.Equal("Heart", sprites.GetCurrencySpriteName(Currency.KittenCurrency));
            Assert.Equal("FishCoin", sprites.LoadSpriteFromBundle("Sprites/Currencies", "FishCoin").name);
            Assert.Equal("ITEM_002", sprites.GetSpriteForUpgradeItemID("ITEM_002").name);
            Assert.Equal("FURN_018", sprites.GetPreviewSpriteForFurnitureID("FURN_018").name);
            Assert.Equal("Tap", sprites.GetSpriteForGoalHelpSpriteName("Tap").name);
            // Index 5 of the Tokens tier list maps to Token_06 through the resource manager.
            Assert.Equal("Token_06", Resolve<ResourceManager>().GetSpriteFromEnum(sprites.CurrencyToTieredShopSpriteType[Currency.Tokens][5]).name);
        }
    }
}
