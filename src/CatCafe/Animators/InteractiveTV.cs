/*
 * Runs the TV furniture: while a cat watches, the cat plays "Int_Tv" and the screen loops
 * "Commercial", switching to "Off" afterwards. Separately, ToggleCommercial flips ShowIsPlaying
 * and switches the screen between those two animations. The TV also overrides cell reservation so
 * a cat reserves none.
 */
using UnityEngine;
using Spine.Unity;
using CatCafe.Instances;
using System.Collections;
using UnityEngine.EventSystems;
using Talbefen.Extensions;
using CatCafe.Enums;

namespace CatCafe.Animators
{
    public class InteractiveTV : InteractiveFurnitureAnimatorBase
    {
        // Toggles whether the TV is displaying commercials, but needs cat access.
        public bool ShowIsPlaying = false;

        private Vector2 _interactionPointOffset = new Vector2(0f, -0.91f);

        protected new void Start()
        {
            base.Start();

            // Offset interaction behavior.
            FurnitureInteraction.transform.localPosition = _interactionPointOffset;
        }

        protected override IEnumerator RunCatInteraction(CatInstance cat)
        {
            // Get the cat's animator.
            CatAnimator catAnimator = cat.Behaviour.AI.Animator as CatAnimator;

            // Setup animations.
            catAnimator.SetAnimation("Int_Tv");

            _animationState.SetAnimation(0, "Commercial", true);

            while (IsInteractingWithCat)
            {
                yield return 0;
            }

            _animationState.SetAnimation(0, "Off", true);
        }

        private void OnPointerDownDelegate(PointerEventData data)
        {
            ToggleCommercial();
        }

        /// <summary>
        /// ShowIsPlaying changes only here, not when a cat interaction starts or ends.
        /// </summary>
        public void ToggleCommercial()
        {
            ShowIsPlaying = !ShowIsPlaying;

            if (ShowIsPlaying)
            {
                _animationState.SetAnimation(0, "Commercial", true);
            }
            else
            {
                _animationState.SetAnimation(0, "Off", true);
            }
        }

        protected override void ReserveCellsForCat()
        {
            // No reservation needed for the TV.
        }

        public override void StopCatInteraction()
        {
            base.StopCatInteraction();

            _animationState.SetAnimation(0, "Off", true);
        }
    }
}
