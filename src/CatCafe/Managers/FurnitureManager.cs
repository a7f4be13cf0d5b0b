using System;

namespace CatCafe.Managers
{
    /// <summary>
    /// Holds whether furniture mode is on; every change is announced through OnFurnitureModeSet.
    /// </summary>
    public class FurnitureManager
    {
        public event Action<bool> OnFurnitureModeSet;

        private bool _furnitureModeActive;

        public bool IsFurnitureModeActive()
        {
            return _furnitureModeActive;
        }

        public void SetFurnitureMode(bool active)
        {
            _furnitureModeActive = active;
            OnFurnitureModeSet?.Invoke(active);
        }
    }
}
