using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Zenject;

namespace Talbefen.Extensions.Social 
{
    /// <summary>
    /// Shares through the Facebook SDK feed dialog after requesting publish permission.
    /// </summary>
    public class ShareProviderFacebook : IShareProvider
    {
        public class Factory : Factory<ShareProviderFacebook> { }

        /// <summary>
        /// The getter has a side effect: it calls FB.Init when the SDK is not yet initialised, then
        /// reports whether initialisation completed at this point.
        /// </summary>
        public bool IsLoggedInForShare
        {
            get
            {
                if (!FB.IsInitialized)
                {
                    FB.Init();
                }

                return FB.IsInitialized;
            }
        }


        private Action <ShareResult, string> _resultCallback;

        // Requests Facebook publish permissions and shares the image - requires login first
        public bool ShareLocalImage(string filePath, string fileDisplayName, string message, string hashTag, Action<ShareResult, string> resultCallback)
        {
            // The latest request's callback replaces any earlier one, so overlapping shares report
            // only to the newest caller.
            _resultCallback = resultCallback;

            if (File.Exists(filePath))
            {
                byte[] fileBytes;

                try
                {
                    // The bytes are read only to prove the file can be opened. Sharing uses the
                    // path as a Uri.
                    fileBytes = File.ReadAllBytes(filePath);
                }
                catch (Exception exception)
                {
                    Debug.LogFormat("Facebook Share - Unable to open photo file : {0}\nException: {1}", filePath, exception.Message);
                    TriggerResultCallback(ShareResult.SourceFileError, "Unable to open image file");
                    return false;
                }

                try
                {
                    // Facebook.Unity has an AccessToken property that stores the state of the active Facebook user session. 
                    // This object is set when a login is complete (and by a few other login-related events) and cleared at logout.
                    // Check if there are any publish permissions on the access token

                    List<string> permissionList = new List<string>()
                    {
                        "publish_actions"
                    };

                    // A login must already exist. This code only asks for extra permission and
                    // never starts a fresh login.
                    if (!FB.IsLoggedIn)
                    {
                        _resultCallback(ShareResult.LogInError, "Not logged in to Facebook");
                        return false;
                    }

                    // Returns true before this callback runs, so the final result always arrives
                    // asynchronously.
                    FB.LogInWithPublishPermissions(permissionList, (ILoginResult result) =>
                    {
                        if (FB.IsLoggedIn && !result.Cancelled)
                        {
                            Debug.LogFormat("Publish Permissions: IsLoggedIn, and not Cancelled");

                            // If "publish_actions" is one of the granted permissions, the user is logged in (FB.IsLoggedIn == true), 
                            // and the login response was not cancelled (result.Cancelled == false), then the user has logged in successfully.

                            // We have a "publish_actions" permission. Let's share.
                            if (result.AccessToken.Permissions.Contains("publish_actions"))
                            {
                                Debug.LogFormat("Access token has publish_actions");

								var newUri = new Uri(filePath);
                                FB.FeedShare(string.Empty, null, string.Empty, string.Empty, string.Empty, newUri, string.Empty, HandleResult);

                                return;
                            }
                        }

                        // Reached when the user is logged out, the request was cancelled, or
                        // publish_actions was not granted.
                        _resultCallback(ShareResult.Cancelled, string.Format("Failed to get publish permission {0}/{1}", FB.IsLoggedIn ? "(Logged in)" : "Facebook not logged in", result.Cancelled ? "Cancelled flag" : "(not cancelled)"));
                    });


                    return true;
                }
                catch (Exception exception)
                {
                    Debug.LogFormat("Facebook Share - Unable to post file to Facebook : {0}\nException: {1}", filePath, exception.Message);
                    TriggerResultCallback(ShareResult.ServerPostError, "Unable to post file to Facebook");
                    return false;
                }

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
        /// A null result or any error text is reported as a server response error. A non-empty raw
        /// result counts as success.
        /// </summary>
        private void HandleResult(IResult result)
        {
            if (result == null || !string.IsNullOrEmpty(result.Error))
            {
                Debug.LogFormat("Facebook Share Error - {0}", result == null ? "null result" : result.Error);
                TriggerResultCallback(ShareResult.ServerResponseError, "Null response from server");
            }
            else if (result.Cancelled)
            {
                Debug.LogFormat("Facebook Share Cancelled - {0}", result.RawResult);
                TriggerResultCallback(ShareResult.Cancelled, "Unable to post file to Facebook");
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                Debug.LogFormat("Facebook Share Success - {0}", result.RawResult);
                TriggerResultCallback(ShareResult.Success, "Success");

            }
            else
            {
                Debug.LogFormat("Empty response from Facebook server");
                TriggerResultCallback(ShareResult.ServerResponseError, "Empty response from server");
            }

        }
    }
}
