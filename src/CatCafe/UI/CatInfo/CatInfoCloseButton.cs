/*
 * Closes the cat info view and resets the cat inventory menu in one call, using two controllers
 * supplied by Zenject.
 */
using UnityEngine;
using CatCafe.UIControllers;
using Zenject;

namespace CatCafe.UI.CatInfo
{
    public class CatInfoCloseButton : MonoBehaviour
    {
        private CatInfoController _catInfoController;
        private CatInventoryController _catInventoryController;

        /// <summary>
        /// Zenject calls this after creation; until then both fields are null, so CloseCatInfo
        /// would throw.
        /// </summary>
        [Inject]
        private void Initialise(CatInfoController catInfoController, CatInventoryController catInventoryController)
        {
            _catInfoController = catInfoController;
            _catInventoryController = catInventoryController;
        }

        public void CloseCatInfo()
        {
            _catInfoController.HideCatInfo();
            _catInventoryController.ResetMenu();
        }
    }
}
