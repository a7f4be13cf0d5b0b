/*
 * Draws a furniture item's main sprite plus an optional foreground sprite that is kept in step
 * with it. SetFurnitureSprite loads both by furniture ID. Each frame the foreground's sorting
 * order is worked out from its position, and tint changes and resets are applied to it as well as
 * the base renderer.
 */
using CatCafe.Behaviours;
using CatCafe.Managers;
using Talbefen.Extensions;
using UnityEngine;
using Zenject;

namespace CatCafe.Animators
{
    public class FurnitureAnimator : RendererBase
    {
        private ResourceManager _resourceManager;

        // Extras.
        private SpriteRenderer _foregroundRenderer;

        [Inject]
        private void Initialize(ResourceManager resourceManager)
        {
            _resourceManager = resourceManager;

            _foregroundRenderer = transform.SearchForNamedChild<SpriteRenderer>("ForegroundRenderer");
        }

        public SpriteRenderer Renderer
        {
            get
            {
                return _renderer;
            }
        }

        public SpriteRenderer ForegroundRenderer
        {
            get
            {
                return _foregroundRenderer;
            }
        }

        /// <summary>
        /// The foreground sprite is only replaced when the data uses one; otherwise it keeps
        /// whatever sprite it had.
        /// </summary>
        public void SetFurnitureSprite(Data.FurnitureItemData furnitureData)
        {
            Renderer.sprite = _resourceManager.GetSpriteFromFurnitureID(furnitureData.ID);

            if (furnitureData.UsesForegroundRenderer)
            {
                _foregroundRenderer.sprite = _resourceManager.GetForegroundSpriteFromFurnitureID(furnitureData.ID);
            }
        }

        private void Update()
        {
            base.Update();

            if (_foregroundRenderer != null)
            {
                // The position is lowered by the foreground's half-height, so sorting follows its
                // bottom edge. At (1.5, 2.0) with extents.y 0.5, y becomes 1.5 and the order -1500
                // - 150 + 2 = -1648, which is 2 above a renderer sorted by
                // CalculateSortingOrderFromCoordinate at the same point.
                Vector2 currentCoord = new Vector2(transform.position.x, transform.position.y - _foregroundRenderer.bounds.extents.y);
                _foregroundRenderer.sortingOrder = -(int)(currentCoord.y * 1000) - (int)(currentCoord.x * 100) + 2;
            }
        }

        public override void SetRendererTint(Color color)
        {
            base.SetRendererTint(color);
            if (_foregroundRenderer != null)
            {
                _foregroundRenderer.color = color;
            }
        }

        public override void ResetRendererTint()
        {
            base.ResetRendererTint();
            if (_foregroundRenderer != null)
            {
                _foregroundRenderer.color = Color.white;
            }
        }
    }
}
