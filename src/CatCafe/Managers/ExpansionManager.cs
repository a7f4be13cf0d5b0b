using System;
using System.Linq;
using CatCafe.Behaviours;
using CatCafe.Data;
using UnityEngine;
using Zenject;

namespace CatCafe.Managers
{
    /// <summary>
    /// The café grows to the right: the first expansion is the scene's WorldBounds, and each later
    /// one opens at its player level and adds EXPANSION_WIDTH.
    /// </summary>
    public class ExpansionManager
    {
        private const float EXPANSION_WIDTH = 10f;
        private readonly int[] _unlockLevels = { 0, 5, 10 };

        public float CameraMargin = 1f;
        public event Action<Rect> OnUpdateWorldArea;

        private InventoryManager _inventoryManager;
        private WorldBounds _worldBounds;
        // Each load of the game scene makes a new manager; only the live one follows the level.
        private static Action<int, LevelData> _levelUpHandler;

        [Inject]
        public void Initialise(InventoryManager inventoryManager, WorldBounds worldBounds)
        {
            _inventoryManager = inventoryManager;
            _worldBounds = worldBounds;
            _inventoryManager.OnPlayerLevelUp -= _levelUpHandler;
            _levelUpHandler = (level, levelData) => UpdateWorldArea();
            _inventoryManager.OnPlayerLevelUp += _levelUpHandler;
        }

        public Rect TotalUnlockedArea
        {
            get
            {
                Bounds bounds = _worldBounds.Bounds;
                float extraWidth = (GetNumberOfUnlockedExpansions() - 1) * EXPANSION_WIDTH;
                return new Rect(bounds.min.x, bounds.min.y, bounds.size.x + extraWidth, bounds.size.y);
            }
        }

        public int GetNumberOfUnlockedExpansions()
        {
            return _unlockLevels.Count(level => level <= _inventoryManager.GetPlayerLevel());
        }

        /// <summary>
        /// -1 once every expansion is open.
        /// </summary>
        public int GetNextUnlockLevel()
        {
            return _unlockLevels.Where(level => level > _inventoryManager.GetPlayerLevel()).DefaultIfEmpty(-1).First();
        }

        /// <summary>
        /// Call when the player level rises: announces the area, which may have grown.
        /// </summary>
        public void UpdateWorldArea()
        {
            OnUpdateWorldArea?.Invoke(TotalUnlockedArea);
        }
    }
}
