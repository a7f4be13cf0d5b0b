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
        public string message;
    }

    public class TwitterAuthToken { }

    public class TwitterSession
    {
        public long id;
        public TwitterAuthToken authToken;
    }

    public static class Twitter
    {
        static long _tweets;

        public static TwitterSession Session { get; private set; }

        // Stand-in switches: the account the player signs in with when asked (null declines); the
        // player cancels the compose dialog; the player is signed in already.
        public static string StandInAccountName { get; set; }
        public static bool StandInCancelsCompose { get; set; }
        public static void StandInLogIn() =>
            Session = new TwitterSession { id = 20001, authToken = new TwitterAuthToken() };
        public static void StandInLogOut() => Session = null;

        public static void Init() { }

        public static void LogIn(Action<TwitterSession> successCallback = null, Action<ApiError> failureCallback = null)
        {
            if (StandInAccountName == null)
            {
                Later(() => failureCallback?.Invoke(new ApiError { message = "Login cancelled by the player" }));
                return;
            }
            StandInLogIn();
            TwitterSession session = Session;
            Later(() => successCallback?.Invoke(session));
        }

        // Fails without a signed-in session or when the image file is missing.
        public static void Compose(TwitterSession session, string imageUri, string text, string[] hashtags = null, Action<string> successCallback = null, Action<ApiError> failureCallback = null, Action cancelCallback = null)
        {
            string path = Uri.TryCreate(imageUri, UriKind.Absolute, out Uri uri) ? uri.LocalPath : imageUri;
            string error = session?.authToken == null ? "Not signed in to Twitter" : !File.Exists(path) ? "Image not found: " + imageUri : null;
            if (StandInCancelsCompose) Later(() => cancelCallback?.Invoke());
            else if (error != null) Later(() => failureCallback?.Invoke(new ApiError { message = error }));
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
