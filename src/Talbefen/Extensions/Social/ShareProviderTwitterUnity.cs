/*
 * Shares an image by composing a tweet. ShareLocalImage stores the image URI, message and hashtag,
 * logs in first when no session exists, and then LoginCompleteWithCompose opens the composer. The
 * composer's success, error and cancel callbacks map to share results. The stored fields carry the
 * request across the asynchronous login.
 */
using System;
using System.IO;
using UnityEngine;

namespace Talbefen.Extensions.Social 
{
    public class ShareProviderTwitterUnity : IShareProvider
    {
	    /// <summary>
	    /// Ready only when a session with an auth token exists.
	    /// </summary>
	    public bool IsLoggedInForShare
        {
            get
            {
                return TwitterKit.Unity.Twitter.Session != null &&
                       TwitterKit.Unity.Twitter.Session.authToken != null;
            }
        }

        private Action<ShareResult, string> _resultCallback;
		private string _shareImagePath;
	    private string _message;
	    private string _hashTag;

	    /// <summary>
	    /// Every new instance initialises the Twitter kit again.
	    /// </summary>
	    public ShareProviderTwitterUnity()
	    {
		    TwitterKit.Unity.Twitter.Init();
	    }
	
		public bool ShareLocalImage(string filePath, string fileDisplayName, string message, string hashTag, Action<ShareResult, string> resultCallback)
	    {
			_resultCallback = resultCallback;
		    if (File.Exists(filePath))
		    {
				if (!filePath.StartsWith("file://", StringComparison.Ordinal))
				{
					_shareImagePath = string.Format("file://{0}", filePath);
				}
				_shareImagePath = (new Uri(filePath)).ToString();
				Debug.LogFormat("filepath: {0}", _shareImagePath);
				_message = message;
			    _hashTag = hashTag;


				if (TwitterKit.Unity.Twitter.Session == null || TwitterKit.Unity.Twitter.Session.authToken == null)
				{
					Debug.LogFormat("ShareProviderTwitterUnity-Logging In to share");
					
					// No active session, log in and then share
					TwitterKit.Unity.Twitter.LogIn(LoginCompleteWithCompose, delegate(TwitterKit.Unity.ApiError error)
					{
						Debug.LogFormat("ShareProviderTwitterUnity-Error logging in to twitter:{0}", error.message);
						TriggerResultCallback(ShareResult.LogInError, error.message);
					});
				}
				else
				{
					Debug.LogFormat("ShareProviderTwitterUnity-Already logged in - immediately sharing");
					// Logged in already - share now
					LoginCompleteWithCompose(TwitterKit.Unity.Twitter.Session);
				}


			    // Returns true as soon as login or compose has started; the outcome arrives only
			    // through the callback.
			    return true;
		    }

			// If we get this far then file couldn't be opened.
		    TriggerResultCallback(ShareResult.SourceFileError, "Unable to open image file");
		    return false;
		}

		/// <summary>
		/// Public so it can serve as the login success callback. It does nothing when no image path
		/// is stored, so a call before ShareLocalImage sends no result. The hashtag is passed as a
		/// one-element array.
		/// </summary>
		public void LoginCompleteWithCompose(TwitterKit.Unity.TwitterSession session)
		{
			if (!string.IsNullOrEmpty(_shareImagePath))
			{
				TwitterKit.Unity.Twitter.Compose(session, _shareImagePath, _message, new string[] {_hashTag}, delegate(string tweetId)
				{
					Debug.LogFormat("Tweet Success, tweetId={0}", tweetId);
					TriggerResultCallback(ShareResult.Success, "Image tweeted Successfully");
				}, delegate(TwitterKit.Unity.ApiError error)
				{
					Debug.LogFormat("Tweet Failed: {0}", error.message);
					TriggerResultCallback(ShareResult.ServerPostError, error.message);
				}, delegate()
				{
					Debug.Log("Tweet Compose cancelled");
					TriggerResultCallback(ShareResult.Cancelled, "Operation Cancelled");
				});
			}
		}

        private void TriggerResultCallback(ShareResult shareResult, string message)
        {
            if (_resultCallback != null)
            {
                _resultCallback(shareResult, message);
            }
        }
    }
}
