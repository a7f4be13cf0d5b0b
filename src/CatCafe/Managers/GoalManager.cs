using System.Collections.Generic;
using Zenject;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Interfaces;

namespace CatCafe.Managers
{
    public class GoalManager : IGameStartable
    {
        WorldManager _worldManager;
        StatisticsManager _statisticsManager;

        [Inject]
        public void Initialise(WorldManager worldManager, StatisticsManager statisticsManager, StartableManager startableManager)
        {
            _worldManager = worldManager;
            _statisticsManager = statisticsManager;
            startableManager.RegisterForStartup(this);
        }

        /// <summary>
        /// Each unfinished goal of the loaded world has its event tracked from the game's start.
        /// </summary>
        public void GameStarted()
        {
            foreach (GoalInstance goal in _worldManager.World.Goals.Items)
            {
                if (goal.currentAmount < goal.Amount)
                {
                    _statisticsManager.AddTrackedEventToGoalTracking(goal.EventType);
                }
            }
        }

        /// <summary>
        /// Moves on by one every unfinished goal of the world that counts this event.
        /// </summary>
        public void ManageGoals(TrackedEvent trackedEvent, Dictionary<string, string> data)
        {
            foreach (GoalInstance goal in _worldManager.World.Goals.Items)
            {
                if (goal.EventType == trackedEvent && goal.currentAmount < goal.Amount)
                {
                    goal.currentAmount++;
                }
            }
        }
    }
}
