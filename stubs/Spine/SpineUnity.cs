// Stand-in for Spine's Unity runtime (namespace Spine.Unity): SkeletonDataAsset, SkeletonRenderer and
// SkeletonAnimation, whose AnimationState advances in Update with the engine's frames. Nothing is
// drawn; the renderer keeps its skeleton and MeshRenderer. Also the SpineSlot/SpineAttachment inspector attributes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    // The placeholder art: the host may name bones and give animation durations (seconds).
    public class SkeletonDataAsset : ScriptableObject
    {
        public string[] boneNames = { "root" };
        public List<string> animationNames = new List<string>();
        public List<float> animationDurations = new List<float>();
        public string defaultSkinName = "default";
        public float defaultMix;

        SkeletonData _data;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (_data == null)
            {
                var durations = new Dictionary<string, float>();
                for (int i = 0; i < animationNames.Count && i < animationDurations.Count; i++)
                {
                    durations[animationNames[i]] = animationDurations[i];
                }
                _data = new SkeletonData(name, boneNames, durations);
            }
            return _data;
        }

        public AnimationStateData GetAnimationStateData()
        {
            return new AnimationStateData(GetSkeletonData(false)) { DefaultMix = defaultMix };
        }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        [NonSerialized] public readonly List<Slot> separatorSlots = new List<Slot>();

        Skeleton _skeleton;

        public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }

        public bool valid { get { return _skeleton != null; } }

        // Built on first use (and anew in a copy made by Instantiate); without an asset a blank
        // placeholder asset is used.
        public Skeleton Skeleton
        {
            get
            {
                if (_skeleton == null || !ReferenceEquals(_skeleton.Owner, this))
                {
                    Initialize(false);
                }
                return _skeleton;
            }
        }

        public Skeleton skeleton { get { return Skeleton; } }

        public virtual void Initialize(bool overwrite)
        {
            if (_skeleton != null && ReferenceEquals(_skeleton.Owner, this) && !overwrite)
            {
                return;
            }
            if (skeletonDataAsset == null)
            {
                skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
                skeletonDataAsset.name = name;
            }
            _skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false)) { Owner = this };
            if (!string.IsNullOrEmpty(initialSkinName))
            {
                _skeleton.SetSkin(initialSkinName);
            }
            _skeleton.SetSlotsToSetupPose();
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [SerializeField] string _animationName;
        public bool loop;

        AnimationState _state;

        // What track 0 plays; setting a new name plays it (looping when loop is set), empty clears.
        public string AnimationName
        {
            get
            {
                TrackEntry current = AnimationState.GetCurrent(0);
                return current == null ? null : current.Animation.Name;
            }
            set
            {
                _animationName = value;
                if (string.IsNullOrEmpty(value))
                {
                    AnimationState.ClearTrack(0);
                }
                else if (AnimationName != value)
                {
                    AnimationState.SetAnimation(0, value, loop);
                }
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                if (_state == null || !ReferenceEquals(_state.Owner, this))
                {
                    Initialize(false);
                }
                return _state;
            }
        }

        public AnimationState state { get { return AnimationState; } }

        // The state's default mix comes from the asset; the serialized start animation plays.
        public override void Initialize(bool overwrite)
        {
            if (_state != null && ReferenceEquals(_state.Owner, this) && !overwrite)
            {
                return;
            }
            base.Initialize(true);
            _state = new AnimationState(skeletonDataAsset.GetAnimationStateData()) { Owner = this };
            if (!string.IsNullOrEmpty(_animationName))
            {
                _state.SetAnimation(0, _animationName, loop);
            }
        }

        void Update()
        {
            Update(Time.deltaTime);
        }

        public void Update(float deltaTime)
        {
            if (_state != null && ReferenceEquals(_state.Owner, this))
            {
                _state.Update(deltaTime);
            }
        }
    }

    public class SpineSlot : PropertyAttribute { }

    public class SpineAttachment : PropertyAttribute { }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Slot slot, Color color)
        {
            slot.R = color.r;
            slot.G = color.g;
            slot.B = color.b;
            slot.A = color.a;
        }

        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.R = color.r;
            skeleton.G = color.g;
            skeleton.B = color.b;
            skeleton.A = color.a;
        }
    }
}
