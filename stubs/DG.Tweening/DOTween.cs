// Stand-in for DOTween's static DOTween class, Ease curves and the tween settings extensions: keeps
// the running tweens and advances them on every engine frame (EngineDriver.OnFrame).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, InOutQuad, InBack, OutBack }

    static class Easing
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
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.InBack: return t * t * (2.70158f * t - 1.70158f);
                case Ease.OutBack: return 1 - Evaluate(Ease.InBack, 1 - t);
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

        // Tweens whose target was destroyed are killed; the others move by the (scaled) frame time.
        static void Update(float deltaTime)
        {
            foreach (Tween tween in _tweens.ToArray())
            {
                if (tween.TargetDestroyed()) tween.Kill();
                else tween.Update(deltaTime);
            }
        }

        public static Sequence Sequence() => new Sequence();

        // Kills every running tween on the target; returns how many.
        public static int Kill(object target) => ForTarget(target, t => t.Kill());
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
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.Loops = loops == 0 ? 1 : loops; return t; }
        // Tweens play from creation, so Play only hands the tween back.
        public static T Play<T>(this T t) where T : Tween => t;
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.OnCompleteCallback = action; return t; }
    }
}
