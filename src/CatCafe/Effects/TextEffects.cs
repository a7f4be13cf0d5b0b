/*
 * Makes the alpha of every TextMesh and UI Text under this object pulse along a sine wave. Zenject
 * injection registers the component with StartableManager for startup, and GameStarted calls
 * RestartEffect. When ColorEbb is set and the component is active, RestartEffect zeroes the alpha,
 * records the start time and starts a coroutine that sets the alpha each frame. Start caches the
 * text components, and each loop skips its array while it is still null.
 */
using System;
using System.Collections;
using CatCafe.Interfaces;
using CatCafe.Managers;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CatCafe.Effects
{
    public class TextEffects : MonoBehaviour, IGameStartable
    {
        public bool ColorEbb;
        public bool IsChild;

        private TextMesh[] _textMeshes;
        private Text[] _uiTexts;

        /// <summary>
        /// Uses wall-clock time, so the pulse ignores Time.timeScale.
        /// </summary>
        private DateTime _startTime;

        /// <summary>
        /// These give an alpha of 0.4 * sin(2t) + 0.6, ranging from 0.2 to 1.0 with a period of
        /// about 3.14 seconds.
        /// </summary>
        private float _amplitude = 0.4f;
        private float _frequency = 2;
        private float _yOffset = 0.6f;


        [Inject]
        private void Initialise(StartableManager startableManager)
        {
            startableManager.RegisterForStartup(this);
        }

        private void Start()
        {
            _textMeshes = GetComponentsInChildren<TextMesh>();
            _uiTexts = GetComponentsInChildren<Text>();
        }

        public void GameStarted()
        {
            RestartEffect();
        }

        public void RestartEffect()
        {
            // Reset runs before the coroutine starts, so the sine phase begins at zero.
            if (ColorEbb && isActiveAndEnabled)
            {
                Reset();
                StartCoroutine(ColorEbbRoutine());
            }
        }

        private IEnumerator ColorEbbRoutine()
        {
            while (true)
            {
                // At t = 0 the alpha is 0.6, and at t ≈ 0.785 s the sine peaks and the alpha
                // reaches 1.0.
                float newAlpha = _amplitude * Mathf.Sin((float)(DateTime.Now - _startTime).TotalSeconds * _frequency) + _yOffset;
				
                if (_textMeshes != null)
                {
                    foreach (TextMesh meshText in _textMeshes)
                    {
                        Color newColor = meshText.color;
                        // Only the alpha changes; each text keeps its own RGB values.
                        meshText.color = new Color(newColor.r, newColor.g, newColor.b, newAlpha);
                    }
                }
				
                if (_uiTexts != null)
                {
                    foreach (Text uiText in _uiTexts)
                    {
                        Color newColor = uiText.color;
                        uiText.color = new Color(newColor.r, newColor.g, newColor.b, newAlpha);
                    }
                }
                yield return null;
            }
        }

        public void Reset()
        {
            if (_textMeshes != null)
            {
                foreach (TextMesh meshText in _textMeshes)
                {
                    Color newColor = meshText.color;
                    meshText.color = new Color(newColor.r, newColor.g, newColor.b, 0);
                }
            }

            if (_uiTexts != null)
            {
                foreach (Text uiText in _uiTexts)
                {
                    Color newColor = uiText.color;
                    uiText.color = new Color(newColor.r, newColor.g, newColor.b, 0);
                }
            }
            // Restarting the clock here makes the next pulse begin from phase zero.
            _startTime = DateTime.Now;
        }
    }
}
