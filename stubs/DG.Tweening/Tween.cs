// Stand-in for DOTween's Tween, Tweener and Sequence: tweens move their value over the engine's
// frames (EngineDriver.OnFrame), with ease, loops, OnComplete and nesting in sequences.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float Duration, Elapsed;
        internal int Loops = 1;
        internal Ease Ease;
        internal bool Started, Killed, Completed, Nested;
        internal object Target;
        internal TweenCallback OnCompleteCallback;

        internal Tween(Ease ease)
        {
            Ease = ease;
            DOTween.Add(this);
        }

        // All loops; infinite loops count as one.
        internal float FullDuration => Duration * Math.Max(Loops, 1);

        // Captures the start values, when the tween (or its place in a sequence) is first reached.
        internal virtual void Startup() { }

        // Moves within one loop from local time `from` to `to` (before easing).
        internal abstract void Apply(float from, float to);

        internal float Eased(float time) => Duration <= 0 ? 1 : Easing.Evaluate(Ease, time / Duration);

        internal virtual bool TargetDestroyed() => Target is UnityEngine.Object o && o == null;

        // One frame of a tween that is not inside a sequence.
        internal void Update(float deltaTime)
        {
            if (Killed) return;
            float previous = Elapsed;
            Elapsed = Loops < 0 ? Elapsed + deltaTime : Math.Min(Elapsed + deltaTime, FullDuration);
            Goto(previous, Elapsed);
        }

        // Moves over the whole timeline (all loops), starting the tween and firing its callbacks.
        internal void Goto(float previous, float time)
        {
            if (!Started)
            {
                Started = true;
                Startup();
            }
            if (Duration <= 0) Apply(0, 0);
            else
            {
                int lastLoop = Loops < 0 ? int.MaxValue : Loops - 1;
                int fromLoop = Math.Min((int)(previous / Duration), lastLoop), toLoop = Math.Min((int)(time / Duration), lastLoop);
                if (time < previous) Apply(Math.Min(previous - toLoop * Duration, Duration), time - toLoop * Duration);
                else
                {
                    for (int loop = fromLoop; loop < toLoop; loop++)
                    {
                        Apply(loop == fromLoop ? previous - loop * Duration : 0, Duration);
                        Apply(Duration, 0);
                    }
                    Apply(toLoop == fromLoop ? previous - toLoop * Duration : 0, time - toLoop * Duration);
                }
            }
            if (Loops >= 0 && time >= FullDuration && !Completed)
            {
                Completed = true;
                OnCompleteCallback?.Invoke();
                if (!Nested) Kill();
            }
            else if (time < FullDuration) Completed = false;
        }

        public void Kill()
        {
            if (Killed) return;
            Killed = true;
            (this as Sequence)?.KillChildren();
            DOTween.Remove(this);
        }

        // Jumps to the end (with infinite loops, the end of the current loop) and fires OnComplete.
        public void Complete()
        {
            if (Killed || Nested) return;
            float end = Loops < 0 ? ((int)(Elapsed / Math.Max(Duration, 1e-6f)) + 1) * Duration : FullDuration;
            float previous = Elapsed;
            Elapsed = end;
            Goto(previous, end);
            if (Loops < 0)
            {
                OnCompleteCallback?.Invoke();
                Kill();
            }
        }

        public CustomYieldInstruction WaitForCompletion() => new WaitForTween(this);
    }

    // Yielded by a coroutine: waits until the tween has completed or was killed.
    public class WaitForTween : CustomYieldInstruction
    {
        readonly Tween _tween;
        public WaitForTween(Tween tween) { _tween = tween; }
        public override bool keepWaiting => !_tween.Killed && !_tween.Completed;
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> _setup;
        Action<float> _apply;

        // setup captures the start value and returns how to set the value at an eased fraction.
        internal Tweener(object target, float duration, Func<Action<float>> setup) : base(Ease.OutQuad)
        {
            Target = target;
            Duration = duration;
            _setup = setup;
        }

        internal override void Startup() => _apply = _setup();

        internal override void Apply(float from, float to)
        {
            if (!TargetDestroyed()) _apply(Eased(to));
        }
    }

    public class Sequence : Tween
    {
        class Item
        {
            public float Time;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Fired;
            public float End => Time + (Tween == null ? 0 : Tween.FullDuration);
        }

        readonly List<Item> _items = new List<Item>();
        float _lastStart;

        internal Sequence() : base(Ease.Linear) { }

        Sequence Add(float time, Tween tween, TweenCallback callback)
        {
            var item = new Item { Time = time, Tween = tween, Callback = callback };
            if (tween != null)
            {
                tween.Nested = true;
                DOTween.Remove(tween);
            }
            Duration = Math.Max(Duration, item.End);
            _items.Add(item);
            _items.Sort((a, b) => a.Time.CompareTo(b.Time));
            return this;
        }

        public Sequence Append(Tween tween) { _lastStart = Duration; return Add(Duration, tween, null); }
        public Sequence Join(Tween tween) => Add(_lastStart, tween, null);
        public Sequence AppendInterval(float interval) { Duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) => Add(Duration, null, callback);

        // Forward, children reached in this step move in order and callbacks fire once per loop.
        // Backward (a rewind or yoyo), children move in reverse order so the earlier ones win.
        internal override void Apply(float from, float to)
        {
            float a = Duration <= 0 ? 0 : Eased(from) * Duration, b = Duration <= 0 ? 0 : Eased(to) * Duration;
            if (b < a)
            {
                for (int i = _items.Count - 1; i >= 0; i--)
                {
                    Item item = _items[i];
                    item.Fired = item.Fired && item.Time < b;
                    Tween t = item.Tween;
                    if (t != null && t.Started && item.Time <= a && item.End >= b)
                        t.Goto(Math.Max(a - item.Time, 0), Math.Max(b - item.Time, 0));
                }
                return;
            }
            foreach (Item item in _items.ToArray())
            {
                if (item.Time > b || Killed) break;
                if (item.Callback != null && !item.Fired)
                {
                    item.Fired = true;
                    item.Callback();
                }
                Tween t = item.Tween;
                if (t != null && item.End >= a)
                    t.Goto(Math.Max(a - item.Time, 0), Math.Min(b - item.Time, t.FullDuration));
            }
        }

        // As in DOTween's safe mode, a sequence goes when a child's target was destroyed.
        internal override bool TargetDestroyed() => _items.Exists(i => i.Tween != null && i.Tween.TargetDestroyed());

        internal void KillChildren() => _items.ForEach(i => i.Tween?.Kill());
    }
}
