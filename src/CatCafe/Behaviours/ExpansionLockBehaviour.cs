using CatCafe.Animators;
using UnityEngine;

namespace CatCafe.Behaviours
{
    /// <summary>
    /// The lock shown at the edge of the next expansion, drawn by a child ExpansionLockRenderer.
    /// </summary>
    public class ExpansionLockBehaviour : MonoBehaviour
    {
        private ExpansionLockRenderer Renderer => GetComponentInChildren<ExpansionLockRenderer>();

        public void SetVisible(bool visible)
        {
            Renderer.SetVisible(visible);
        }

        public void UpdateLabel(string text)
        {
            Renderer.SetLabel(text);
        }
    }
}
