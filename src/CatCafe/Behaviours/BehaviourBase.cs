using System.Collections;
using CatCafe.AI;
using CatCafe.Instances;
using Talbefen.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CatCafe.Behaviours
{
    /// <summary>
    /// An entity in the world: its AI ticks every frame, it walks to points, can be tapped to
    /// select it and, while DragEnabled, dragged around. Expects a child "Shadow" renderer.
    /// </summary>
    public class BehaviourBase : InteractableBehaviour
    {
        public ItemInstance ItemInstance;
        public AIBase AI;

        public bool IsSelected;
        public bool DragEnabled = true;
        public bool IsDragging { get; private set; }
        public bool HasReachedTarget { get; private set; }

        private Coroutine _moveRoutine;

        protected virtual void Update()
        {
            if (AI != null)
            {
                AI.Tick(Time.deltaTime);
            }
        }

        private void OnDestroy()
        {
            if (AI != null)
            {
                AI.Unsubscribe();
            }
        }

        /// <summary>
        /// Each tap toggles the selection, so several entities can be selected at once.
        /// </summary>
        public override void OnTapStart(PointerEventData data)
        {
            IsSelected = !IsSelected;
        }

        public override void OnDrag(PointerEventData data)
        {
            if (!DragEnabled)
            {
                return;
            }

            IsDragging = true;
            transform.position = (Vector2)Camera.main.ScreenToWorldPoint(data.position);
        }

        public override void OnEndDrag(PointerEventData data)
        {
            IsDragging = false;
        }

        /// <summary>
        /// Moves in a straight line at speed units per second, held while dragged; HasReachedTarget
        /// turns true on arrival.
        /// </summary>
        public void MoveToPoint(Vector2 point, float speed)
        {
            StopMoving();
            HasReachedTarget = false;
            _moveRoutine = StartCoroutine(MoveRoutine(point, speed));
        }

        public void StopMoving()
        {
            if (_moveRoutine != null)
            {
                StopCoroutine(_moveRoutine);
            }
        }

        private IEnumerator MoveRoutine(Vector2 point, float speed)
        {
            while ((Vector2)transform.position != point)
            {
                if (!IsDragging)
                {
                    transform.position = Vector2.MoveTowards(transform.position, point, speed * Time.deltaTime);
                }

                yield return 0;
            }

            HasReachedTarget = true;
        }

        public void SetRenderersActive(bool active)
        {
            foreach (Renderer childRenderer in GetComponentsInChildren<Renderer>())
            {
                childRenderer.enabled = active;
            }
        }

        public void SetShadowVisible(bool visible)
        {
            transform.SearchForNamedChild<SpriteRenderer>("Shadow").enabled = visible;
        }
    }
}
