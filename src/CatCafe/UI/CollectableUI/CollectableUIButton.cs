using CatCafe.UI.CollectableUI;
using UnityEngine;
using Zenject;

namespace CatCafe.UI.CollectableUI
{
    /// <summary>
    /// This class is used on the button that will be on the collectable UI object.
    /// </summary>
    public class CollectableUIButton : MonoBehaviour
    {

        CollectableUIBehaviour _collectableUIBehaviour;

        private void Awake()
        {
            // Expects a CollectableUIBehaviour on the same GameObject; without one a tap throws.
            _collectableUIBehaviour = GetComponent<CollectableUIBehaviour>(); 
        }

        /// <summary>
        /// Intended as the button's tap handler; repeated taps are ignored once the flight has
        /// started.
        /// </summary>
        public void CollectableUITapped()
        {
            _collectableUIBehaviour.StartMovingToUIPosition();
        }
    }
}
