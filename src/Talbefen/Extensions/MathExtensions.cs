using UnityEngine;

namespace Talbefen.Extensions
{
    public static class MathExtensions
    {
        /// <summary>
        /// Springy ease from start to end: value runs 0 to 1 (clamped), the result overshoots end
        /// and settles on it at 1.
        /// </summary>
        public static float Spring(float start, float end, float value)
        {
            value = Mathf.Clamp01(value);
            value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
            return start + (end - start) * value;
        }
    }
}
