using CatCafe.Managers;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CatCafe.Localization
{
    /// <summary>
    /// Sits beside a Text and fills it with the localized string of its key.
    /// </summary>
    public class LocalizedText : MonoBehaviour
    {
        private LocalizationManager _localizationManager;

        [Inject]
        public void Initialise(LocalizationManager localizationManager)
        {
            _localizationManager = localizationManager;
        }

        public bool DoesKeyExisit(string key)
        {
            return _localizationManager.DoesKeyExist(key);
        }

        public void SetKeyAndUpdate(string key)
        {
            GetComponent<Text>().text = _localizationManager.GetString(key);
        }
    }
}
