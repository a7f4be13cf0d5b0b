// Stand-in for Twitter Kit (TwitterKit.Unity): sign-in and tweet compose. No session exists until
// the caller says so (Twitter.StandInLogIn, or StandInAccountName answering a LogIn request); results
// arrive one frame later through the callbacks, computed from that state.
using System;
using System.IO;
using UnityEngine;

namespace TwitterKit.Unity
{
    public class ApiError
    {
        public int code;
        public string message;
    }

    public class TwitterAuthToken
    {
        public string token;
        public string secret;
    }

    public class TwitterSession
    {
        public long id;
        public string userName;
        public TwitterAuthToken authToken;
    }

    public static class Twitter
    {
        static long _tweets;

        public static TwitterSession Session { get; private set; }

        public static bool IsInitialized { get; private set; }

        // Stand-in switch: the account the player signs in with when a login is asked; null declines.
        public static string StandInAccountName { get; set; }

        // Stand-in switch: the player cancels the compose dialog while this is set.
        public static bool StandInCancelsCompose { get; set; }

        // Stand-in switch: the player is signed in already.
        public static void StandInLogIn(string userName)
        {
            Session = new TwitterSession { id = 20001, userName = userName, authToken = new TwitterAuthToken { token = "standin-token", secret = "standin-secret" } };
        }

        public static void StandInLogOut() { Session = null; }

        public static void Init() { IsInitialized = true; }

        public static void LogIn(Action<TwitterSession> successCallback = null, Action<ApiError> failureCallback = null)
        {
            if (StandInAccountName == null)
            {
                Later(() => failureCallback?.Invoke(new ApiError { code = 1, message = "Login cancelled by the player" }));
                return;
            }
            StandInLogIn(StandInAccountName);
            TwitterSession session = Session;
            Later(() => successCallback?.Invoke(session));
        }

        // Fails without a signed-in session or when the image file is missing.
        public static void Compose(TwitterSession session, string imageUri, string text, string[] hashtags = null, Action<string> successCallback = null, Action<ApiError> failureCallback = null, Action cancelCallback = null)
        {
            string path = imageUri != null && Uri.IsWellFormedUriString(imageUri, UriKind.Absolute) ? new Uri(imageUri).LocalPath : imageUri;
            if (StandInCancelsCompose)
            {
                Later(() => cancelCallback?.Invoke());
            }
            else if (session == null || session.authToken == null)
            {
                Later(() => failureCallback?.Invoke(new ApiError { code = 2, message = "Not signed in to Twitter" }));
            }
            else if (path == null || !File.Exists(path))
            {
                Later(() => failureCallback?.Invoke(new ApiError { code = 3, message = "Image not found: " + imageUri }));
            }
            else
            {
                string tweetId = (session.id * 1000 + ++_tweets).ToString();
                Later(() => successCallback?.Invoke(tweetId));
            }
        }

        static void Later(Action action)
        {
            Action<float> once = null;
            once = deltaTime =>
            {
                EngineDriver.OnFrame -= once;
                action();
            };
            EngineDriver.OnFrame += once;
        }
    }
}
