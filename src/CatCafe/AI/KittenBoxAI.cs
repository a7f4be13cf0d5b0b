/*
 * Gives a kitten box AI two calls that play the box's open and close animations. Both casts use
 * as, so Animator must be a KittenBoxAnimator, which is the type the two-argument constructor
 * accepts.
 */
using CatCafe.Animators;
using CatCafe.Behaviours;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace CatCafe.AI
{
    public class KittenBoxAI : AIBase
    {
        public KittenBoxAI()
        {
        }

        public KittenBoxAI(KittenBoxAnimator animator, BehaviourBase behaviour) : base(animator, behaviour)
        {
        }
        
        public void PlayOpenBoxAnimation()
        {
            (Animator as KittenBoxAnimator).PlayOpenBoxAnimation();
        }

        public void PlayCloseBoxAnimation()
        {
            (Animator as KittenBoxAnimator).PlayCloseBoxAnimation();
        }
    }
}
