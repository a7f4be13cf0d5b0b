using UnityEngine;

namespace CatCafe.Managers
{
    /// <summary>
    /// Screen shape of the device the game runs on.
    /// </summary>
    public class DeviceManager
    {
        /// <summary>
        /// Long side more than twice the short side, as on iPhone X and later phones.
        /// </summary>
        public bool IsTallScreen => Mathf.Max(Screen.width, Screen.height) > 2f * Mathf.Min(Screen.width, Screen.height);

        public bool IsiPhoneX => Application.platform == RuntimePlatform.IPhonePlayer && IsTallScreen;
    }
}
