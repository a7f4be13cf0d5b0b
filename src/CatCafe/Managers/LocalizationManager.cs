using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;

namespace CatCafe.Managers
{
    /// <summary>
    /// Looks up the player's text by key in Resources/Localization/Strings.json.
    /// </summary>
    public class LocalizationManager
    {
        Dictionary<string, string> _strings;

        [Inject]
        public void Initialise()
        {
            _strings = JsonConvert.DeserializeObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Localization/Strings").text);
        }

        public bool DoesKeyExist(string key)
        {
            return key != null && _strings.ContainsKey(key);
        }

        /// <summary>
        /// An unknown key is returned as it is.
        /// </summary>
        public string GetString(string key)
        {
            return DoesKeyExist(key) ? _strings[key] : key;
        }
    }
}
