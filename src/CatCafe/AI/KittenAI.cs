/*
 * Runs a kitten as a small state machine over CatAction values. Tick asks for a decision only
 * while the action is Unsure. DetermineNextAction picks an action by priority, and
 * SetCurrentAction stops the previous routine and starts the new one as a coroutine on Behaviour.
 * Most routines finish by setting the action back to Unsure, which hands control to the next Tick.
 * RunAround and RunWait share a run counter and a tired flag, so the kitten rests three seconds
 * after every five to nine runs.
 */
using System.Collections;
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
    public class KittenAI : CatAI
    {
        private KittenBehaviour _kittenBehaviour;
        private KittenInstance _kittenInstance;

        /// <summary>
        /// This counts the runs left before the kitten tires; the int overload of Random.Range
        /// excludes its upper bound, so the value is 5 to 9.
        /// </summary>
        private int _sprintCount = Random.Range(5, 10);

        public KittenAI(AnimatorBase animator, BehaviourBase behaviour, WorldManager worldManager,
            NavigationManager navigationManager,
            FurnitureManager furnitureManager, ThoughtBubbleManager thoughtBubbleManager, TimeManager timeManager,
            MinigameManager minigameManager, HintsManager hintManager,
            MinigameInitiatorManager minigameInitiatorManager, FurnitureRoot furnitureRoot)
            : base(animator, behaviour, worldManager, navigationManager, furnitureManager, thoughtBubbleManager,
                timeManager, minigameManager, hintManager, minigameInitiatorManager, furnitureRoot)
        {
            // Both casts throw InvalidCastException at construction if the behaviour is not a
            // KittenBehaviour or its item instance is not a KittenInstance.
            _kittenBehaviour = (KittenBehaviour)Behaviour;
            _kittenInstance = (KittenInstance)_kittenBehaviour.ItemInstance;
        }

        public override void Tick(float deltaTime)
        {
            if (CurrentAction == CatAction.Unsure)
            {
                DetermineNextAction();
            }
        }

        public override void DetermineNextAction()
        {
            // The checks run in priority order: a missing or ended kitten event beats being
            // dragged, which beats tiredness, the scratch post and wandering.
            if(ShouldReturnToBox())
            {
                SetCurrentAction(CatAction.Retreat);
                return;
            }
            
            if (_catBehaviour.IsDragging)
            {
                SetCurrentAction(CatAction.Disabled);
                return;
            }

            if (_isTired)
            {
                SetCurrentAction(CatAction.Wait);
                return;
            }

            if (WantsToScratchPost())
            {
                SetCurrentAction(CatAction.ScratchPost);
                return;
            }

            if (FindRandomValidPoint())
            {
                SetCurrentAction(CatAction.MoveToPoint);
                return;
            }

            SetCurrentAction(CatAction.Wait);
            
            base.DetermineNextAction();
        }

        public override void SetCurrentAction(CatAction action)
        {
            // Asking for the action that is already set does nothing, so that action's routine
            // keeps running instead of restarting.
            if (action != _currentAction)
            {
                // The old routine is stopped first so that two action routines never steer the
                // kitten at the same time.
                if (_currentRunningCoroutine != null)
                {
                    Behaviour.StopCoroutine(_currentRunningCoroutine);
                }

                switch (CurrentAction)
                {
                    case CatAction.Sleep:
                        break;
                    // Leaving a surface plays the jump-down animation before the new action's
                    // routine starts.
                    case CatAction.UpOnSurface:
                        Animator.SetMode(AnimationMode.Jumping_Down);
                        break;
                }
                CurrentAction = action;

                // Actions with no case here, such as Unsure, start no routine.
                switch (CurrentAction)
                {
                    case CatAction.Retreat:
                        _currentRunningCoroutine = Behaviour.StartCoroutine(RunReturnToBox());
                        break;
                    case CatAction.Disabled:
                        _currentRunningCoroutine = Behaviour.StartCoroutine(
                            RunDisable());
                        break;
                    case CatAction.MoveToPoint:
                        _currentRunningCoroutine = Behaviour.StartCoroutine(RunAround());
                        break;
                    case CatAction.InteractWithCustomer:
                        _currentRunningCoroutine = Behaviour.StartCoroutine(RunInteractWithCustomer());
                        break;
                    case CatAction.ScratchPost:
                        _currentRunningCoroutine = Behaviour.StartCoroutine(RunScratchPost());
                        break;
                    case CatAction.Wait:
                        _currentRunningCoroutine = Behaviour.StartCoroutine(RunWait());
                        break;
                }
            }
        }

        private IEnumerator RunAround()
        {
            // The routine picks its own point from the world area and overwrites TargetPoint, then
            // polls once per frame until the kitten arrives.
            TargetPoint = _navigationManager.FindRandomPointInWorldArea();
            BeginRunToPoint(TargetPoint);
            while (!Behaviour.HasReachedTarget)
            {
                yield return 0;
            }
            
            // Example: with a count of 5, the fifth arrival brings it to 0 and sets the tired
            // flag, so the next decision is Wait.
            _sprintCount--;
            if (_sprintCount == 0)
            {
                _isTired = true;
            }

            CurrentAction = CatAction.Unsure;
        }

        private IEnumerator RunWait()
        {
            Animator.SetMode(AnimationMode.Idle);

            var restTime = 3f;
            yield return new WaitForSeconds(restTime);

            // After three idle seconds the kitten is rested and gets a fresh run count of 5 to 9.
            _isTired = false;
            _sprintCount = Random.Range(5, 10);
            CurrentAction = CatAction.Unsure;
        }

        private bool ShouldReturnToBox()
        {
            // Returns true when there is no kitten event instance or that event is not active.
            var eventInstance = _worldManager.GetTimedEventInstanceForEventType(TimedEventType.KittenEvent);
            if (eventInstance == null || !eventInstance.IsEventActive)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Disables dragging and walks to the world origin; it never resets the action, so the
        /// kitten stays in Retreat after it arrives.
        /// </summary>
        private IEnumerator RunReturnToBox()
        {
            _kittenBehaviour.DragEnabled = false;
            Vector3 targetPoint = Vector3.zero;
            BeginWalkToPoint(targetPoint, true);
            while (!Behaviour.HasReachedTarget)
            {
                yield return 0;
            }
        }
        
        /// <summary>
        /// Keeps dragging off while the kitten instance reports a customer interaction, then turns
        /// dragging back on and clears InteractionInstance.
        /// </summary>
        private IEnumerator RunInteractWithCustomer()
        {
            _kittenBehaviour.DragEnabled = false;
            while (_kittenInstance.IsInCustomerInteraction)
            {
                yield return 0;
            }
            _kittenBehaviour.DragEnabled = true;
            InteractionInstance = null;
            _currentAction = CatAction.Unsure;
        }

        public override void Unsubscribe()
        {
            // Detaches the renderer toggle from furniture mode changes, so the furniture manager
            // stops calling into this kitten.
            _furnitureManager.OnFurnitureModeSet -= Behaviour.SetRenderersActive;
        }

        /// <summary>
        /// A Zenject factory that builds a KittenAI from a kitten animator and a kitten behaviour,
        /// with the other constructor parameters injected.
        /// </summary>
        public class Factory : Factory<KittenAnimator, KittenBehaviour, KittenAI>
        {
        }
    }
}
