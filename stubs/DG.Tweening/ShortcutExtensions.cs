// Stand-in for DOTween's shortcut extensions (DOScale, DORotate, DOFade, ...): each makes a
// Tweener that captures the current value when it starts and moves it to the end value.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Make(object target, float duration, Func<Action<float>> setup) => new Tweener(target, duration, setup);
        static Vector3 Lerp(Vector3 a, Vector3 b, float f) => a + (b - a) * f;
        static Color Alpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            Make(t, duration, () => { Vector3 s = t.localPosition; return f => t.localPosition = Lerp(s, endValue, f); });

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Make(t, duration, () => { Vector3 s = t.localScale; return f => t.localScale = Lerp(s, endValue, f); });

        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);

        // The shortest way round on each axis, as DOTween's default RotateMode.Fast.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) => Make(t, duration, () =>
        {
            Vector3 s = t.eulerAngles;
            Func<float, float, float> delta = (a, b) => ((b - a) % 360 + 540) % 360 - 180;
            Vector3 d = new Vector3(delta(s.x, endValue.x), delta(s.y, endValue.y), delta(s.z, endValue.z));
            return f => t.eulerAngles = s + d * f;
        });

        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            Make(g, duration, () => { float s = g.color.a; return f => g.color = Alpha(g.color, s + (endValue - s) * f); });

        public static Tweener DOFillAmount(this Image image, float endValue, float duration) =>
            Make(image, duration, () => { float s = image.fillAmount; return f => image.fillAmount = s + (endValue - s) * f; });

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration) =>
            Make(t, duration, () => { Vector2 s = t.sizeDelta; return f => t.sizeDelta = s + (endValue - s) * f; });

        /// <summary>
        /// DOTween's DOKill also takes an optional flag to complete the tweens first; this stub has
        /// no such flag and only kills them.
        /// </summary>
        public static int DOKill(this Component target) => DOTween.Kill(target);
        public static int DOComplete(this Component target) => DOTween.Complete(target);
    }
}
