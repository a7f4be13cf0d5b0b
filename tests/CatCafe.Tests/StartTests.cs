/*
 * Drives game start-up through GameTest's scene, Resolve and EngineDriver. It covers
 * StartableManager holding tickables until the installer is enabled, the first-play grant,
 * CoroutineRunner's load queue and its single customer-entry slot, pause and resume, saving and
 * reloading scenes, routing of tracked events to counts, logs and goals, developer flags in
 * GlobalSettings, and the login scene factories. Game time moves only through EngineDriver.Run and
 * Frame, so every asserted order follows the steps each test takes.
 */
using System.Collections;
using System.Collections.Generic;
using CatCafe.Enums;
using CatCafe.Injection;
using CatCafe.Instances;
using CatCafe.Interfaces;
using CatCafe.Managers;
using CatCafe.UI.InputBlocking;
using UnityEngine;
using Xunit;

namespace CatCafe.Tests
{
    public class StartTests : GameTest
    {
        /// <summary>
        /// Counts Tick calls, to show whether StartableManager is ticking it.
        /// </summary>
        class Counter : IGameTickable
        {
            public int Ticks;
            public void Tick() { Ticks++; }
        }

        [Fact]
        public void TickablesWaitForTheGameToStart()
        {
            var counter = new Counter();
            StartableManager startable = Resolve<StartableManager>();
            startable.RegisterForTickUpdates(counter);
            // While Installer is disabled the game does not start, and registered tickables
            // receive no ticks.
            Installer.enabled = false;
            EngineDriver.Run(0.5f);
            Assert.False(startable.IsGameStarted());
            Assert.Equal(0, counter.Ticks);
            Installer.enabled = true;
            EngineDriver.Run(0.5f);
            Assert.True(startable.IsGameStarted());
            Assert.True(counter.Ticks > 0);

            // Unregistered and registered again in one frame, it keeps ticking.
            startable.UnregisterForTickUpdates(counter);
            startable.RegisterForTickUpdates(counter);
            EngineDriver.Run(0.1f);
            // A later count higher than this one shows ticking goes on after the re-registration.
            int ticks = counter.Ticks;
            EngineDriver.Run(0.1f);
            Assert.True(counter.Ticks > ticks);
        }

        [Fact]
        public void FirstTimePlayGivesScAndCat003()
        {
            InventoryManager inventory = Resolve<InventoryManager>();
            // Read before the first frames, so the grant shows as a difference of 5.
            long before = inventory.GetCurrency(Currency.SC);
            // Nullable, so NotNull proves the event was raised with any value.
            bool? raised = null;
            Resolve<CatManager>().OnCatUpgradeStatusChanged += available => raised = available;
            EngineDriver.Run(1f);
            Assert.Equal(before + 5, inventory.GetCurrency(Currency.SC));
            Assert.Contains(Resolve<WorldManager>().GetAllCats(), c => c.ItemID == "CAT_003" && c.Level == 0);
            Assert.False(Resolve<WorldManager>().GetInventory().firstTimePlaying);
            Assert.NotNull(raised);
        }

        /// <summary>
        /// WaitForSeconds runs on game time, so this step's end is logged only after EngineDriver
        /// advances 0.1 s.
        /// </summary>
        static IEnumerator Step(List<string> log, string name)
        {
            log.Add(name + " start");
            yield return new WaitForSeconds(0.1f);
            log.Add(name + " end");
        }

        [Fact]
        public void CoroutineRunnerRunsQueuedCoroutinesOneAtATimeInOrder()
        {
            var log = new List<string>();
            CoroutineRunner runner = Resolve<CoroutineRunner>();
            runner.AddCoroutineToLoad(Step(log, "a"));
            runner.AddCoroutineToLoad(Step(log, "b"));
            EngineDriver.Run(0.5f);
            // "b start" comes after "a end": the runner runs queued coroutines one at a time.
            Assert.Equal(new[] { "a start", "a end", "b start", "b end" }, log);
        }

        [Fact]
        public void CustomerEntryWaitsForTheRunningLoader()
        {
            var log = new List<string>();
            // Loading still runs while the installer is disabled.
            Installer.enabled = false;
            CoroutineRunner runner = Resolve<CoroutineRunner>();
            runner.AddCoroutineToLoad(Step(log, "a"));
            EngineDriver.Run(0.05f);
            runner.StartLoadingCustomerToEnter(Step(log, "customer"));
            EngineDriver.Run(0.05f);
            // After 0.1 s in total, "a" is still waiting, and the customer entry has not started.
            Assert.Equal(new[] { "a start" }, log);
            EngineDriver.Run(0.5f);
            Assert.Equal(new[] { "a start", "a end", "customer start", "customer end" }, log);
        }

        [Fact]
        public void OnlyOneCustomerEntryIsHeldUntilCleared()
        {
            var log = new List<string>();
            CoroutineRunner runner = Resolve<CoroutineRunner>();
            runner.StartLoadingCustomerToEnter(Step(log, "first"));
            // The slot is held by "first", so "second" is dropped and never logs, even after
            // "first" ends.
            runner.StartLoadingCustomerToEnter(Step(log, "second"));
            EngineDriver.Run(0.5f);
            Assert.Equal(new[] { "first start", "first end" }, log);
            // Clearing frees the slot for the next customer entry.
            runner.ClearLoadingCustomerCoroutine();
            runner.StartLoadingCustomerToEnter(Step(log, "third"));
            EngineDriver.Frame();
            EngineDriver.Frame();
            // Two frames let "third" start; stopping it means "third end" is never logged.
            runner.StopLoadingCustomerToEnter();
            EngineDriver.Run(0.5f);
            Assert.Equal("third start", log[log.Count - 1]);
        }

        [Fact]
        public void PauseAndResumeRaiseEventsAndLogActivationWhenSavingToTheServer()
        {
            GamePauseManager pause = Resolve<GamePauseManager>();
            // With local saving off, resuming is expected to log a line containing "activation".
            Scenes.ProjectContext.GetComponent<GlobalSettings>().SaveLocally = false;
            var events = new List<string>();
            // The list is checked after the calls, so it must also collect lines written later.
            List<string> logs = Logs();
            pause.OnGamePaused += () => events.Add("paused");
            pause.OnGameResumed += () => events.Add("resumed");
            pause.TriggerOnGamePaused();
            // PauseDuration follows real time; the 20 ms sleep is checked against 15 ms to allow
            // for timer resolution.
            System.Threading.Thread.Sleep(20);
            pause.TriggerOnGameResumed();
            Assert.Equal(new[] { "paused", "resumed" }, events);
            Assert.True(pause.PauseDuration.TotalMilliseconds >= 15);
            Assert.Contains(logs, l => l.Contains("activation"));
        }

        [Fact]
        public void PausingTheAppSavesTheWorldForTheNextLoad()
        {
            // The first second covers the first-play grant of 5 SC.
            EngineDriver.Run(1f);
            List<string> logs = Logs();
            Resolve<InventoryManager>().ModifyCurrency(Currency.SC, 1000);
            EngineDriver.ApplicationPause(true);
            EngineDriver.ApplicationPause(false);
            Assert.Contains(logs, l => l.StartsWith("Game was paused for "));
            Scenes.LoadGame();
            EngineDriver.Frame();
            // 1005 is the 5 SC granted on first play plus the 1000 added before pausing, read from
            // the saved world.
            Assert.Equal(1005, Resolve<InventoryManager>().GetCurrency(Currency.SC));
        }

        [Fact]
        public void TwoLoadsInARowLeaveOnlyTheLastScenesObjects()
        {
            Resolve<WorldManager>().AddCat(new CatInstance { ItemID = "CAT_001", Level = 1 });
            Resolve<GameLoadManager>().SaveWorld();
            // Each scene left makes the saved cat as it starts, in its last frame.
            Scenes.LoadGame();
            Scenes.LoadGame();
            EngineDriver.Frame();
            // Renaming the found object means a second Find succeeds only if another CAT_001
            // exists.
            GameObject.Find("CAT_001").name = "Counted";
            Assert.Null(GameObject.Find("CAT_001"));
        }

        [Fact]
        public void AnUnfinishedGoalOfTheSavedWorldMovesFromTheStart()
        {
            Resolve<WorldManager>().World.Goals.AddInstance(new GoalInstance { EventType = TrackedEvent.BioOpened, Amount = 3 });
            Resolve<GameLoadManager>().SaveWorld();
            EngineDriver.Frame();
            Resolve<StatisticsManager>().SendEvent(TrackedEvent.BioOpened);
            // This goal counts from the saved world without AddTrackedEventToGoalTracking, unlike
            // the goal added after start below.
            Assert.Equal(1, Resolve<WorldManager>().World.Goals.Items[0].currentAmount);
        }

        [Fact]
        public void TrackedEventsGoWhereTheDataAndGoalListSay()
        {
            EngineDriver.Run(0.2f);
            StatisticsManager statistics = Resolve<StatisticsManager>();
            WorldManager world = Resolve<WorldManager>();
            var goal = new GoalInstance { EventType = TrackedEvent.BioOpened, Amount = 3 };
            world.World.Goals.AddInstance(goal);
            List<string> logs = Logs();

            statistics.SendEvent(TrackedEvent.TopupCatItems);
            statistics.SendEvent(TrackedEvent.BioOpened);
            // TopupCatItems is logged but not counted in the world, while BioOpened is counted but
            // not logged as an analytic.
            Assert.Equal(0, world.GetEventCount(TrackedEvent.TopupCatItems));
            Assert.Equal(1, world.GetEventCount(TrackedEvent.BioOpened));
            Assert.Contains(logs, l => l.Contains("TopupCatItems"));
            Assert.DoesNotContain(logs, l => l.Contains("Analytic: BioOpened"));
            // A goal added after start does not move until its event is added to goal tracking.
            Assert.Equal(0, goal.currentAmount);

            statistics.AddTrackedEventToGoalTracking(TrackedEvent.BioOpened);
            statistics.SendEvent(TrackedEvent.BioOpened);
            Assert.Equal(1, goal.currentAmount);
            // Removing the event stops the goal, so it stays at 1.
            statistics.RemoveTrackedEventToGoalTracking(TrackedEvent.BioOpened);
            statistics.SendEvent(TrackedEvent.BioOpened);
            Assert.Equal(1, goal.currentAmount);
        }

        [Fact]
        public void DeveloperFlagsNeedTheMasterSwitch()
        {
            GlobalSettings settings = Scenes.ProjectContext.GetComponent<GlobalSettings>();
            // Defaults here: the dev menu is on and free purchases are off.
            Assert.True(settings.DevMenuEnabled);
            Assert.False(settings.FreePurchases);
            // Turning off the master switch turns DevMenuEnabled off as well.
            settings.EnableDeveloperFeatures = false;
            Assert.False(settings.DevMenuEnabled);
            Assert.Equal(settings.iosBuildNumber, settings.BuildNumber);
        }

        [Fact]
        public void LoginSceneFactoriesMakeNamedCopies()
        {
            LoginInstaller login = Scenes.LoadLogin();
            EngineDriver.Frame();
            Assert.True(Resolve<StartableManager>().IsGameStarted());
            // Create returns a new object named like the prefab, not the prefab itself.
            InputBlocker blocker = Resolve<InputBlocker.Factory>().Create();
            Assert.Equal("InputBlockerPanel", blocker.name);
            Assert.NotSame(login.InputBlockerPanelPrefab, blocker);
            Assert.Equal("DeviceAccountCard", Resolve<CatCafe.UI.DeviceAccountCard.Factory>().Create().name);
        }
    }
}
