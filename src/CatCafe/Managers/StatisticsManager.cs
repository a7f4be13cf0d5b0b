/*
 * Routes each tracked game event to up to three consumers: analytics logging, a per-event counter
 * kept by WorldManager, and goal handling in GoalManager. Analytics and statistics membership
 * comes once from the TrackedEventDB flags in SetupEventLists, while goal membership is added and
 * removed at runtime. SetupEventLists must therefore run before SendEvent, or only goal events get
 * through.
 */
using System.Collections;
using System.Collections.Generic;

using Zenject;
using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Interfaces;

namespace CatCafe.Managers
{
    public class StatisticsManager
    {
        WorldManager _worldManager;
        DataManager _dataManager;
        AnalyticsManager _analyticsManager;
        GoalManager _goalManager;
        IList<TrackedEvent> _analyticsEvents = new List<TrackedEvent>();
        IList<TrackedEvent> _goalEvents = new List<TrackedEvent>();
        IList<TrackedEvent> _statisticsEvents = new List<TrackedEvent>();

        [Inject]
        void Initialize( WorldManager worldManager,
                         DataManager dataManager,
                         AnalyticsManager analyticsManager,
                         GoalManager goalManager) { 
            _worldManager = worldManager;
            _dataManager = dataManager;
            _analyticsManager = analyticsManager;
            _goalManager = goalManager;
        }
        
        /// <summary>
        /// Each record's two flags are checked separately, so one event can be both logged and
        /// counted; calling this again appends the same events a second time.
        /// </summary>
        public void SetupEventLists() {
            foreach (TrackedEventData trackedEventData in _dataManager.TrackedEventDB.Items) {
                if (trackedEventData.Analytics) {
                    _analyticsEvents.Add (trackedEventData.TrackedEvent);
                }
                if (trackedEventData.Stats) {
                    _statisticsEvents.Add (trackedEventData.TrackedEvent);
                }
            }
        }
        
        /// <summary>
        /// The three checks are independent, so one event can reach all three consumers; data may
        /// be null and is passed unchanged to analytics and goals, while the statistic counter
        /// ignores it.
        /// </summary>
        public void SendEvent(TrackedEvent trackedEvent, Dictionary <string,string> data = null) {
            if (_analyticsEvents.Contains (trackedEvent)) {
                SendAnalytic (trackedEvent, data);
            }
            if (_statisticsEvents.Contains (trackedEvent)) {
                TrackStatistic (trackedEvent);
            }
            if (_goalEvents.Contains (trackedEvent)) {
                UnityEngine.Debug.Log(trackedEvent);
                ManageGoals(trackedEvent, data);
            }
        }
        
        public void AddTrackedEventToGoalTracking(TrackedEvent trackedEvent) {
            // Duplicates are allowed, and List.Remove drops only the first match, so an event
            // added twice must be removed twice before goal handling stops receiving it.
            _goalEvents.Add (trackedEvent);
        }

        public void RemoveTrackedEventToGoalTracking (TrackedEvent trackedEvent) {
            _goalEvents.Remove (trackedEvent);
        }

        private void SendAnalytic(TrackedEvent trackedEvent, Dictionary <string,string> data) {
            _analyticsManager.LogAnalytic (trackedEvent, data);
        }

        private void TrackStatistic(TrackedEvent trackedEvent) {
            _worldManager.IncrementEvent (trackedEvent);
        }

        private void ManageGoals(TrackedEvent trackedEvent, Dictionary <string,string> data) {
            _goalManager.ManageGoals (trackedEvent, data);
        }
    }
}
