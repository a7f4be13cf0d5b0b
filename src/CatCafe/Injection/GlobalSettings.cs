/*
 * Holds the build and debug switches set in the Unity Inspector, on a MonoBehaviour that
 * GlobalInstaller binds as a singleton. Four developer options are stored in private serialized
 * fields and read through properties that also require EnableDeveloperFeatures, so clearing that
 * one master flag turns all four off at once. BuildNumber reports the Android or iOS build number,
 * chosen by the platform the game is running on.
 */
using UnityEngine;
using Zenject;

namespace CatCafe.Injection
{
    public class GlobalSettings : MonoBehaviour
    {
        /// <summary>
        /// The private fields hold the raw Inspector values, and callers are meant to read the
        /// gated properties below instead.
        /// </summary>
        [SerializeField]
        private bool _devMenuEnabled;

        [SerializeField]
        private bool _freePurchases;

        [SerializeField]
        private bool _showDetailedErrors;

        [Tooltip ("Simulate behaviour of an iOS build")]
        public bool SimulateIOSBuild;

        [SerializeField]
        private bool _showBuildInformation;

        [Tooltip("Stops the rate game dialog from showing.")]
        public bool DisableRateGamePopup = false;

        [Header("Localization")]
        [Tooltip("Should override language")]
        public bool OverrideLanguage;
        [Tooltip("Set override language")]
        public SystemLanguage Language;

        [Header("Build Numbers")]
        [Tooltip("Set to the same as PlayerSettings.iOS.buildNumber")]
        public int iosBuildNumber = 23;

        [Tooltip("Set to the same as PlayerSettings.Android.bundleVersionCode")]
        public int androidVersionCode = 22;

        [Header("Analytics")]
        [Tooltip("Silences analytics sent from the editor")]
        public bool MuteEditorAnalytics = true;

        [Header("General")]
        [Tooltip("Master flag for all developer features. Overrides: DevMenuEnabled, ShowBuildInformation and ShowDetailedErrors.")]
        public bool EnableDeveloperFeatures = true;

        [Tooltip("Enable Notifications")]
        public bool Notifications = true;

        [Tooltip("Save data to device, or save data to server")]
        public bool SaveLocally = true;

        [Tooltip ("If true will download manifest and other encrypted jsons fromDLC server and override jsons included in build. If false, willuse ONLY jsons included in build.")]
        public bool DownloadDLC = true;

        [Tooltip ("How frequently, in seconds, the game state is saved.")]
        public float SaveFrequency = 30f;

        [Tooltip ("How frequently, in seconds, the server is queried to see if the player has any mail.")]
        public float CheckMailFrequency = 30f;

        /// <summary>
        /// Example: if EnableDeveloperFeatures is true and _devMenuEnabled is false, this returns
        /// false; if the master flag is false, it returns false whatever the field holds.
        /// </summary>
        [HideInInspector]
        public bool DevMenuEnabled
        {
            get { return EnableDeveloperFeatures && _devMenuEnabled; }
        }

        [HideInInspector]
        public bool FreePurchases
        {
            get { return EnableDeveloperFeatures && _freePurchases; }
        }

        [HideInInspector]
        public bool ShowDetailedErrors
        {
            get { return EnableDeveloperFeatures && _showDetailedErrors; }
        }

        [HideInInspector]
        public bool ShowBuildInformation
        {
            get { return EnableDeveloperFeatures && _showBuildInformation; }
        }

        public int BuildNumber
        {
            get
            {
                // The -1 is never returned, because both branches of the switch assign a value.
                var buildNumber = -1;
                switch(Application.platform)
                {
                    case RuntimePlatform.Android:
                        buildNumber = androidVersionCode;
                        break;
                    case RuntimePlatform.IPhonePlayer:
                    // Every platform other than Android, including the Unity editor and desktop
                    // players, falls through to the iOS number; for example, running in the editor
                    // returns iosBuildNumber, which is 23 by default.
                    default:
                        buildNumber = iosBuildNumber;
                        break;
                }

                return buildNumber;
            }
        }
    }
}
