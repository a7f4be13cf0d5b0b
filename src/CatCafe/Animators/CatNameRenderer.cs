/*
 * Shows a cat's name as a shadowed text mesh that can be faded in, faded out, shown instantly or
 * briefly peeked. Awake finds the child text and puts it on the FrontEffects sorting layer, and
 * every alpha change is written to the text and its shadow together. The peek routine fades in,
 * holds for the longest duration requested so far, then fades out, counting down the base class's
 * cooldown field.
 */
using System.Collections;
using Talbefen.Extensions;
using UnityEngine;

namespace CatCafe.Animators
{
    public class CatNameRenderer : BehaviourWidget
    {
        public ShadowedTextMesh Text;
        
        private MeshRenderer _textMesh;

        private void Awake()
        {
            // Awake must run before the fade and alpha methods, which use Text without a null
            // check.
            Text = transform.SearchForNamedChild<ShadowedTextMesh>("FrontText");
            _textMesh = Text.GetComponent<MeshRenderer>();
            _textMesh.sortingLayerName = "FrontEffects";
        }

        private void Start()
        {

        }

        protected override IEnumerator FadeWidget(bool fadingIn)
        {
            if (fadingIn)
            {
                // Only a hidden widget starts from alpha 0; a visible one fades up from its
                // current alpha.
                if (!_widgetIsActive)
                {
                    SetWidgetActive(true);
                    SetWidgetAlpha(0);
                }

                // Alpha grows in proportion to frame time, so a full fade takes about 1 divided by
                // the speed, in seconds.
                while (Text.BaseColor.a < 1)
                {
                    float newAlpha = Text.BaseColor.a + Time.deltaTime * WIDGET_FADE_IN_SPEED;
                    SetWidgetAlpha(newAlpha);
                    yield return 0;
                }
            }
            else
            {
                while (Text.BaseColor.a > 0)
                {
                    float newAlpha = Text.BaseColor.a - Time.deltaTime * WIDGET_FADE_OUT_SPEED;
                    SetWidgetAlpha(newAlpha);
                    yield return 0;
                }

                // The widget is deactivated only once the text is fully transparent.
                SetWidgetActive(false);
            }
        }

        protected override void SetDisplayWidget(bool active)
        {
            if (Text != null)
            {
                SetWidgetAlpha(active ? 1f : 0);
                Text.gameObject.SetActive(active);
            }
        }

        protected override void SetWidgetAlpha(float alpha)
        {
            Color newBaseColor = Text.BaseColor;
            Color newShadowColor = Text.ShadowColor;
            
            newBaseColor.a = newShadowColor.a = alpha;

            Text.SetBaseColor(newBaseColor);
            Text.SetShadowColor(newShadowColor);
        }

        protected override IEnumerator PeekAtWidgetRoutine(float duration)
        {
            if (!_widgetIsActive || Text.BaseColor.a < 1)
            {
                BeginFadeWidget(true);
            }

            // The hold is only ever lengthened: with 1.5 seconds left, a peek of 1 keeps 1.5 and a
            // peek of 3 sets 3.
            if (duration > _widgetDisplayCooldown)
            {
                _widgetDisplayCooldown = duration;
            }
            
            while (_widgetDisplayCooldown > 0)
            {
                _widgetDisplayCooldown -= Time.deltaTime;
                yield return 0;
            }

            BeginFadeWidget(false);
        }

        public void SetText(string textString)
        {
            Text.SetText(textString);

        }
    }
}
