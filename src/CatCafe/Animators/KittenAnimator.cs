/*
 * Kitten variant of the cat animator. After the base setup it picks out the renderers named
 * "Base", "Head" and "L_Ear" and sets the skeleton's default mix to zero before signalling it is
 * ready for startup. Tick sorts those parts by vertical position, with the head drawn one step
 * above the body and ear.
 */
using UnityEngine;
using Talbefen.Extensions;
using Zenject;

namespace CatCafe.Animators
{
    public class KittenAnimator : CatAnimator
    {
        public override void SetupAnimator(string skinName)
        {
            base.SetupAnimator(skinName);

            // Scan the mesh renderers for the correct mix.
            MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
            // Renderers with other names are ignored; if several share a name, the last one found
            // wins.
            foreach (MeshRenderer meshRenderer in meshRenderers)
            {
                switch (meshRenderer.name)
                {
                    case "Base":
                        BaseRenderer = meshRenderer;
                        break;
                    case "Head":
                        HeadRenderer = meshRenderer;
                        break;
                    case "L_Ear":
                        LEarRenderer = meshRenderer;
                        break;
                }
            }

            // The default look for these skins requires a little bit of control for their mix.
            SkeletonAnimation.SkeletonDataAsset.defaultMix = 0.0f;


            // Called last, after the renderers and mix are set.
            ReadyForStartup();
        }

        public override void Tick()
        {
            // Only HeadRenderer is null-checked, so Base and L_Ear must have been found too. At y
            // = 2.5, the body and ear get -250 and the head -249.
            if (ShouldUpdateRendererSortingOrder && HeadRenderer != null)
            {
                BaseRenderer.sortingOrder = -(int)(transform.position.y * 100);
                HeadRenderer.sortingOrder = -(int)(transform.position.y * 100) + 1;
                LEarRenderer.sortingOrder = -(int)(transform.position.y * 100) + 0;
            }
        }

        /// <summary>
        /// Zenject placeholder factory for creating kittens.
        /// </summary>
        public class Factory : Factory<KittenAnimator>
        {
        }
    }
}
