/*
 * Loops a staggered fade over every Graphic under this object: in each pass, element i appears
 * after i times DelayBetweenShow, stays for DelayBeforeEvaporate and fades out, and the coroutine
 * waits for the whole pass before starting the next. Show activates the object and restarts the
 * loop; Hide stops it and deactivates.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CatCafe.UI {
    public class LoadingPaws : MonoBehaviour {
        private Graphic[] _elements;

        [Tooltip("The delay between each paw showing")]
        public float DelayBetweenShow = 0.33f;
        [Tooltip("The time each paw is visible before it begins to fade out")]
        public float DelayBeforeEvaporate = 1.0f;
        [Tooltip("The amount of time it takes each paw to fade out")]
        public float EvaporationDuration = 1.0f;

        private void Awake() {
            _elements = GetComponentsInChildren<Graphic>();
        }

        public void Show() {
            gameObject.SetActive(true);
            StartAnimation();
        }

        public void Hide() {
            StopAnimation();
            gameObject.SetActive(false);
        }

        private void StartAnimation() {
            StopAnimation();

            StartCoroutine(DoAnimate());
        }

        private void StopAnimation() {
            StopAllCoroutines();
        }

        private IEnumerator DoAnimate() {
            while (true) {
                for (int i = 0; i < _elements.Length; i++) {
                    Sequence s = DOTween.Sequence();
                    if (i > 0) {
                        // Later elements are made invisible at once so they do not linger from the
                        // previous pass while waiting their turn.
                        s.Append(_elements[i].DOFade(0, 0));
                        s.AppendInterval(DelayBetweenShow * i);
                    }
                    s.Append(_elements[i].DOFade(1, 0));
                    s.AppendInterval(DelayBeforeEvaporate);
                    s.Append(_elements[i].DOFade(0, EvaporationDuration));
                    s.Play();
                }

                // With three elements and the defaults, a pass lasts 0.99 + 1 + 1 = 2.99 seconds.
                yield return new WaitForSeconds(DelayBetweenShow * _elements.Length + DelayBeforeEvaporate + EvaporationDuration);
            }
        }
    }
}
