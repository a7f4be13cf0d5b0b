using System.Collections;
using DG.Tweening;
using Talbefen.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace CatCafe.UI.Effects {
    public class AnimatedProgressBar : MonoBehaviour {

        public Image StaticBar;
        public Image GreenBar;
        public bool ProgressBarHasFinished;

        private void Awake() {
            StaticBar = transform.SearchForNamedChild<Image>("StaticBar");
            GreenBar = transform.SearchForNamedChild<Image>("GreenBar");
        }


        /// <summary>
        /// Fill values run from 0 to 1. The tween always takes 1 second, whatever animationTime is
        /// passed.
        /// </summary>
        public IEnumerator AnimateProgressBarOverTime(float initialPercentage, float targetPercentage, float animationTime)
        {
            //Default green bar to switched off state
            GreenBar.gameObject.SetActive(false);
            ProgressBarHasFinished = false;
            StaticBar.fillAmount = initialPercentage;
           
            //Show the green progress bar on the first frame if animating the percentage to a value above 100
            //else animate up from initial to target percentage value
            if (targetPercentage <= 1.0f) {

                StaticBar.fillAmount = initialPercentage;

                yield return StaticBar.DOFillAmount(targetPercentage, 1.0f).WaitForCompletion();

                ProgressBarHasFinished = true;
            }
            
            if(targetPercentage >= 1.0f) {
                GreenBar.gameObject.SetActive(true);
                ProgressBarHasFinished = true;
            }
        }

        public void SkipAnimation(float finalPercentage) {
            StaticBar.DOComplete();
            // Stops the running fill coroutine so it does not go on after the final value written
            // next.
            StopAllCoroutines();
            StaticBar.fillAmount = finalPercentage;
            StaticBar.color = StaticBar.color;
        }
    }
}
