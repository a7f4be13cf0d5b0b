using System.Collections;
using UnityEngine;

namespace CatCafe.Animators
{
    /// <summary>
    /// Default fading for widgets without their own: alpha moves at the fade speeds and the widget
    /// is switched on before a fade in and off after a fade out.
    /// </summary>
    public partial class BehaviourWidget
    {
        protected virtual IEnumerator FadeWidget(bool fadingIn)
        {
            if (fadingIn && !_widgetIsActive)
            {
                SetWidgetActive(true);
                SetWidgetAlpha(0);
            }

            while (fadingIn ? _currentColor.a < 1 : _currentColor.a > 0)
            {
                float step = Time.deltaTime * (fadingIn ? WIDGET_FADE_IN_SPEED : -WIDGET_FADE_OUT_SPEED);
                SetWidgetAlpha(Mathf.Clamp01(_currentColor.a + step));
                yield return 0;
            }

            if (!fadingIn)
            {
                SetWidgetActive(false);
            }
        }

        protected virtual void SetWidgetAlpha(float alpha)
        {
            _currentColor.a = alpha;
        }

        protected virtual IEnumerator PeekAtWidgetRoutine(float duration)
        {
            BeginFadeWidget(true);
            // A new peek can only make the remaining display time longer.
            _widgetDisplayCooldown = Mathf.Max(_widgetDisplayCooldown, duration);
            while (_widgetDisplayCooldown > 0)
            {
                _widgetDisplayCooldown -= Time.deltaTime;
                yield return 0;
            }

            BeginFadeWidget(false);
        }
    }
}
