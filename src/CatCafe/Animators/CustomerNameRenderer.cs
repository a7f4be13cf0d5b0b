/*
 * Drives the name label shown over a customer: a shadowed text mesh with an info icon placed
 * beside it. Awake finds both child renderers, and every fade, peek and display call then sets one
 * alpha on text, shadow and icon together. FadeWidget and PeekAtWidgetRoutine read the current
 * alpha back from Text.BaseColor to know where a fade stands, so anything that writes that colour
 * also moves the fade. SetText lays the icon out from the text's bounds, and SetToVIPTag picks the
 * colour for both.
 */
using CatCafe.Managers;
using Talbefen.Extensions;
using System.Collections;
using UnityEngine;
using Zenject;

namespace CatCafe.Animators
{
    public class CustomerNameRenderer: BehaviourWidget
    {
        public ShadowedTextMesh Text;
        public Vector2 Offset;

        private MeshRenderer _textMesh;
        private SpriteRenderer _infoIcon;

        private void Awake()
        {
            // The children are looked up by name, so Text and the icon must exist under this
            // transform as "FrontText" and "InfoIcon" before anything else here runs.
            Text = transform.SearchForNamedChild<ShadowedTextMesh>("FrontText");
            _textMesh = Text.GetComponent<MeshRenderer>();
            _textMesh.sortingLayerName = "FrontEffects";
            _infoIcon = transform.SearchForNamedChild<SpriteRenderer>("InfoIcon");

            Bounds infoIconBounds = _infoIcon.bounds;
            Offset = new Vector2(-0.15f, -0.2f);
        }

        private void Start()
        {
           
        }

        /// <summary>
        /// Fading in starts from zero alpha only when the widget was inactive; otherwise it
        /// continues from the current alpha. Either way the alpha moves by deltaTime times the
        /// speed each frame, so a full fade takes about 1/WIDGET_FADE_IN_SPEED or
        /// 1/WIDGET_FADE_OUT_SPEED seconds. The widget is deactivated only after fading out.
        /// </summary>
        protected override IEnumerator FadeWidget(bool fadingIn)
        {
            if (fadingIn)
            {
                if (!_widgetIsActive)
                {
                    SetWidgetActive(true);
                    SetWidgetAlpha(0.0f);
                }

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

                SetWidgetActive(false);
            }
        }

        /// <summary>
        /// Snaps the alpha to 1 or 0 and toggles the text and icon objects; a null text or icon is
        /// skipped.
        /// </summary>
        protected override void SetDisplayWidget(bool active)
        {
            float newAlpha = active ? 1f : 0;
            SetWidgetAlpha(newAlpha);

            if (Text != null)
            {
                Text.gameObject.SetActive(active);
            }
            if (_infoIcon != null)
            {
                _infoIcon.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Text and shadow keep their own RGB and only take the new alpha.
        /// </summary>
        protected override void SetWidgetAlpha(float alpha)
        {
            if (Text != null)
            {
                Color textColor = Text.BaseColor;
                Color shadowColor = Text.ShadowColor;

                textColor.a = shadowColor.a = alpha;

                Text.SetBaseColor(textColor);
                Text.SetShadowColor(shadowColor);
            }
            if (_infoIcon != null)
            {
                Color infoIconColor = _infoIcon.color;
                infoIconColor.a = alpha;
                _infoIcon.color = infoIconColor;
            }
        }

        /// <summary>
        /// The cooldown is only ever raised, never shortened: with 3 seconds left, a 2-second peek
        /// leaves 3, while a 5-second peek sets it to 5. The fade-out starts only once it reaches
        /// zero.
        /// </summary>
        protected override IEnumerator PeekAtWidgetRoutine(float duration)
        {
            if (!_widgetIsActive || Text.BaseColor.a < 1)
            {
                BeginFadeWidget(true);
            }

            // Refresh the timer.
            if (duration > _widgetDisplayCooldown)
            {
                _widgetDisplayCooldown = duration;
            }

            // Countdown timer until it fades out.
            while (_widgetDisplayCooldown > 0f)
            {
                _widgetDisplayCooldown -= Time.deltaTime;
                yield return 0;
            }

            BeginFadeWidget(false);
        }

        public void SetText(string textString)
        {
            Text.SetText(textString);

            // Set the placement of the info icon to the right of the text.
            Bounds textBounds = _textMesh.bounds;
            float xOffset = 0.2f;
            // The icon's left edge target sits 0.2 units right of the text mesh's right edge,
            // vertically centred on the text.
            _infoIcon.transform.position = new Vector2(textBounds.max.x + xOffset, textBounds.center.y);
        }

        /// <summary>
        /// Text and icon share the chosen colour, pink for VIP and light otherwise. The alpha comes
        /// from the reference colour as well, and the fade loops read Text.BaseColor.a, so a call
        /// made during a fade changes where that fade continues from. The shadow colour is left
        /// unchanged.
        /// </summary>
        public void SetToVIPTag(bool isVIP)
        {
            if (isVIP)
            {
                Color color = ColourReference.GetColour(ColourEnum.PinkColourText);
                Text.BaseColor = color;
                _infoIcon.color = color;
            }
            else
            {
                Color color = ColourReference.GetColour(ColourEnum.LightColourText);
                Text.BaseColor = color;
                _infoIcon.color = color;
            }
        }
    }
}
