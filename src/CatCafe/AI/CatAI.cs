using System.Collections;
using System.Linq;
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
    /// <summary>
    /// Cat loop: while the action is Unsure a new one is picked; each action runs as a coroutine
    /// on the behaviour and hands control back by setting Unsure. After each walk the cat rests.
    /// </summary>
    public class CatAI : AIBase
    {
        protected const float WALK_SPEED = 1f;
        protected const float RUN_SPEED = 3f;

        protected WorldManager _worldManager;
        protected NavigationManager _navigationManager;
        protected FurnitureManager _furnitureManager;
        protected FurnitureRoot _furnitureRoot;

        protected BehaviourBase _catBehaviour;
        protected CatAction _currentAction = CatAction.Unsure;
        protected Coroutine _currentRunningCoroutine;
        protected bool _isTired;

        private FurnitureInteraction _scratchPost;

        public Vector2 TargetPoint;

        public CatAction CurrentAction
        {
            get { return _currentAction; }
            set { _currentAction = value; }
        }

        public new AnimatorBase Animator => (AnimatorBase)base.Animator;

        public CatAI()
        {
        }

        public CatAI(AnimatorBase animator, BehaviourBase behaviour, WorldManager worldManager,
            NavigationManager navigationManager,
            FurnitureManager furnitureManager, ThoughtBubbleManager thoughtBubbleManager, TimeManager timeManager,
            MinigameManager minigameManager, HintsManager hintManager,
            MinigameInitiatorManager minigameInitiatorManager, FurnitureRoot furnitureRoot)
            : base(animator, behaviour)
        {
            _catBehaviour = behaviour;
            _worldManager = worldManager;
            _navigationManager = navigationManager;
            _furnitureManager = furnitureManager;
            _furnitureRoot = furnitureRoot;
        }

        public override void Tick(float deltaTime)
        {
            if (CurrentAction == CatAction.Unsure)
            {
                DetermineNextAction();
            }
        }

        /// <summary>
        /// Does nothing when a subclass has already chosen an action.
        /// </summary>
        public virtual void DetermineNextAction()
        {
            if (CurrentAction != CatAction.Unsure)
            {
                return;
            }

            if (_catBehaviour.IsDragging)
            {
                SetCurrentAction(CatAction.Disabled);
            }
            else if (WantsToScratchPost())
            {
                SetCurrentAction(CatAction.ScratchPost);
            }
            else
            {
                SetCurrentAction(!_isTired && FindRandomValidPoint() ? CatAction.MoveToPoint : CatAction.Wait);
            }
        }

        public virtual void SetCurrentAction(CatAction action)
        {
            if (action == _currentAction)
            {
                return;
            }

            if (_currentRunningCoroutine != null)
            {
                Behaviour.StopCoroutine(_currentRunningCoroutine);
            }

            CurrentAction = action;
            switch (action)
            {
                case CatAction.Disabled:
                    _currentRunningCoroutine = Behaviour.StartCoroutine(RunDisable());
                    break;
                case CatAction.ScratchPost:
                    _currentRunningCoroutine = Behaviour.StartCoroutine(RunScratchPost());
                    break;
                case CatAction.MoveToPoint:
                    BeginWalkToPoint(TargetPoint);
                    _currentRunningCoroutine = Behaviour.StartCoroutine(RunUntilTargetReached());
                    break;
                case CatAction.Wait:
                    Animator.SetMode(AnimationMode.Idle);
                    _currentRunningCoroutine = Behaviour.StartCoroutine(RunWaitThenDecide(Random.Range(2f, 5f)));
                    break;
            }
        }

        /// <summary>
        /// A point is valid when it is somewhere other than where the cat stands.
        /// </summary>
        protected bool FindRandomValidPoint()
        {
            TargetPoint = _navigationManager.FindRandomPointInWorldArea();
            return TargetPoint != (Vector2)Behaviour.transform.position;
        }

        /// <summary>
        /// One time in five, when a free interaction spot exists under the furniture root.
        /// </summary>
        protected bool WantsToScratchPost()
        {
            if (Random.value > 0.2f)
            {
                return false;
            }

            _scratchPost = _furnitureRoot.GetComponentsInChildren<FurnitureInteraction>().FirstOrDefault(i => !i.IsReserved);
            return _scratchPost != null;
        }

        protected void BeginRunToPoint(Vector2 point)
        {
            Animator.SetMode(AnimationMode.Running);
            MoveTo(point, RUN_SPEED);
        }

        /// <summary>
        /// The point is kept inside the world area unless ignoreBounds is set.
        /// </summary>
        protected void BeginWalkToPoint(Vector2 point, bool ignoreBounds = false)
        {
            Animator.SetMode(AnimationMode.Walking);
            MoveTo(ignoreBounds ? point : _navigationManager.GetClosestPointInWorldArea(point), WALK_SPEED);
        }

        private void MoveTo(Vector2 point, float speed)
        {
            Animator.SetFaceRight(point.x >= Behaviour.transform.position.x);
            Behaviour.MoveToPoint(point, speed);
        }

        private IEnumerator RunUntilTargetReached()
        {
            while (!Behaviour.HasReachedTarget)
            {
                yield return 0;
            }

            _isTired = true;
            CurrentAction = CatAction.Unsure;
        }

        private IEnumerator RunWaitThenDecide(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            _isTired = false;
            CurrentAction = CatAction.Unsure;
        }

        protected IEnumerator RunDisable()
        {
            Behaviour.StopMoving();
            Animator.SetMode(AnimationMode.Dragging);
            while (_catBehaviour.IsDragging)
            {
                yield return 0;
            }

            Animator.SetMode(AnimationMode.Idle);
            CurrentAction = CatAction.Unsure;
        }

        protected IEnumerator RunScratchPost()
        {
            _scratchPost.IsReserved = true;
            BeginWalkToPoint(_scratchPost.transform.position, true);
            while (!Behaviour.HasReachedTarget)
            {
                yield return 0;
            }

            Animator.SetMode(AnimationMode.Scratching);
            yield return new WaitForSeconds(3f);
            _scratchPost.IsReserved = false;
            CurrentAction = CatAction.Unsure;
        }

        /// <summary>
        /// The cat's side of a furniture interaction: it stops at the furniture's interaction spot and
        /// keeps the furniture's poses, with no ticks of its own and no other action, until the
        /// interaction stops.
        /// </summary>
        public void UseFurniture(InteractiveFurnitureAnimatorBase furniture)
        {
            // A piece that stopped in this frame still has its run going: it stops here too.
            CurrentAction = CatAction.Unsure;
            SetCurrentAction(CatAction.UpOnSurface);
            _currentRunningCoroutine = Behaviour.StartCoroutine(RunFurnitureInteraction(furniture));
        }

        private IEnumerator RunFurnitureInteraction(InteractiveFurnitureAnimatorBase furniture)
        {
            Behaviour.StopMoving();
            Behaviour.transform.position = furniture.FurnitureInteraction.transform.position;
            Animator.DisableAnimatorTicks();
            // The cat sorts by its own position until a piece gives it the piece's depth, and again after.
            Animator.ReferenceBehaviour = null;
            Animator.ResetRendererSortingOrders();
            furniture.StartCatInteraction((CatInstance)Behaviour.ItemInstance);
            while (furniture.IsInteractingWithCat)
            {
                yield return 0;
            }

            Animator.ReferenceBehaviour = null;
            Animator.ResetRendererSortingOrders();
            Animator.ResumeCoroutines();
            Animator.SetMode(AnimationMode.Idle);
            CurrentAction = CatAction.Unsure;
        }

        public class Factory : Factory<CatAnimator, BehaviourBase, CatAI>
        {
        }
    }
}
