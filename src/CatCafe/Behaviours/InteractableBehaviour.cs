using UnityEngine;
using UnityEngine.EventSystems;

namespace CatCafe.Behaviours
{
    /// <summary>
    /// Receives pointer events: a press starts a tap, drags and their end are handed on.
    /// </summary>
    public abstract class InteractableBehaviour : MonoBehaviour, IPointerDownHandler, IDragHandler, IEndDragHandler
    {
        protected virtual void Start()
        {
        }

        public void OnPointerDown(PointerEventData data)
        {
            OnTapStart(data);
        }

        public abstract void OnTapStart(PointerEventData data);

        /// <summary>
        /// Ignored unless a subclass takes drags.
        /// </summary>
        public virtual void OnDrag(PointerEventData data)
        {
        }

        public virtual void OnEndDrag(PointerEventData data)
        {
        }
    }
}
