using UnityEngine;

namespace CatCafe.Animators
{
    /// <summary>
    /// Sprite renderer base: the first SpriteRenderer on this object or its children, sorted each
    /// frame by position like the animators.
    /// </summary>
    public class RendererBase : MonoBehaviour, IRenderer
    {
        protected SpriteRenderer _renderer;

        protected virtual void Awake()
        {
            _renderer = GetComponentInChildren<SpriteRenderer>();
        }

        protected void Update()
        {
            _renderer.sortingOrder = AnimatorBase.CalculateSortingOrderFromCoordinate(transform.position);
        }

        public virtual void SetRendererTint(Color color)
        {
            _renderer.color = color;
        }

        public virtual void ResetRendererTint()
        {
            _renderer.color = Color.white;
        }

        /// <summary>
        /// Shows the sprite at this Resources path.
        /// </summary>
        public void SetResourcePath(string path)
        {
            _renderer.sprite = Resources.Load<Sprite>(path);
        }
    }
}
