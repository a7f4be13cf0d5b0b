/*
 * Runs the butterfly furniture toy: it shifts the interaction point and, while a cat interacts,
 * loops the "Int_Butterfly" animation on both furniture and cat. The furniture goes to "Off" when
 * the interaction ends. Its skin is fixed to "Gothic" rather than taken from the item ID.
 */
using CatCafe.Instances;
using System.Collections;
using UnityEngine;

namespace CatCafe.Animators
{
    public class InteractiveButterfly : InteractiveFurnitureAnimatorBase
    {
        private Vector2 _interactionPointOffset = new Vector2(0.63f, -0.11f);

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

            // Mirror the animation so the cat perspective works correctly.
            catAnimator.SetFaceRight(true);

            // Loops on the furniture until IsInteractingWithCat clears; the "Off" set afterwards
            // plays once, while StopCatInteraction sets it looping.
            _animationState.SetAnimation(0, "Int_Butterfly", true);
            catAnimator.SetAnimation("Int_Butterfly");

            while (IsInteractingWithCat)
            {
                yield return 0;
            }

            _animationState.SetAnimation(0, "Off", false);
        }

        protected override string FindInitialSkinName()
        {
            return "Gothic";
        }

        public override void StopCatInteraction()
        {
            base.StopCatInteraction();

            _animationState.SetAnimation(0, "Off", true);
        }
    }
}
