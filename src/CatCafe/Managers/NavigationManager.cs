using CatCafe.Behaviours;
using UnityEngine;
using Zenject;

namespace CatCafe.Managers
{
    /// <summary>
    /// Points in the walkable world area, taken from the scene's WorldBounds.
    /// </summary>
    public class NavigationManager
    {
        private WorldBounds _worldBounds;

        [Inject]
        public void Initialise(WorldBounds worldBounds)
        {
            _worldBounds = worldBounds;
        }

        public Vector2 FindRandomPointInWorldArea()
        {
            return _worldBounds.GetRandomPointInBounds();
        }

        public Vector2 GetClosestPointInWorldArea(Vector2 point)
        {
            return _worldBounds.GetClosestInBoundsPoint(point);
        }
    }
}
