/*
 * Counts down a customer's remaining interaction time in a text mesh and shows that text through
 * the fade and peek logic it shares with other widgets. SetInteractionTime restarts TimerRoutine
 * with a new expiry. TimerRoutine reads the game clock from TimeManager rather than real time,
 * rewrites the text every frame and asks for peeks so the timer shows briefly at the start and
 * again near the end. Peeks wait while furniture mode is active, and the widget is switched off
 * once the time has run out.
 */
using CatCafe.Interfaces;
using CatCafe.Managers;
using Talbefen.Extensions;
using System;
using System.Collections;
using UnityEngine;
using Zenject;

namespace CatCafe.Animators
{
    public class CustomerTimer : BehaviourWidget
    {
        private TextMesh _interactionTimerText;
        private Coroutine _timerCoroutine;
        private TimeManager _timeManager;

        /// <summary>
        /// Called by Zenject injection, which also finds the "TimerText" child and moves it to the
        /// "FrontEffects" sorting layer.
        /// </summary>
        [Inject]
        void Initialize(TimeManager timeManager)
        {
            _timeManager = timeManager;

            // Prepare references.
            _interactionTimerText = transform.SearchForNamedChild<TextMesh>("TimerText");
            MeshRenderer textMeshRenderer = _interactionTimerText.GetComponent<MeshRenderer>();
            textMeshRenderer.sortingLayerName = "FrontEffects";
        }

        /// <summary>
        /// Only one countdown runs at a time: any earlier routine is stopped before the new expiry
        /// starts counting.
        /// </summary>
        public void SetInteractionTime(DateTime expiryTime)
        {
            // Kill the timer routine and start a fresh one if needed.
            if (_timerCoroutine != null)
            {
                StopCoroutine(_timerCoroutine);
            }

            _timerCoroutine = StartCoroutine(TimerRoutine(expiryTime));
        }

        /// <summary>
        /// The text is shown only if show is true and the widget is already active; any other
        /// combination hides it.
        /// </summary>
        protected override void SetDisplayWidget(bool show)
        {
            if (show && _widgetIsActive)
            {
                _interactionTimerText.gameObject.SetActive(true);
            }
            else
            {
                _interactionTimerText.gameObject.SetActive(false);
            }
        }

        protected override void SetWidgetAlpha(float alpha)
        {
            Color color = _interactionTimerText.color;
            color.a = alpha;
            _interactionTimerText.color = color;
        }

        /// <summary>
        /// WantsToShow records the requested direction before any fading happens. The fade steps
        /// the text colour's alpha by deltaTime times the fade speed until it crosses 1 or 0.
        /// </summary>
        protected override IEnumerator FadeWidget(bool fadingIn)
        {
            WantsToShow = fadingIn;

            if (fadingIn)
            {
                if (!_widgetIsActive)
                {
                    SetWidgetActive(true);
                    SetWidgetAlpha(0.0f);
                }

                while (_interactionTimerText.color.a < 1f)
                {
                    float newAlpha = _interactionTimerText.color.a + Time.deltaTime * WIDGET_FADE_IN_SPEED;
                    SetWidgetAlpha(newAlpha);
                    yield return 0;
                }
            }
            else
            {
                while (_interactionTimerText.color.a > 0f)
                {
                    float newAlpha = _interactionTimerText.color.a - Time.deltaTime * WIDGET_FADE_OUT_SPEED;
                    SetWidgetAlpha(newAlpha);
                    yield return 0;
                }

                SetWidgetActive(false);
            }
        }

        /// <summary>
        /// Nothing fades in while furniture mode is active. After that, the cooldown follows the
        /// same only-raise rule as other peeks.
        /// </summary>
        protected override IEnumerator PeekAtWidgetRoutine(float duration)
        {
            while (_furnitureManager.IsFurnitureModeActive())
            {
                yield return 0;
            }

            if (!_widgetIsActive || _interactionTimerText.color.a < 1f)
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

        public void SetTimerPostion(Vector2 position)
        {
            _interactionTimerText.transform.position = position;
        }

        /// <summary>
        /// For an expiry 60 seconds ahead, a 4-second peek is requested at once. When under 15
        /// seconds remain, a single 15-second peek follows, guarded by showRemainingTime, which
        /// keeps the timer up to about the expiry. If the expiry has already passed, the loop never
        /// runs and the widget is switched off straight away.
        /// </summary>
        private IEnumerator TimerRoutine(DateTime expiryTime)
        {
            // Peek at the timer to let the player know the customer is waiting for something.
            PeekAtWidget(4f);

            TimeSpan timeToTake = expiryTime - _timeManager.GetTime();

            int secondsRemainingWhenShowTimer = 15;
            bool showRemainingTime = false;

            while (timeToTake > TimeSpan.Zero)
            {
                if (!showRemainingTime && timeToTake < TimeSpan.FromSeconds(secondsRemainingWhenShowTimer))
                {
                    showRemainingTime = true;
                    PeekAtWidget(secondsRemainingWhenShowTimer);
                }

                timeToTake = expiryTime - _timeManager.GetTime();

                _interactionTimerText.text = TimeManager.GetFriendlyTimeString(timeToTake, true);
                yield return null;
            }

            // Deactivates the widget outright, with no fade-out.
            SetWidgetActive(false);
        }
    }
}
