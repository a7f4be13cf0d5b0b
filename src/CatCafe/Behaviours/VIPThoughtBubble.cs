/*
 * Shows a VIP customer's wanted traits as a row of icons inside a thought bubble that trails a
 * bone of the customer's Spine skeleton. Awake finds the bubble renderer, the icons under VIPView
 * and the attention icon. Start then resets every icon to the help sprite and hides the attention
 * icon. SetupTraits fills the icons, and FollowTarget moves the bubble each frame while keeping
 * its child sprites layered above it. The nested Factory injects the managers and passes them to
 * each bubble it creates.
 */
using System.Collections;
using System.Linq;
using CatCafe.Enums;
using CatCafe.Managers;
using Talbefen.Extensions;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace CatCafe.Behaviours
{
	public class VIPThoughtBubble : ThoughtBubbleBase
	{
		private SpriteRenderer[] _traitIcons;
		private SpriteRenderer _attentionIcon;

		protected override void Awake()
		{
			base.Awake();
			_renderer = transform.SearchForNamedChild<SpriteRenderer>("ThoughtBubbleRenderer");

			Transform vipView = _renderer.transform.SearchForNamedChild("VIPView");
			// GetComponentsInChildren also returns a SpriteRenderer on VIPView itself if it has
			// one, in hierarchy order, so this array's order decides which icon shows which trait.
			_traitIcons = vipView.GetComponentsInChildren<SpriteRenderer>();

			_attentionIcon = _renderer.transform.SearchForNamedChild<SpriteRenderer>("AttentionIcon");
		}

		protected override void Start()
		{
			base.Start();

			foreach (SpriteRenderer renderer in _traitIcons)
			{
				renderer.sprite = _resourceManager.GetSpriteFromEnum(IconSpriteType.IconHelp);
			}
			_attentionIcon.enabled = false;
		}

		public override void SetupTraits(CatTrait[] desiredTraits, Color colour)
		{
			// Icons beyond the number of desired traits fall back to the help sprite, and traits
			// beyond the number of icons are dropped; with 3 icons and 2 traits, the third icon
			// shows help.
			for (int i = 0; i < _traitIcons.Length; i++)
			{
				if (i < desiredTraits.Length)
				{
					_resourceManager.GetSpriteFromCatTraitIntoImage(desiredTraits[i], _traitIcons[i]);
				}
				else
				{
					_traitIcons[i].sprite = _resourceManager.GetSpriteFromEnum(IconSpriteType.IconHelp);
				}
			}
		}

		protected override IEnumerator FollowTarget(string bone)
		{
			// The bone is looked up once by name before the loop starts, and the loop reads its
			// current world position on each pass.
			Spine.Bone targetBone = (from i in TargetAnimator.SkeletonAnimation.Skeleton.Bones
				where i.Data.Name == bone
				select i).FirstOrDefault();

			// The coroutine ends once _targetTransform is null, so clearing the target is what
			// stops the following.
			while (_targetTransform != null)
			{
				// The bone's skeleton-space position is turned into world space through the
				// target's transform, then shifted by BoneOffset.
				Vector2 targetPoint = (Vector2) _targetTransform.TransformPoint(new Vector2(targetBone.WorldX, targetBone.WorldY)) + BoneOffset;
				Vector2 delta = GetTargetDelta(targetPoint);

				_velocity = _velocity + delta;
				// Velocity is multiplied each frame, so with damping 0.5, speed 10 and a 60 fps
				// frame it shrinks to about 8% before the next delta is added.
				_velocity = _velocity * _damping * _speed * Time.deltaTime;
				transform.position = transform.position + (Vector3)_velocity;

				// Lower targets get higher sorting orders so they draw in front: y 2.5 gives -2500
				// and y -1 gives 1000, and the int cast drops any finer precision.
				_renderer.sortingOrder = -(int)(_targetTransform.transform.position.y * 1000);
				_trail1.sortingOrder = _renderer.sortingOrder;
				_trail2.sortingOrder = _renderer.sortingOrder;
				foreach (SpriteRenderer renderer in _traitIcons)
				{
					// Each icon sits one order above the bubble so it is drawn over the bubble
					// sprite.
					renderer.sortingOrder = _renderer.sortingOrder + 1;
				}
				_attentionIcon.sortingOrder = _renderer.sortingOrder + 1;
				yield return 0;
			}
		}

		public override float SetFocus(bool focus)
		{
			// The base call decides the alpha; only its alpha is copied onto each trait icon, so
			// the icons keep their own RGB tint.
			float alpha = base.SetFocus(focus);
			for (int i = 0; i < _traitIcons.Length; i++)
			{
				Color renderColor = _traitIcons[i].color;
				renderColor.a = alpha;
				_traitIcons[i].color = renderColor;
			}
			return alpha;
		}

		public override void SetAlert(bool alert)
		{
			// Alert mode swaps the trait icons for the single attention icon; turning the alert
			// off does the reverse.
			foreach (SpriteRenderer renderer in _traitIcons)
			{
				renderer.enabled = !alert;
			}

			_attentionIcon.enabled = alert;
		}

		public class Factory : Factory<VIPThoughtBubble>
		{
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

			public VIPThoughtBubble Create(BehaviourBase behaviour)
			{
				// The managers are passed in by hand after Create, so a bubble created any other
				// way would lack them.
				VIPThoughtBubble bubble = Create();
				bubble._behaviour = behaviour;
				bubble.Initialize(_resourceManager, _furnitureManager, _snapshotModeManager, _hintsManager);
				// Movement values are passed in the order the base class expects, the same set as
				// ThoughtBubble's.
				bubble.SetThoughtBubbleMovementParameters(0.1f, 0.6f, 2f, 1f);
				return bubble;
			}
		}
	}
}
