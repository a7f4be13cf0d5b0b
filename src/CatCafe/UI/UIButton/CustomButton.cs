using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CatCafe.UI.UIButton
{
    /// <summary>
    /// Button that runs every registered event when it is tapped.
    /// </summary>
    public class CustomButton : MonoBehaviour, IPointerClickHandler
    {
        private event Action _onClick;

        public void RegisterEvent(Action action)
        {
            _onClick += action;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (_onClick != null)
            {
                _onClick();
            }
        }
    }
}
