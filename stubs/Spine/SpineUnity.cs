// Stand-in for Spine's Unity runtime (namespace Spine.Unity): SkeletonDataAsset, SkeletonRenderer and
// SkeletonAnimation, whose AnimationState advances in Update with the engine's frames. Nothing is
// drawn; the renderer keeps its skeleton and MeshRenderer. Also the SpineSlot/SpineAttachment attributes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    // The placeholder art: one skeleton data per asset, made on first use.
    public class SkeletonDataAsset : ScriptableObject
    {
        public float defaultMix;

        SkeletonData _data;

        public SkeletonData GetSkeletonData(bool quiet) => _data ?? (_data = new SkeletonData());

        public AnimationStateData GetAnimationStateData() => new AnimationStateData(GetSkeletonData(false)) { DefaultMix = defaultMix };
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        [NonSerialized] public readonly List<Slot> separatorSlots = new List<Slot>();

        Skeleton _skeleton;

        public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;

        // Built on first use (anew in a copy made by Instantiate); without an asset, a blank one is used.
        public Skeleton Skeleton
        {
            get
            {
                if (!ReferenceEquals(_skeleton?.Owner, this)) Initialize(false);
                return _skeleton;
            }
        }

        public Skeleton skeleton => Skeleton;

        public virtual void Initialize(bool overwrite)
        {
            if (ReferenceEquals(_skeleton?.Owner, this) && !overwrite) return;
            if (skeletonDataAsset == null)
            {
                skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
                skeletonDataAsset.name = name;
            }
            _skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false)) { Owner = this };
            if (!string.IsNullOrEmpty(initialSkinName)) _skeleton.SetSkin(initialSkinName);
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
            get => AnimationState.GetCurrent(0)?.Animation.Name;
            set
            {
                _animationName = value;
                if (string.IsNullOrEmpty(value)) AnimationState.ClearTrack(0);
                else if (AnimationName != value) AnimationState.SetAnimation(0, value, loop);
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                if (!ReferenceEquals(_state?.Owner, this)) Initialize(false);
                return _state;
            }
        }


        // The state's default mix comes from the asset; the serialized start animation plays.
        public override void Initialize(bool overwrite)
        {
            if (ReferenceEquals(_state?.Owner, this) && !overwrite) return;
            base.Initialize(true);
            _state = new AnimationState(skeletonDataAsset.GetAnimationStateData()) { Owner = this };
            if (!string.IsNullOrEmpty(_animationName)) _state.SetAnimation(0, _animationName, loop);
        }

        void Update() => Update(Time.deltaTime);

        public void Update(float deltaTime)
        {
            if (ReferenceEquals(_state?.Owner, this)) _state.Update(deltaTime);
        }
    }

    public class SpineSlot : PropertyAttribute { }

    public class SpineAttachment : PropertyAttribute { }
}
