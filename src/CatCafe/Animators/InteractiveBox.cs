/*
 * Drives a cardboard-box furniture piece that a cat climbs into. On start it moves the interaction
 * point and splits the box's Spine skeleton into a back part and a front panel. Every frame it
 * sorts both parts by the furniture position, with the front panel 5 above the back. The cat
 * interaction plays matching enter and idle animations on cat and box, hides the cat's shadow and
 * waits for the shared interaction flag to clear.
 */
using UnityEngine;
using Spine.Unity;
using Spine.Unity.Modules;
using CatCafe.Instances;
using Talbefen.Extensions;
using System.Collections;

namespace CatCafe.Animators
{
    public class InteractiveBox : InteractiveFurnitureAnimatorBase
    {
        private MeshRenderer _baseRenderer;
        private MeshRenderer _frontSideRenderer;

        private Vector2 _interactionPointOffset = new Vector2(-0.1f, -0.5f);
        private int frontPanelOffset = 5;

        protected new void Start()
        {
            base.Start();

            // Offset interaction behavior.
            FurnitureInteraction.transform.localPosition = _interactionPointOffset;

            // The split waits one frame inside its coroutine before touching the skeleton.
            StartCoroutine(SetupRendererSeparators());
        }

        private void Update()
        {
            int renderOrder = CalculateSortingOrderFromCoordinate(FurnitureBehaviour.transform.position);
            if (_baseRenderer != null)
            {
                _baseRenderer.sortingOrder = renderOrder;
            }

            if (_frontSideRenderer != null)
            {
                // Similar to the background, but bumped up a bit to appear on top of the cat.
                _frontSideRenderer.sortingOrder = renderOrder + frontPanelOffset;
            }
        }

        /// <summary>
        /// The cat is tied to this furniture, pushed 1 in sorting order and turned to face right.
        /// When IsInteractingWithCat clears, the shadow comes back only outside furniture mode.
        /// StopCatInteraction sets the box to a looping idle first, and this routine then replaces
        /// that with "Int_Box_Pre" on its next frame check.
        /// </summary>
        protected override IEnumerator RunCatInteraction(CatInstance cat)
        {
            CatAnimator catAnimator = cat.Behaviour.AI.Animator as CatAnimator;

            // Setup animations.
            catAnimator.SetAnimation("Int_Box_Pre");
            catAnimator.QueueAnimation("Int_Box_Idle");

            catAnimator.ReferenceBehaviour = Instance.Behaviour as Behaviours.FurnitureBehaviour;
            catAnimator.OffsetSortingOrder(1);
            catAnimator.SetFaceRight(true);

            // Hide cat shadow.
            cat.Behaviour.SetShadowVisible(false);

            // Run a coroutine until the cat has finished using the box.

            // Play the furniture's animation.
            _animationState.SetAnimation(0, "Int_Box_Pre", false);

            _animationState.AddAnimation(0, "Int_Box_Idle", true, 0f);

            while (IsInteractingWithCat)
            {
                yield return 0;
            }

            // Show cat shadow.
            cat.Behaviour.SetShadowVisible(!_furnitureManager.IsFurnitureModeActive());
            _animationState.SetAnimation(0, "Int_Box_Pre", false);
        }

        /// <summary>
        /// With one separator slot, Spine makes two part renderers: index 0 draws up to and
        /// including "Parts_Furniture/Box_B", and index 1 draws the rest. The parts start at the
        /// skeleton renderer's current order and are spaced by frontPanelOffset. The active-state
        /// toggle runs only when the object is already active, so an inactive skeleton stays
        /// inactive.
        /// </summary>
        public IEnumerator SetupRendererSeparators()
        {
            yield return 0;

            // One the base - Split off the base renderer to process it as a background renderer.
            Spine.Slot baseRootSlot = SkeletonAnimation.Skeleton.FindSlot("Parts_Furniture/Box_B");
            SkeletonAnimation.separatorSlots.Clear();
            SkeletonAnimation.separatorSlots.Add(baseRootSlot);

            MeshRenderer mRenderer = SkeletonAnimation.GetComponent<MeshRenderer>();
            SkeletonRenderSeparator renderSeparator = SkeletonRenderSeparator.AddToSkeletonRenderer(SkeletonAnimation, 0, 0, frontPanelOffset, mRenderer.sortingOrder, true);
            renderSeparator.enabled = true;

            _baseRenderer = renderSeparator.partsRenderers[0].MeshRenderer;
            _frontSideRenderer = renderSeparator.partsRenderers[1].MeshRenderer;

            if (SkeletonAnimation.gameObject.activeSelf)
            {
                SkeletonAnimation.gameObject.SetActive(false);
                SkeletonAnimation.gameObject.SetActive(true);
            }
        }

        public override void StopCatInteraction()
        {
            base.StopCatInteraction();

            _animationState.SetAnimation(0, "Int_Box_Idle", true);
        }
    }
}
