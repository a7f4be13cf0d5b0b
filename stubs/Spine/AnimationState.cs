// Stand-in for the Spine runtime's AnimationState, AnimationStateData and TrackEntry: tracks play
// their animation as Update(delta) advances time and start queued entries
// once their delay has passed. Mixes are recorded but switches are instant.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationStateData
    {
        readonly Dictionary<KeyValuePair<string, string>, float> _mixes = new Dictionary<KeyValuePair<string, string>, float>();

        public SkeletonData SkeletonData { get; private set; }
        public float DefaultMix;

        public AnimationStateData(SkeletonData skeletonData) { SkeletonData = skeletonData; }

        public void SetMix(string fromName, string toName, float duration) => _mixes[new KeyValuePair<string, string>(fromName, toName)] = duration;
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public TrackEntry Next { get; internal set; }
        public bool Loop;
        public float Delay, TrackTime;

        public override string ToString() => Animation.Name;
    }

    public class AnimationState
    {
        readonly List<TrackEntry> _tracks = new List<TrackEntry>();
        internal object Owner;

        public AnimationStateData Data { get; private set; }
        public float TimeScale = 1;

        public AnimationState(AnimationStateData data) { Data = data; }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < _tracks.Count ? _tracks[trackIndex] : null;

        /// <summary>
        /// An unknown name never fails in this stub, because its FindAnimation adds the animation,
        /// while Spine's SetAnimation(string) throws an ArgumentException for an animation not
        /// found.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => SetAnimation(trackIndex, Data.SkeletonData.FindAnimation(animationName), loop);

        // Replaces what the track plays and drops its queue.
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            var entry = new TrackEntry { Animation = animation, Loop = loop };
            ClearTrack(trackIndex);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        /// <summary>
        /// Unknown names are added here as well rather than rejected; Spine's AddAnimation(string)
        /// throws when the animation is not found.
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) => AddAnimation(trackIndex, Data.SkeletonData.FindAnimation(animationName), loop, delay);

        // A delay of 0 or less counts back from the end of the last queued entry (of its current loop).
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null) return SetAnimation(trackIndex, animation, loop);
            while (last.Next != null) last = last.Next;
            float d = last.Animation.Duration;
            if (delay <= 0) delay += last.Loop && d > 0 ? d * (1 + (int)(last.TrackTime / d)) : Math.Max(d, last.TrackTime);
            return last.Next = new TrackEntry { Animation = animation, Loop = loop, Delay = Math.Max(delay, 0) };
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null) return;
            _tracks[trackIndex] = null;
        }

        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (_tracks.Count <= trackIndex) _tracks.Add(null);
            _tracks[trackIndex] = entry;
        }

        // Advances every track.
        public void Update(float delta)
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                TrackEntry entry = _tracks[i];
                if (entry == null) continue;
                entry.TrackTime += delta * TimeScale;
                TrackEntry next = entry.Next;
                if (next != null && _tracks[i] == entry && entry.TrackTime >= next.Delay)
                {
                    ClearTrack(i);
                    SetCurrent(i, next);
                    next.TrackTime = entry.TrackTime - next.Delay;
                }
            }
        }
    }
}
