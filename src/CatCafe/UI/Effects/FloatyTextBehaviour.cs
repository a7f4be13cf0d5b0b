/*
 * Shows a short label that drifts upward and destroys itself after a set lifespan, created through
 * the nested Zenject factory. Factory.Create parents and positions the label, then sets DeathTimer
 * and the text. Start then schedules destruction and picks a target FloatDistance above the
 * starting anchored position, and Update eases toward it each frame. Setting Text resizes the
 * container one frame later to fit the text plus padding.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using CatCafe.UI.Canvases;
using CatCafe.Managers;
using Zenject;

namespace CatCafe.UI.Effects {
    public class FloatyTextBehaviour : UIBehaviour {
        [Tooltip("The distance that this text will move vertically over its lifespan")]
        public float FloatDistance = 100f;
        [Tooltip("This text's lifespan in seconds")]
        public float DeathTimer;
        [Header("Padding")]
        public float VerticalPadding = 12f;
        public float HorizontalPadding;

        Text text;
        /// <summary>
        /// Holds the RectTransform found in Awake; inside this class and its factory, transform
        /// means this field, not Component.transform.
        /// </summary>
        RectTransform transform;
        Coroutine updateSize;

        Vector2 velocity;
        Vector2 targetPosition;

        public string Text {
            get {
                return text.text;
            }

            set {
                text.text = value;
                // Several sets in one frame start only one resize, since the coroutine clears this
                // handle when done.
                if(updateSize == null) {
                    updateSize = StartCoroutine(UpdateSize());
                }
            }
        }

        void Awake() {
            text = GetComponentInChildren<Text>();
            transform = GetComponent<RectTransform>();
        }

        void Start() {
            // The destroy time is read in Start, after the factory has set DeathTimer.
            Destroy(gameObject, DeathTimer);
            targetPosition = transform.anchoredPosition + Vector2.up * FloatDistance;
            velocity = Vector2.zero;
        }

        void Update() {
            // DeathTimer doubles as the SmoothDamp smoothing time and the speed cap is unlimited,
            // so a longer lifespan gives a slower drift.
            Vector2 position = Vector2.SmoothDamp(transform.anchoredPosition, targetPosition, ref velocity, DeathTimer, float.MaxValue, Time.deltaTime);
            transform.anchoredPosition = position;
        }

        IEnumerator UpdateSize() {
            yield return null;
            MatchSizeToText();
            updateSize = null;
        }

        void MatchSizeToText() {
            Vector2 size = text.rectTransform.sizeDelta;
            // For an 80 by 30 text with the default 12 vertical and 0 horizontal padding, the
            // container becomes 80 by 42.
            size.y += VerticalPadding;
            size.x += HorizontalPadding;

            transform.sizeDelta = size;
        }

        public class Factory : Zenject.Factory<FloatyTextBehaviour> {
            Transform _floatyTextCanvas;
            LocalizationManager _localizationManager;

            [Inject]
            public void Initialise(FloatyTextCanvas floatyTextCanvas, LocalizationManager localizationManager)
            {
                _floatyTextCanvas = floatyTextCanvas.transform;
                _localizationManager = localizationManager;
            }

            public FloatyTextBehaviour Create(string text, Vector2 position, float deathTimer = 2.5f, Transform parent = null, bool localize = true)
            {
                FloatyTextBehaviour floatyText = Create();
                if (parent == null) 
                {
                    parent = _floatyTextCanvas;
                }

                // World position is set before parenting; SetParent keeps world position by
                // default, and localScale is then reset to one.
                floatyText.transform.position = position;
                floatyText.transform.SetParent(parent);
                floatyText.transform.localScale = Vector3.one;

                floatyText.DeathTimer = deathTimer;

                if(!string.IsNullOrEmpty(text))
                {
                    floatyText.Text = localize ? _localizationManager.GetString(text) : text;
                }

                return floatyText;
            }
        }
    }
}
