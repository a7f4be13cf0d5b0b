/*
 * Holds the shared state and behaviour for thought bubbles: movement coroutines, focus dimming,
 * and visibility tied to furniture and snapshot modes. Initialize subscribes to the mode events,
 * and OnDestroy removes those handlers. Awake picks one of three bubble sprites at random and
 * finds the renderer, trails and collider by child name. Visibility is decided from WantsToShow
 * together with both modes, so a bubble asked to show while a mode is active appears once both
 * modes end. SetTarget and SetTargetBone stop every running coroutine before starting a follow.
 * The follow and trait-icon coroutines here are empty and only take effect when a subclass
 * overrides them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Talbefen.Extensions;
using CatCafe.Animators;
using CatCafe.Enums;
using CatCafe.Interfaces;
using CatCafe.Managers;
using System.Collections;
using System.Collections.Generic;
using Zenject;
using System;

namespace CatCafe.Behaviours
{
    public class ThoughtBubbleBase : InteractableBehaviour, ITargetFollower
    {
        /// <summary>
        /// Added to the target position by MoveToPoint, JumpToPoint and the plain follow routine in
        /// ThoughtBubble.
        /// </summary>
        public Vector2 BubbleOffset;
        /// <summary>
        /// Added after a bone position has been converted to scene space during bone following.
        /// </summary>
        public Vector2 BoneOffset;

        /// <summary>
        /// Half the vertical bob range: BobRoutine swings between this distance above and below its
        /// starting position.
        /// </summary>
        public float BobLimit;
        public float BobSmoothTime;
        public float MoveToPointSmoothTime;
        /// <summary>
        /// Units per second for MoveToPoint's straight-line movement.
        /// </summary>
        public float MaxSpeed;
        
        /// <summary>
        /// Remembers whether the bubble was last asked to show, so it can reappear when furniture
        /// or snapshot mode ends.
        /// </summary>
        public bool WantsToShow;

        /// <summary>
        /// Carried between follow frames and zeroed when a lag frame snaps the bubble.
        /// </summary>
        protected Vector2 _velocity;
        protected Vector2 _lastPosition;
        
        /// <summary>
        /// Speed and damping multiply with deltaTime to scale the follow velocity each frame.
        /// </summary>
        protected float _speed = 10f;
        protected float _damping = 0.5f;
        
        protected SpriteRenderer _renderer;
        
        protected BehaviourBase _behaviour;
        protected Coroutine _bobRoutine;
        protected Coroutine _moveRoutine;
        protected Coroutine _traitMatchIconRoutine;
        
        protected Collider2D _collider;
        
        protected Vector3 _defaultTraitMatchScale;
        protected Color _defaultTraitMatchColor;
        
        protected SpriteRenderer _trail1;
        protected SpriteRenderer _trail2;
        protected Vector2 _trail1Offset;
        protected Vector2 _trail2Offset;
 
        /// <summary>
        /// Awake picks one of these at random.
        /// </summary>
        protected IconSpriteType[] _possibleImages = new IconSpriteType[] {IconSpriteType.ThoughtBubble1, IconSpriteType.ThoughtBubble2, IconSpriteType.ThoughtBubble3};
        /// <summary>
        /// Trail positions for each alternative bubble sprite. ThoughtBubble1 has no entry, so its
        /// trails stay where they were authored and it must never be looked up here.
        /// </summary>
        protected Dictionary<IconSpriteType, Vector2[]> TrailOffsetsForBaseSprites = new Dictionary<IconSpriteType, Vector2[]>()
        {
            {IconSpriteType.ThoughtBubble2, new Vector2[]{new Vector2(-0.174f, -0.881f), new Vector2(0.016f, -0.698f)}},
            {IconSpriteType.ThoughtBubble3, new Vector2[]{new Vector2(-0.224f, -0.881f), new Vector2(-0.042f, -0.698f)}}
        };
        
        protected IconSpriteType _chosenImage;
        
        protected FurnitureManager _furnitureManager;
        protected SnapshotModeManager _snapshotModeManager;
        protected ResourceManager _resourceManager;
        protected HintsManager _hintsManager;
        
        public Transform TargetTransform { get; set; }
        public AnimatorBase TargetAnimator { get; set; }
        /// <summary>
        /// The transform the follow coroutines track; they stop once it becomes null.
        /// </summary>
        public Transform _targetTransform { get; set; }
        
        public void SetThoughtBubbleMovementParameters(float bobLimit, float bobSmoothTime, float moveToPointSmoothTime, float maxSpeed)
        {
            BobLimit = bobLimit;
            BobSmoothTime = bobSmoothTime;
            MoveToPointSmoothTime = moveToPointSmoothTime;
            MaxSpeed = maxSpeed;
        }

        [Inject]
        protected virtual void Initialize(ResourceManager resourceManager, FurnitureManager furnitureManager, SnapshotModeManager snapshotModeManager, HintsManager hintsManager)
        {
            _resourceManager = resourceManager;
            _furnitureManager = furnitureManager;
            _snapshotModeManager = snapshotModeManager;
            _hintsManager = hintsManager;
            
            // Each subscription here is removed again in OnDestroy.
            _furnitureManager.OnFurnitureModeSet += HandleFurnitureModeSet;
            _snapshotModeManager.OnSnapshotModeEntered += HandleSnapshotModeEntered;
            _snapshotModeManager.OnSnapshotModeExited += HandleSnapshotModeExited;
        }
        
        protected virtual void Awake()
        {
            // Random.Range with int bounds excludes the maximum, so the index is 0, 1 or 2.
            _chosenImage = _possibleImages[UnityEngine.Random.Range(0, _possibleImages.Length)];
            
            _collider = GetComponent<Collider2D>();
            // Lookups are by child name: the renderer must have a Trails child that holds Trail1
            // and Trail2.
            _renderer = transform.SearchForNamedChild<SpriteRenderer>("ThoughtBubbleRenderer");
            
            var trails = _renderer.transform.SearchForNamedChild("Trails");

            _trail1 = trails.SearchForNamedChild<SpriteRenderer>("Trail1");
            _trail2 = trails.SearchForNamedChild<SpriteRenderer>("Trail2");
            
            if(_chosenImage != IconSpriteType.ThoughtBubble1)
            {
                _trail1Offset = TrailOffsetsForBaseSprites[_chosenImage][0];
                _trail2Offset = TrailOffsetsForBaseSprites[_chosenImage][1];
            }
        }
        
        protected override void Start()
        {
            base.Start();
        }

        IEnumerator BobRoutine()
        {
        	// The limits are fixed around the position at the moment the routine starts, so the
        	// bubble bobs about that point even if it is moved later.
        	Vector2 upperLim = (Vector2)transform.position + new Vector2(0, BobLimit);
            Vector2 lowerLim = (Vector2)transform.position + new Vector2(0, -BobLimit);
            
            Vector2 yVelocity = Vector2.zero;
            
            float bobSpeed = 0.5f;
            bool rising = true;
            
            while(true)
            {
                Vector2 targetPoint = rising ? upperLim : lowerLim;
                
                // SmoothDamp caps the speed at 0.5 units per second here. The direction flips once
                // the bubble is within 0.01 of the current limit, and the loop runs until it is
                // stopped.
                transform.position = Vector2.SmoothDamp(transform.position, targetPoint, ref yVelocity, BobSmoothTime, bobSpeed, Time.deltaTime);
                
                if((targetPoint - (Vector2)transform.position).magnitude <= 0.01f)
                {
                    rising = !rising;
                }
                
                yield return 0;
            }
        }
        
        void BeginMoveToPoint(Vector2 targetPoint, MovementType movementType)
        {
            _moveRoutine = StartCoroutine(MoveToPoint(targetPoint));
        }
        
        IEnumerator MoveToPoint(Vector2 targetPoint)
        {
            // Any running bob is stopped so it does not fight the move.
            if(_bobRoutine != null)
            {
                StopCoroutine(_bobRoutine);
            }
            
            targetPoint = targetPoint + BubbleOffset;
            
            bool hasReachedTarget = false;
            
            Vector2 currentVelocity = Vector2.zero;
            
            while(!hasReachedTarget)
            {
                // Moves in a straight line at MaxSpeed units per second; with MaxSpeed 1, a 2-unit
                // trip takes about 2 seconds. The move ends within 0.01 of the offset target.
                transform.position = Vector2.MoveTowards(transform.position, targetPoint, Time.deltaTime * MaxSpeed);
                
                if((targetPoint - (Vector2)transform.position).magnitude <= 0.01f)
                {
                    hasReachedTarget = true;
                }
                
                yield return 0;
            }
        }
        
        /// <summary>
        /// Empty here; a subclass supplies the movement, so on this class alone SetTarget does not
        /// move the bubble.
        /// </summary>
        protected virtual IEnumerator FollowTarget()
        {
            yield break;
        }
        
        protected virtual IEnumerator FollowTarget(string bone)
        {
            yield break;
        }
        
        public virtual void SetDisplayTraitMatchIcon(bool display)
        {
            
        }
        
        protected virtual IEnumerator TransitionTraitMatchIcon(bool transitionIn)
        {
            yield break;
        }
        
        /// <summary>
        /// The vector from the bubble to the target point in x and y, which the follow routines add
        /// to the velocity each frame.
        /// </summary>
        public Vector2 GetTargetDelta(Vector2 targetPoint)
        {
            return targetPoint - (Vector2)this.transform.position;
        }
        
        public void SetTarget(Transform target)
        {
            // StopAllCoroutines also ends any bob, move or trait-match transition on this
            // component, not just an earlier follow.
            StopAllCoroutines();

            _targetTransform = target;
            _moveRoutine = StartCoroutine(FollowTarget());
        }
        
        public void SetTargetBone(Transform targetTransform, AnimatorBase targetAnim, string bone)
        {
            StopAllCoroutines();
            
            _targetTransform = targetTransform;
            // TargetAnimator must be set before the bone coroutine starts, because StartCoroutine
            // runs it up to its first yield immediately, and the bone lookup in that animator's
            // skeleton happens then.
            TargetAnimator = targetAnim;
            _moveRoutine = StartCoroutine(FollowTarget(bone));
        }
        
        public virtual float SetFocus(bool focus)
        {
            Color rendererColor = _renderer.color;
            Color trail1Color = _trail1.color;
            Color trail2Color = _trail2.color;
            
            // Unfocused bubbles drop to 0.75 alpha while RGB is kept. The value is returned so
            // overrides can apply it to their own parts.
            float opacity = focus ? 1 : 0.75f;
            
            rendererColor.a = opacity;
            trail1Color.a = opacity;
            trail2Color.a = opacity;
            
            _renderer.color = rendererColor;
            _trail1.color = trail1Color;
            _trail2.color = trail2Color;
            
            return opacity;
        }

        public virtual void SetupTraits(CatTrait[] traits, Color colour)
        {

        }
        
        public virtual void SetAlert(bool alert)
        {
        	
        }
        
        public void HandleFurnitureModeSet(bool furnitureModeActive)
        {
            // Entering furniture mode always hides the bubble. Leaving it shows the bubble only if
            // it still wants to show and snapshot mode is off; with WantsToShow true and snapshot
            // active, it stays hidden until snapshot mode exits.
            if(furnitureModeActive)
            {
                SetThoughtBubbleActive(false);
            }
            else
            {
                SetThoughtBubbleActive(WantsToShow && !_snapshotModeManager.SnapshotModeIsActive);
            }
        }
        
        public void HandleSnapshotModeEntered()
        {
            SetThoughtBubbleActive(false);
        }
        
        public void HandleSnapshotModeExited()
        {
            // Mirrors the furniture handler: the bubble returns only if it wants to show and
            // furniture mode is off.
            SetThoughtBubbleActive(WantsToShow && !_furnitureManager.IsFurnitureModeActive());
        }
        
        public void TryShow()
        {
            // The wish is recorded even when a mode blocks showing, so the mode-exit handlers can
            // show the bubble later.
            WantsToShow = true;
            
            if(_furnitureManager.IsFurnitureModeActive() || _snapshotModeManager.SnapshotModeIsActive)
            {
                return;
            }
            
            SetThoughtBubbleActive(true);
        }
        
        public void Hide()
        {
            WantsToShow = false;
            SetThoughtBubbleActive(false);
        }
        
        public void SetThoughtBubbleActive(bool active)
        {
            // A null renderer, whether Awake has not run or the child was destroyed, unsubscribes
            // this bubble from the mode events and changes nothing else.
            if(_renderer == null)
            {
                OnDestroy();
                return;
            }
            
            _renderer.gameObject.SetActive(active);
            // The collider follows visibility, so a hidden bubble does not receive taps.
            _collider.enabled = active;
        }
        
        public void JumpToPoint(Vector2 point)
        {
            // Places the bubble instantly at the point plus BubbleOffset without touching any
            // running coroutine.
            this.transform.position = point + BubbleOffset;
        }
        
        public override void OnTapStart(PointerEventData data)
        {
            _behaviour.OnTapStart(data);
        }
        
        public void CancelMove()
        {
            // Only the last started move or follow routine is stopped; a running bob continues.
            if(_moveRoutine != null)
            {
                StopCoroutine(_moveRoutine);
            }
        }
        
        /// <summary>
        /// Unity calls this on destruction, and SetThoughtBubbleActive also calls it directly.
        /// Removing a handler that is not attached leaves a C# event unchanged.
        /// </summary>
        public void OnDestroy()
        {
            _furnitureManager.OnFurnitureModeSet -= HandleFurnitureModeSet;
            _snapshotModeManager.OnSnapshotModeEntered -= HandleSnapshotModeEntered;
            _snapshotModeManager.OnSnapshotModeExited -= HandleSnapshotModeExited;
        }

        public void Kill()
        {
            // Destroying the object leads Unity to call OnDestroy, which drops the mode event
            // handlers.
            Destroy(this.gameObject);
        }
    }
}
