/*
 * Shows a floating thought bubble that trails a target transform or a named Spine bone, with an
 * attention icon and a trait-match icon layered on it. Zenject injection stores the managers and
 * registers the bubble with the StartableManager. GameStarted then re-runs Awake, applies the
 * randomly picked bubble sprite and moves the trails for the non-default sprites. SetTarget or
 * SetTargetBone in the base class start one of the follow coroutines here. Each frame they ease
 * the bubble toward the target and keep its sorting order in step with the target's height. Icon
 * setters all go through SetAttentionIcon, so each call resets the tint to white before any custom
 * tint is applied.
 */
using Talbefen.Extensions;
using CatCafe.Interfaces;
using CatCafe.Enums;
using CatCafe.Animators;
using CatCafe.Managers;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using Zenject;
using Spine;
using Spine.Unity;

namespace CatCafe.Behaviours
{ 
    public class ThoughtBubble : ThoughtBubbleBase, IGameStartable
    {
        private SpriteRenderer  _attentionIcon;
        private SpriteRenderer  _traitMatchIcon;	
        private StartableManager _startableManager;
        
        public Sprite Image { private get; set; }
        
        [Inject]
        private void Initialize(ResourceManager resourceManager, FurnitureManager furnitureManager, SnapshotModeManager snapshotModeManager, HintsManager hintsManager, StartableManager startableManager)
        {
            // The base four-manager Initialize runs first, so the mode event subscriptions and
            // _resourceManager are in place before this bubble is registered for the GameStarted
            // callback.
            base.Initialize(resourceManager, furnitureManager, snapshotModeManager, hintsManager);
            
            _startableManager = startableManager;
            _startableManager.RegisterForStartup(this);
        }
        
        protected override void Awake()
        {
            base.Awake();
            
            // Both icons live under DefaultView, a child of the bubble renderer found in base
            // Awake, so base.Awake must run before these lookups.
            var defaultView = _renderer.transform.SearchForNamedChild("DefaultView");
            
            _attentionIcon = defaultView.SearchForNamedChild<SpriteRenderer>("AttentionIcon");
            _traitMatchIcon = defaultView.SearchForNamedChild<SpriteRenderer>("TraitMatchIcon");
            // These authored values are the resting state that TransitionTraitMatchIcon restores
            // when the icon is hidden.
            _defaultTraitMatchScale = _traitMatchIcon.transform.localScale;
            _defaultTraitMatchColor = _traitMatchIcon.color;
        }
        
        public void GameStarted()
        {
        	// Running Awake again re-rolls _chosenImage and re-fetches every child reference, so
        	// the sprite applied below and the trail offsets both come from this second pick.
        	Awake();
            base.Start();
            
            _renderer.sprite = _resourceManager.GetSpriteFromEnum(_chosenImage);
            
            // ThoughtBubble1 has no entry in the trail offset table, so its trails keep their
            // authored positions; the other two sprites use the offsets looked up in base Awake.
            if(_chosenImage != IconSpriteType.ThoughtBubble1)
            {
                _trail1.transform.localPosition = _trail1Offset;
                _trail2.transform.localPosition = _trail2Offset;
            }
        }
        
        protected override IEnumerator FollowTarget()
        {
            while(_targetTransform != null)
            {
                Vector2 targetPoint = (Vector2)_targetTransform.position + BubbleOffset;
                
                //We'll want to skip the high lag frame with fast frames, so we'll just simply jump to the point
                //Lowest acceptable frame rate for ThoughBubble to not jump
                if(Time.deltaTime > 0.06666666666666667)
                {
                	// 0.0667 s is one frame at 15 fps. Slower frames snap straight to the target
                	// and zero the velocity, so the next smooth frame starts from rest. Sorting
                	// order is not refreshed on these frames.
                	transform.position = targetPoint;
                	_velocity = Vector2.zero;
                }
                else
                {
	                Vector2 delta = GetTargetDelta(targetPoint);
	                // Velocity accumulates the gap, then is scaled by damping times speed times
	                // deltaTime. With the defaults 0.5 and 10 at 60 fps the factor is about 0.083.
	                // From rest, a 1-unit gap gives a 0.083-unit step this frame, and the leftover
	                // velocity carries into the next frame.
	                _velocity += delta;
	                _velocity *= _damping * _speed * Time.deltaTime;
	                transform.position += (Vector3)_velocity;
	                
	                // Lower targets get higher orders and draw in front: a target at y 1.5 gives
	                // -1500, one at y -2 gives 2000. The trails share the order, and the attention
	                // icon sits one above so it draws over the bubble.
	                _renderer.sortingOrder = -(int)(_targetTransform.transform.position.y * 1000);
	                _trail1.sortingOrder = _renderer.sortingOrder;
	                _trail2.sortingOrder = _renderer.sortingOrder;
	                _attentionIcon.sortingOrder = _renderer.sortingOrder + 1;
                }
                
                // The loop resumes every frame until _targetTransform compares equal to null,
                // which for a Unity object includes one that has been destroyed.
                yield return 0;
            }
        }
        
        protected override IEnumerator FollowTarget(string bone)
        {
            // The bone is looked up once by name. The name must match a bone in the target
            // skeleton, because FirstOrDefault yields null otherwise and reading WorldX in the
            // loop would then throw.
            Bone targetBone = TargetAnimator.SkeletonAnimation.Skeleton.Bones.Where(i => i.Data.Name == bone).FirstOrDefault();
            
            while(_targetTransform != null)
            {
                // The bone's world coordinates are treated as local to the target transform and
                // converted to scene space before BoneOffset is added. They are re-read every
                // frame, so the bubble tracks the animation.
                Vector2 targetPoint = (Vector2)_targetTransform.TransformPoint(new Vector2(targetBone.WorldX, targetBone.WorldY)) + BoneOffset;
                
                //We'll want to skip the high lag frame with fast frames, so we'll just simply jump to the point
                //Lowest acceptable frame rate for ThoughBubble to not jump
                if(Time.deltaTime > 0.06666666666666667)
                {
                    transform.position = targetPoint;
                	_velocity = Vector2.zero;
                }
                else
                {
	                Vector2 delta = GetTargetDelta(targetPoint);
	                _velocity += delta;
	                _velocity *= _damping * _speed * Time.deltaTime;
	                transform.position += (Vector3)_velocity;
	                
	                // Sorting still follows the target transform's height, not the bone's.
	                _renderer.sortingOrder = -(int)(_targetTransform.transform.position.y * 1000);
	                _trail1.sortingOrder = _renderer.sortingOrder;
	                _trail2.sortingOrder = _renderer.sortingOrder;
	                _attentionIcon.sortingOrder = _renderer.sortingOrder + 1;
                }

                yield return 0;
            }
        }
        
        public override float SetFocus(bool focus)
        {
            float opacity = base.SetFocus(focus);
            
            // The base sets the bubble and trails to an alpha of 1 or 0.75. The attention icon
            // gets the same alpha, replacing whatever alpha its tint had.
            Color attentionColor = _attentionIcon.color;
            attentionColor.a = opacity;
            _attentionIcon.color = attentionColor;
            
            return opacity;
        }
        
        public void SetIconActive(bool active)
        {
            _attentionIcon.gameObject.SetActive(active);
        }
        
        public void SetAttentionIcon(Sprite sprite)
        {
            // Defaults to unit scale and no offset from the icon's parent.
            SetAttentionIcon(sprite, Vector2.one);
        }
        
        public void SetAttentionIcon(Sprite sprite, Vector2 scale)
        {
            SetAttentionIcon(sprite, scale, Vector2.zero);
        }
        
        public void SetAttentionIcon(Sprite sprite, Vector2 scale, Vector2 shift)
        {
            // Every call resets the tint to white and re-enables the icon, so a caller that wants
            // a tint must set it afterward, as SetTraitIcon does.
            SetAttentionIconTint(Color.white);
            SetIconActive(true);
            
            _attentionIcon.transform.localScale = scale;
            _attentionIcon.transform.localPosition = shift;
            _attentionIcon.sprite = sprite;
        }

        public override void SetAlert(bool alert)
        {
            if(alert)
            {
                // Only a true alert acts: it shows the Attention sprite at default scale with a
                // white tint.
                SetAttentionIcon(_resourceManager.GetSpriteFromEnum(IconSpriteType.Attention));
            }
        }

        public void SetTraitIcon(Sprite sprite, Color colour)
        {
            // Order matters here: SetAttentionIcon whitens the tint, so the trait colour must be
            // applied after it.
            SetAttentionIcon(sprite);
            SetAttentionIconTint(colour);
        }
        
        
        public void SetAttentionIconTint(Color color)
        {
            _attentionIcon.color = color;
        }

        public override void SetupTraits(CatTrait[] traits, Color colour)
        {
            // Only the first trait is shown, so the array needs at least one element or the
            // indexing throws.
            SetTraitIcon(_resourceManager.GetSpriteFromCatTrait(traits[0]), colour);
        }

        public override void SetDisplayTraitMatchIcon(bool display)
        {
            // Stopping the running transition first keeps two coroutines from writing the icon's
            // scale and colour at the same time.
            if(_traitMatchIconRoutine != null)
            {
                StopCoroutine(_traitMatchIconRoutine);
            }

            _traitMatchIconRoutine = StartCoroutine(TransitionTraitMatchIcon(display));
        }

        protected override IEnumerator TransitionTraitMatchIcon(bool transitionIn)
        {
            if(transitionIn)
            {
                _traitMatchIcon.enabled = transitionIn;
                
                Vector3 iconScale = _defaultTraitMatchScale;
                Color iconColor = _defaultTraitMatchColor;
                Color clearColor = iconColor;
                clearColor.a = 0;
                
                // Y scale starts at zero and springs back up to the scale captured in Awake, so a
                // stopped stretch does not become the target.
                _traitMatchIcon.transform.localScale = new Vector3(iconScale.x, 0, iconScale.z);
                _traitMatchIcon.color = iconColor;

                // elapsedTime advances at twice real time, so the stretch loop lasts about 1 s.
                // The fade reaches full colour when elapsedTime hits 0.2, about 0.1 s in, because
                // Color.Lerp clamps its t at 1.
                float elapsedTime = 0;
                float stretchTargetTime = 2;
                float fadeTargetTime = 0.2f;
                float timeMultiplier = 2;
                
                while(elapsedTime < stretchTargetTime)
                {
                    elapsedTime += Time.deltaTime * timeMultiplier;
                    
                    float newY = MathExtensions.Spring(0, iconScale.y, elapsedTime);
                    _traitMatchIcon.color = Color.Lerp(clearColor, iconColor, elapsedTime / fadeTargetTime);
                    _traitMatchIcon.transform.localScale = new Vector3(iconScale.x, newY, iconScale.z);
                    
                    yield return 0;
                }
            }
            else
            {
                // Hiding is immediate: scale and colour go back to their resting values before the
                // renderer is disabled.
                _traitMatchIcon.transform.localScale = _defaultTraitMatchScale;
                _traitMatchIcon.color = _defaultTraitMatchColor;
                _traitMatchIcon.enabled = transitionIn;
            }
        }
        
        public override void OnTapStart(PointerEventData data)
        {
            // Taps on the bubble are forwarded to the owning behaviour that Factory.Create
            // assigns.
            _behaviour.OnTapStart(data);
        }

        public class Factory : Factory<ThoughtBubble>
        {
            /// <summary>
            /// These managers are injected into the factory itself and handed to each bubble it
            /// creates.
            /// </summary>
            private ResourceManager _resourceManager;
            private FurnitureManager _furnitureManager;
            private SnapshotModeManager _snapshotModeManager;
            private HintsManager _hintsManager;
            
            [Inject]
            public void Initialise(ResourceManager resourceManager, FurnitureManager furnitureManager, SnapshotModeManager snapshotModeManager, HintsManager hintsManager)
            {
                _resourceManager = resourceManager;
                _furnitureManager = furnitureManager;
                _snapshotModeManager = snapshotModeManager;
                _hintsManager = hintsManager;
            }
            
            public ThoughtBubble Create(BehaviourBase behaviour)
            {
                // base.Create builds the instance through the Zenject factory.
                ThoughtBubble thoughtBubble = base.Create();
                
                // This four-manager Initialize is the base one: it stores the managers and
                // subscribes to the furniture and snapshot mode events.
                thoughtBubble.Initialize(_resourceManager, _furnitureManager, _snapshotModeManager, _hintsManager);
                thoughtBubble._behaviour = behaviour;

                // These set a bob limit of 0.1, a bob smooth time of 0.6, a move-to-point smooth
                // time of 2, and a MoveToPoint max speed of 1 unit per second.
                thoughtBubble.SetThoughtBubbleMovementParameters(0.1f, 0.6f, 2f, 1f);

                return thoughtBubble;
            }
        }
    }
}
