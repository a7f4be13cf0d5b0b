// Stand-in for DOTween's static DOTween class, Ease curves and the tween settings extensions: keeps
// the running tweens and advances them on every engine frame (EngineDriver.OnFrame).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InBack, OutBack, InOutBack, InBounce, OutBounce }

    public static class Easing
    {
        public static float Evaluate(Ease ease, float t)
        {
            t = Math.Min(Math.Max(t, 0f), 1f);
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (1 - (float)Math.Cos(t * Math.PI)) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
                case Ease.InBack: return t * t * (2.70158f * t - 1.70158f);
                case Ease.OutBack: return 1 - Evaluate(Ease.InBack, 1 - t);
                case Ease.InOutBack: return t < 0.5f ? Evaluate(Ease.InBack, 2 * t) / 2 : 0.5f + Evaluate(Ease.OutBack, 2 * t - 1) / 2;
                case Ease.InBounce: return 1 - Evaluate(Ease.OutBounce, 1 - t);
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return 1 - (1 - t) * (1 - t); // OutQuad, DOTween's default
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> _tweens = new List<Tween>();

        static DOTween() { EngineDriver.OnFrame += Update; }

        internal static void Add(Tween tween) => _tweens.Add(tween);
        internal static void Remove(Tween tween) => _tweens.Remove(tween);

        // Tweens whose target was destroyed are killed; SetUpdate(true) tweens ignore timeScale.
        static void Update(float deltaTime)
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                if (tween.TargetDestroyed()) tween.Kill();
                else tween.Update(tween.IndependentUpdate ? deltaTime : deltaTime * Time.timeScale);
            }
        }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) => new Tweener(null, duration, () =>
        {
            float start = getter();
            return f => setter(start + (endValue - start) * f);
        });

        // Kills (or completes and kills) every running tween on the target; returns how many.
        public static int Kill(object target, bool complete = false) => ForTarget(target, t => t.Kill(complete));
        public static int Complete(object target) => ForTarget(target, t => t.Complete());

        static int ForTarget(object target, Action<Tween> action)
        {
            List<Tween> found = _tweens.FindAll(t => Equals(t.Target, target));
            found.ForEach(action);
            return found.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.Ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.Delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.Loops = loops == 0 ? 1 : loops; t.LoopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.IndependentUpdate = isIndependentUpdate; return t; }
        public static T Play<T>(this T t) where T : Tween { t.Playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.Playing = false; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.OnCompleteCallback = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.OnUpdateCallback = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.OnStartCallback = action; return t; }
    }
}
