using UnityEngine;
using UnityEngine.UI;

namespace CatCafe.UI.Effects {
    public class ImageEbbing : MonoBehaviour {
        private Image _imageToEbb;
        public float EbbSpeed = 1.0f;
        bool _ebbBirghter = true;
        public bool Ebb = true;
        float _lowerLim = 0.2f;

        void Awake() {
            _imageToEbb = GetComponent<Image>();
        }

        void Update() {
            if(Ebb) {
                if(_ebbBirghter) {
                    // At EbbSpeed 1, alpha rises by about 1 per second, so a full swing from 0.2
                    // to 1 takes about 0.8 seconds. It can overshoot a little past either limit in
                    // one frame.
                    if (_imageToEbb.color.a < 1f) {
                        _imageToEbb.color = new Color(_imageToEbb.color.r, _imageToEbb.color.g, _imageToEbb.color.b, _imageToEbb.color.a + (EbbSpeed * Time.deltaTime));
                    }
                    else {
                        _ebbBirghter = false;
                    }
                }
                else {
                    if (_imageToEbb.color.a >= _lowerLim) {
                        _imageToEbb.color = new Color(_imageToEbb.color.r, _imageToEbb.color.g, _imageToEbb.color.b, _imageToEbb.color.a - (EbbSpeed * Time.deltaTime));
                    }
                    else {
                        _ebbBirghter = true;
                    }
                }
            }
            else {
                // Turning ebbing off hides the image at once. When it is turned back on, the alpha is
                // below the lower limit, so this flag flips on the first frame and it fades up.
                _ebbBirghter = false;
                _imageToEbb.color = new Color(_imageToEbb.color.r, _imageToEbb.color.g, _imageToEbb.color.b, 0);
            }
        }
    }
}
