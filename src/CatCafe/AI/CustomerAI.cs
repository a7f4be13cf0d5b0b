using System.Collections;
using CatCafe.Animators;
using CatCafe.Behaviours;
using CatCafe.Enums;
using UnityEngine;

namespace CatCafe.AI
{
    /// <summary>
    /// Drives a customer's CustomerAnimator and CustomerBehaviour; its interaction is set by
    /// InteractionInstance.
    /// </summary>
    public class CustomerAI : AIBase
    {
        private const float WALK_SPEED = 1f;

        public new CustomerAnimator Animator => (CustomerAnimator)base.Animator;

        public CustomerAI(CustomerAnimator animator, CustomerBehaviour behaviour) : base(animator, behaviour)
        {
        }

        /// <summary>
        /// Walks to the point and stands there.
        /// </summary>
        public IEnumerator WalkToPoint(Vector2 point)
        {
            Animator.SetMode(AnimationMode.Walking);
            Behaviour.MoveToPoint(point, WALK_SPEED);
            while (!Behaviour.HasReachedTarget)
            {
                yield return null;
            }
            Animator.SetMode(AnimationMode.Idle);
        }
    }
}
