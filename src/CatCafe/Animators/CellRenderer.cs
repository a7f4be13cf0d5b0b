/*
 * Sizes and tints a grid cell's child sprite, which is found in Awake, so both setters need Awake
 * to have run.
 */
using UnityEngine;

namespace CatCafe.Animators
{
    public class CellRenderer : MonoBehaviour
    {
        private SpriteRenderer _cellSprite;

        private void Awake()
        {
            _cellSprite = GetComponentInChildren<SpriteRenderer>();
        }

        public void SetCellSize(float size, float padding = 0)
        {
            // Scale is uniform; for example, size 1 with padding 0.1 gives 0.9 on every axis.
            _cellSprite.transform.localScale = Vector3.one * (size - padding);
        }

        public void SetCellColor(Color color)
        {
            _cellSprite.color = color;
        }
    }
}
