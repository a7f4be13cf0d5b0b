/*
 * Drives a Spine skeleton animation on track 0 and keeps its renderer's sorting order tied to
 * screen position. SetMode maps a mode to a random looping pose, optionally preceded by a
 * pre-animation. The coroutine started in GameStarted then plays a random idle "tick" for that
 * pose every five to six seconds and returns to the pose. Subclasses call ReadyForStartup to get
 * GameStarted and the per-frame Tick, which re-sorts the renderer. The mode and tick dictionaries
 * and _animationState must be set before SetMode or the tick routine runs.
 */
using System.Collections;
using System.Collections.Generic;
using CatCafe.Behaviours;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Interfaces;
using CatCafe.Managers;
using Spine;
using Spine.Unity;
using UnityEngine;
using Zenject;
using Random = System.Random;

namespace CatCafe.Animators
{
    public class AnimatorBase : MonoBehaviour, IRenderer, IGameStartable, IGameTickable
    {
        public ItemInstance ItemInstance;
        public AnimationMode CurrentMode;
        public MeshRenderer BaseRenderer;
        public readonly int SortingOrderAmplifier = 1000;

        /// <summary>
        /// When this is set, sorting uses its transform instead of this object's, so a child
        /// renderer sorts by its owner's position.
        /// </summary>
        public BehaviourBase ReferenceBehaviour;
        /// <summary>
        /// When this is false, Tick skips re-sorting, but GameStarted still sorts once.
        /// </summary>
        public bool ShouldUpdateRendererSortingOrder = true;

        protected readonly int SORTING_LAYER_OFFSET_DEFAULT;
        
        /// <summary>
        /// This offset is added after the coordinate-based order, pushing the renderer ahead of or
        /// behind others at the same spot.
        /// </summary>
        protected int _sortingLayerOffset;
        protected AnimationState _animationState;
        protected AnimationStateData _animationStateData;
        
        protected Dictionary<AnimationMode, string[]> _modesToPoses;
        /// <summary>
        /// Maps a pose name to the short "tick" animations that can interrupt it while it loops.
        /// </summary>
        protected Dictionary<string, List<string>> _posesToTicks;
        protected Dictionary<AnimationMode, string[]> _modesToPres;
        /// <summary>
        /// A positive entry makes the tick loop for that long; a missing or zero entry falls back
        /// to the clip's own length.
        /// </summary>
        protected Dictionary<string, float> _ticksToDurations;

        /// <summary>
        /// Starts at 0, so the first frame of the tick routine already fires a tick.
        /// </summary>
        protected float _internalTickCooldown;
        protected string _pose = string.Empty;
        
        /// <summary>
        /// The cooldown after each tick is drawn from this range, in seconds.
        /// </summary>
        protected float _tickDelayMin = 5f;
        protected float _tickDelayMax = 6f;
        /// <summary>
        /// This is the tick loop's condition; clearing it also stops a running tick from restoring
        /// the pose.
        /// </summary>
        protected bool _canRunTickCoroutine = true;

        public SkeletonAnimation SkeletonAnimation
        {
            get;
            protected set;
        }

        private Coroutine _tickCoroutine;

        private StartableManager _startableManager;
    
        [Inject]
        void Initialise(StartableManager startableManager)
        {
            _startableManager = startableManager;
        }

        /// <summary>
        /// Registers for both start-up and per-frame calls; OnDestroy removes only the per-frame
        /// registration.
        /// </summary>
        protected void ReadyForStartup()
        {
            _startableManager.RegisterForStartup(this);
            _startableManager.RegisterForTickUpdates(this);
        }

        private void OnDestroy()
        {
            _startableManager.UnregisterForTickUpdates(this);
        }

        public virtual void GameStarted()
        {
            if (this == null)
            {
                // Call game started before gameobject is destroyed or disabled, should prevent errors.
                return;
            }
            // Coroutines cannot start on an inactive object, so an inactive animator gets neither
            // the tick loop nor its first sort.
            if (isActiveAndEnabled)
            {
                _tickCoroutine = StartCoroutine(AnimationTickRoutine());
                UpdateRendererSortingOrders();
            }
        }

        /// <summary>
        /// Replaces whatever is on track 0 with a looping animation.
        /// </summary>
        public void SetAnimation(string animation)
        {
            _animationState.SetAnimation(0, animation, true);
        }

        public virtual void PlayAnimationOneShot(string animation)
        {
            _animationState.SetAnimation(0, animation, false);
        }

        /// <summary>
        /// Converts the clip length to real seconds: a 2 s clip at Time.timeScale 0.5 gives 4.
        /// </summary>
        public virtual float PlayAnimationAndGetDuration(string animation)
        {
            var trackEntry = _animationState.SetAnimation(0, animation, false);
            return trackEntry.Animation.Duration / Time.timeScale;
        }

        /// <summary>
        /// With a delay of 0, Spine starts the queued looping entry when the current entry's
        /// duration ends.
        /// </summary>
        public void QueueAnimation(string animation)
        {
            _animationState.AddAnimation(0, animation, true, 0);
        }
        
        public float QueueAnimationAndGetDuration(string animation)
        {
            var trackEntry = _animationState.AddAnimation(0, animation, false, 0);
            return trackEntry.Animation.Duration / Time.timeScale;
        }

        public void SetFaceRight(bool right)
        {
            // Facing right means no flip, so the art faces right by default.
            SkeletonAnimation.skeleton.FlipX = !right;
        }

        public bool GetIsFacingRight()
        {
            return !SkeletonAnimation.skeleton.FlipX;
        }

        public virtual void SetMode(AnimationMode mode)
        {
            // A mode with no pose list falls back to Idle, even if it has a pre-animation.
            if (_modesToPoses.ContainsKey(mode))
            {
                CurrentMode = mode;
            }
            else
            {
                CurrentMode = AnimationMode.Idle;
            }
            // The pose is always re-picked, so setting the same mode again may switch to another
            // random pose.
            UpdatePose();
        }

        /// <summary>
        /// Restarts the tick loop after DisableAnimatorTicks has stopped it.
        /// </summary>
        public void ResumeCoroutines()
        {
            _canRunTickCoroutine = true;
            _tickCoroutine = StartCoroutine(AnimationTickRoutine());
        }

        public void DisableAnimatorTicks()
        {
            _canRunTickCoroutine = false;
            if (_tickCoroutine != null)
            {
                StopCoroutine(_tickCoroutine);
            }
        }

        public void OffsetSortingOrder(int offset)
        {
            _sortingLayerOffset = offset;
        }

        /// <summary>
        /// Example: pres ["sit_down"] and poses ["sit_a", "sit_b"] set sit_down and queue one of
        /// the sit poses behind it. Without pres, the pose is set directly. Either way _pose ends
        /// as the looping pose that ticks key on.
        /// </summary>
        protected virtual void UpdatePose()
        {
            var preAnimationExists = false;
            if (_modesToPres.ContainsKey(CurrentMode))
            {
                _modesToPres.TryGetValue(CurrentMode, out var currentPreAnims);
                if (currentPreAnims != null)
                {
                    _pose = currentPreAnims[UnityEngine.Random.Range(0, currentPreAnims.Length)];
                    SetAnimation(_pose);
                    preAnimationExists = true;
                }
            }
            
            if (_modesToPoses.ContainsKey(CurrentMode))
            {
                _modesToPoses.TryGetValue(CurrentMode, out var currentPoses);
                if (currentPoses != null)
                {
                    _pose = currentPoses[UnityEngine.Random.Range(0, currentPoses.Length)];
                    if (preAnimationExists)
                    {
                        QueueAnimation(_pose);
                    }
                    else
                    {
                        SetAnimation(_pose);
                    }
                }
                else
                {
                    // The mode is mapped but its list is null, so the current animation is left as
                    // it is.
                    Debug.LogFormat("Found no poses for mode: {0}", CurrentMode);
                }
            }
        }

        public virtual void Tick()
        {
            if (ShouldUpdateRendererSortingOrder && BaseRenderer != null)
            {
                UpdateRendererSortingOrders();
            }
        }

        private IEnumerator AnimationTickRoutine()
        {
            while (_canRunTickCoroutine)
            {
                // Counts down in real frame time; a 5.5 s cooldown lasts about 330 frames at 60
                // fps.
                _internalTickCooldown -= Time.deltaTime;

                if (_internalTickCooldown <= 0)
                {
                    if (_pose == null)
                    {
                        yield return 0;
                    }

                    _posesToTicks.TryGetValue(_pose, out var ticks);
                    if (ticks != null)
                    {
                        // TriggerTick sets a new cooldown before its first yield, so this fires
                        // once per cooldown rather than every frame. The tick runs as its own
                        // coroutine, which DisableAnimatorTicks does not stop.
                        StartCoroutine(TriggerTick(ticks[UnityEngine.Random.Range(0, ticks.Count)]));
                    }
                }

                yield return 0;
            }
        }

        /// <summary>
        /// A tick with a listed duration is re-set as looping to fill that time, and the cooldown
        /// counts from its end: 1.2 s gives 6.2 to 7.2. Otherwise the cooldown counts from its
        /// start and the routine waits the clip length.
        /// </summary>
        private IEnumerator TriggerTick(string tick)
        {
            PlayAnimationOneShot(tick);
            var foundTickDuration = false;
            if (_ticksToDurations != null)
            {
                _ticksToDurations.TryGetValue(tick, out var duration);
                // A missing key leaves duration at 0, which fails this check just as a zero entry
                // does.
                if (duration > float.Epsilon)
                {
                    foundTickDuration = true;
                    SetAnimation(tick);
                    _internalTickCooldown = duration + UnityEngine.Random.Range(_tickDelayMin, _tickDelayMax);
                    yield return new WaitForSeconds(duration);
                }
            }

            if (!foundTickDuration)
            {
                _internalTickCooldown = UnityEngine.Random.Range(_tickDelayMin, _tickDelayMax);
                // The one-shot plays to its end before the pose returns.
                yield return new WaitForSeconds(_animationState.GetCurrent(0).Animation.Duration);
            }

            // If ticks were disabled meanwhile, the tick animation is left on screen instead of
            // the pose.
            if (_canRunTickCoroutine)
            {
                SetAnimation(_pose);
            }
        }

        public AnimationMode GetCurrentMode()
        {
            return CurrentMode;
        }

        public virtual void SetSortingLayer(string sortingLayer)
        {
            BaseRenderer.sortingLayerName = sortingLayer;
        }

        public virtual void ResetRendererSortingOrders()
        {
            _sortingLayerOffset = SORTING_LAYER_OFFSET_DEFAULT;
        }

        public virtual void UpdateRendererSortingOrders()
        {
            if (BaseRenderer == null)
            {
                return;
            }

            // Example: position (1, 2) with an offset of 5 gives -2100 + 5 = -2095.
            var referenceTransform = ReferenceBehaviour == null ? transform : ReferenceBehaviour.transform;
            BaseRenderer.sortingOrder = CalculateSortingOrderFromCoordinate(referenceTransform.position);
            BaseRenderer.sortingOrder += _sortingLayerOffset;
        }

        public void SetAnimationSpeedModifier(float modifier)
        {
            // Sets Spine's own speed; the duration methods above divide only by Time.timeScale,
            // not by this modifier.
            _animationState.TimeScale = modifier;
        }

        /// <summary>
        /// The casts truncate toward zero, so objects closer than 0.001 units apart in y can share
        /// a y term.
        /// </summary>
        public static int CalculateSortingOrderFromCoordinate(Vector2 position)
        {
            // Lower and further left sorts in front: y counts 1000 per unit, x 100. For example
            // (1, 2) gives -2000 - 100 = -2100.
            return -(int) (position.y * 1000f) - (int) (position.x * 100f);
        }
    }
}
