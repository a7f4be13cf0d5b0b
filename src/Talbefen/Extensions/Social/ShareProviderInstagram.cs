/*
 * Shares an image to Instagram through native iOS functions. Availability serves as the ready
 * check, and a post hands the file path and message to native code. The result comes back later as
 * a Unity message to a callback component, and this provider relays it to the caller's stored
 * callback.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Talbefen.Extensions.Social 
{
    public class ShareProviderInstagram : IShareProvider
    {

		#region iOS Interoperability
		/// <summary>
		/// Bound to code linked into the app binary, so these calls resolve only where that native
		/// code is present.
		/// </summary>
		[DllImport ("__Internal", EntryPoint="TalbefenInstagramSetUnityCallback")]
		private static extern bool TalbefenInstagramSetUnityCallback (string callbackFunction, string gameObjectName);

		[DllImport ("__Internal", EntryPoint="TalbefenInstagramIsAvailable")]
		private static extern bool TalbefenInstagramIsAvailable ();

		[DllImport ("__Internal", EntryPoint="TalbefenInstagramPostImage")]
		private static extern bool TalbefenInstagramPostImage (string message, string imagePath);
		#endregion


		private Action <ShareResult, string> _resultCallback;

        private ShareCallbackObject<ShareProviderInstagram> _feedbackObject;

		public bool IsLoggedInForShare
		{
			get
			{
				return TalbefenInstagramIsAvailable();
			}
		}

		public bool ShareLocalImage(string filePath, string fileDisplayName, string message, string hashTag, Action <ShareResult, string> resultCallback)
		{
			_resultCallback = resultCallback;

			// Returns true once the post is handed over, before any result is known; the outcome
			// arrives later through HandleOnResultReceived.
			if (File.Exists(filePath))
			{
				// The native side reports the outcome through the callback object, so it must exist first.
				EnsureShareObject();
				TalbefenInstagramPostImage(message, filePath);
				return true;
			}

			// If we get this far then file couldn't be opened.
			TriggerResultCallback(ShareResult.SourceFileError, "Unable to open image file");
			return false;
		}

		private void TriggerResultCallback(ShareResult shareResult, string message)
		{
			if (_resultCallback != null)
			{
				_resultCallback(shareResult, message);
			}
		}

        /// <summary>
        /// Reuses a callback component already in the scene or creates a new GameObject for one. It
        /// then registers this provider and tells native code the method and object name to
        /// message, so the name passed must be that of the object holding the component.
        /// </summary>
        private void EnsureShareObject()
        {
            _feedbackObject = UnityEngine.Object.FindObjectOfType<ShareCallbackObject<ShareProviderInstagram>>();

            if (_feedbackObject == null)
            {
                var feedbackObject = new GameObject("TwitterFeedbackObject");
                _feedbackObject = feedbackObject.AddComponent<ShareCallbackObject<ShareProviderInstagram>>();
            }


            if (_feedbackObject == null)
            {
                Debug.LogError("Unable to create Instagram Share Object");
            }
            else
            {
                _feedbackObject.Initialise(this);
                _feedbackObject.OnResultReceived += HandleOnResultReceived;

                TalbefenInstagramSetUnityCallback("OnResultCallback", _feedbackObject.name);
            }
        }

        /// <summary>
        /// Only result and reason reach the caller; action name and data are dropped.
        /// </summary>
        private void HandleOnResultReceived(ShareProviderInstagram originalObject, string ActionName, ShareResult result, string reason, string data)
        {
            TriggerResultCallback(result, reason);
        }
    }


}
