using System.Collections.Generic;
using Zenject;
using CatCafe.Enums;
using CatCafe.Instances;

namespace CatCafe.Managers
{
    public class GoalManager
    {
        WorldManager _worldManager;

        [Inject]
        public void Initialise(WorldManager worldManager)
        {
            _worldManager = worldManager;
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
