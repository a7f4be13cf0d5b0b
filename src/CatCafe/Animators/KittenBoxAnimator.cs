/*
 * Shows the kitten box open or closed by pointing the renderer base at the matching sprite
 * resource path.
 */
using UnityEngine;
using CatCafe.Animators;
using CatCafe.Enums;

namespace CatCafe.Animators
{
    public class KittenBoxAnimator : RendererBase
    {
        public void PlayOpenBoxAnimation()
        {
            SetResourcePath("Sprites/KittenBox/Kitten_Box_Open");
        }

        public void PlayCloseBoxAnimation()
        {
            SetResourcePath("Sprites/KittenBox/Kitten_Box_Closed");
        }
    }
}
