using Talbefen.Extensions;
using UnityEngine;

namespace CatCafe.UI
{
    /// <summary>
    /// Holds the soft guidance hints; the cat hint points at the cat inventory button.
    /// </summary>
    public class SoftGuidance : MonoBehaviour
    {
        private SoftGuidanceHint _catHint;

        private void Awake()
        {
            _catHint = transform.SearchForNamedChild<SoftGuidanceHint>("CatHint");
        }

        /// <summary>
        /// A circle hint pulses and an arrow bounces, after the delay; inactive, the hint fades out.
        /// </summary>
        public void SetCatHintGuidanceActive(bool active, float delay = 0)
        {
            if (!active)
            {
                _catHint.Stop();
            }
            else if (_catHint.IsCircleGuidance)
            {
                _catHint.StartPulse(delay);
            }
            else
            {
                _catHint.StartBounce(delay);
            }
        }
    }
}
