/*
 * Shows and hides a widget object while keeping the caller's wish, WantsToShow, apart from what is
 * visible. Furniture mode, snapshot mode and a disabled flag each suppress display, and leaving
 * either mode re-applies the wish if nothing else still blocks it. Initialize subscribes to both
 * managers' events and OnDestroy removes those handlers. The widget can also track a Spine bone
 * each frame and owns the fade and peek coroutines, which are stopped whenever it is set active or
 * restarted.
 */
using System;
using System.Collections;
using CatCafe.Behaviours;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;
using DG.Tweening;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace CatCafe.Animators
{
    public partial class BehaviourWidget : MonoBehaviour, IRenderer
    {
        /// <summary>
        /// The last request from Hide, TryShow or ForceShow; the mode handlers re-read it, so a
        /// request made during a mode takes effect when the mode ends.
        /// </summary>
        public bool WantsToShow;
        protected bool _widgetIsActive;
        /// <summary>
        /// Blocks TryShow and the restores that run when a mode ends; ForceShow and SetWidgetActive
        /// ignore it.
        /// </summary>
        protected bool _widgetIsDisabled;
        protected const float WIDGET_FADE_IN_SPEED = 1.2f;
        protected const float WIDGET_FADE_OUT_SPEED = 0.6f;

        protected float _widgetDisplayCooldown;
        
        public readonly Color DefaultTint = Color.white;
        protected Color _currentColor = Color.white;
    
        private Coroutine _widgetFadeCoroutine;
        private Coroutine _peekCoroutine;
        private Coroutine _followBoneCoroutine;

        protected FurnitureManager _furnitureManager;
        protected SnapshotModeManager _snapshotModeManager;

        /// <summary>
        /// Zenject method injection; these handlers stay subscribed until OnDestroy.
        /// </summary>
        [Inject]
        public void Initialize(FurnitureManager furnitureManager, SnapshotModeManager snapshotModeManager)
        {
            _furnitureManager = furnitureManager;
            _snapshotModeManager = snapshotModeManager;
            _furnitureManager.OnFurnitureModeSet += HandleFurnitureModeSet;
            _snapshotModeManager.OnSnapshotModeEntered += HandleSnapshotModeEntered;
            _snapshotModeManager.OnSnapshotModeExited += HandleSnapshotModeExited;
        }

        public virtual void HandleFurnitureModeSet(bool furnitureModeSet)
        {
            if (furnitureModeSet)
            {
                // Entering furniture mode hides the widget without touching WantsToShow, so it can
                // reappear later.
                SetDisplayWidget(false);
            }
            else
            {
                // Leaving furniture mode restores whatever the caller last asked for, unless
                // snapshot mode or the disabled flag still blocks it.
                SetDisplayWidget(WantsToShow && !_snapshotModeManager.SnapshotModeIsActive && !_widgetIsDisabled);
            }
        }
        
        public virtual void HandleSnapshotModeEntered()
        {
            SetDisplayWidget(false);
        }
        
        public virtual void HandleSnapshotModeExited()
        {
            SetDisplayWidget(WantsToShow && !_furnitureManager.IsFurnitureModeActive() && !_widgetIsDisabled);
        }

        public void Hide()
        {
            WantsToShow = false;
            SetDisplayWidget(false);
        }

        public void TryShow()
        {
            WantsToShow = true;
            // The request is recorded even when blocked: during snapshot mode the widget stays
            // hidden and appears on exit if furniture mode is off.
            if (_furnitureManager.IsFurnitureModeActive() || _snapshotModeManager.SnapshotModeIsActive || _widgetIsDisabled)
            {
                return;
            }
            SetDisplayWidget(true);
        }
        
        /// <summary>
        /// Bypasses all three blocks, though a later mode change can still hide the widget.
        /// </summary>
        public void ForceShow()
        {
            WantsToShow = true;
            SetDisplayWidget(true);
        }

        protected virtual void SetDisplayWidget(bool active)
        {
            // Deactivating the object also stops every coroutine running on it, including bone
            // following.
            gameObject.SetActive(active);
        }

        public void SetWidgetDisabled(bool disabled)
        {
            // Hides before setting the flag; clearing the flag shows nothing until TryShow is
            // called or a mode ends.
            if (disabled)
            {
                SetDisplayWidget(false);
            }
            _widgetIsDisabled = disabled;
        }

        /// <summary>
        /// Stops the fade and peek routines so they cannot override the state set directly here;
        /// WantsToShow is left unchanged.
        /// </summary>
        public void SetWidgetActive(bool active)
        {
            _widgetIsActive = active;
            if (_widgetFadeCoroutine != null)
            {
                StopCoroutine(_widgetFadeCoroutine);
            }

            if (_peekCoroutine != null)
            {
                StopCoroutine(_peekCoroutine);
            }
            
            SetDisplayWidget(active);
        }

        public void BeginFadeWidget(bool fadingIn)
        {
            if (_widgetFadeCoroutine != null)
            {
                StopCoroutine(_widgetFadeCoroutine);
            }

            _widgetFadeCoroutine = StartCoroutine(FadeWidget(fadingIn));
        }

        public void PeekAtWidget(float duration)
        {
            if (_peekCoroutine != null)
            {
                StopCoroutine(_peekCoroutine);
            }
            
            // The peek is stored as the fade too, so a later BeginFadeWidget or SetWidgetActive
            // stops it as well.
            _peekCoroutine = _widgetFadeCoroutine = StartCoroutine(PeekAtWidgetRoutine(duration));

        }

        public void StartFollowBehaviour(BehaviourBase behaviour, Spine.Bone bone, Vector2 followerOffset)
        {
            // Only one follow routine runs at a time; starting another replaces the target.
            if (_followBoneCoroutine != null)
            {
                StopCoroutine(_followBoneCoroutine);
            }

            // Starting a coroutine needs this object active, so a hidden widget does not follow.
            if (gameObject.activeInHierarchy)
            {
                _followBoneCoroutine = StartCoroutine(FollowBehaviour(behaviour, bone, followerOffset));
            }
        }

        /// <summary>
        /// Treats the bone's coordinates as local to the behaviour's transform: bone (0, 1) on a
        /// behaviour at (3, 0) with no rotation or scale, plus offset (0, 0.5), puts the widget at
        /// (3, 1.5). The loop runs until it is stopped or the widget is deactivated.
        /// </summary>
        private IEnumerator FollowBehaviour(BehaviourBase behaviour, Spine.Bone bone, Vector2 followerOffset)
        {
            while (true)
            {
                var targetBonePosition =
                    (Vector2) behaviour.transform.TransformPoint(new Vector2(bone.WorldX, bone.WorldY));
                transform.position = targetBonePosition + followerOffset;
                yield return 0;
            }
        }

        public void OnDestroy()
        {
            _furnitureManager.OnFurnitureModeSet -= HandleFurnitureModeSet;
            _snapshotModeManager.OnSnapshotModeEntered -= HandleSnapshotModeEntered;
            _snapshotModeManager.OnSnapshotModeExited -= HandleSnapshotModeExited;
        }

        public void SetRendererTint(Color color)
        {
            // Only records the colour; ResetRendererTint returns it to white.
            _currentColor = color;
        }

        public void ResetRendererTint()
        {
            _currentColor = DefaultTint;
        }
    }
}
