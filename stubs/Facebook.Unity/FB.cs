// Stand-in for the Facebook SDK (Facebook.Unity): sign-in and feed share. Nobody is logged in until
// the caller says so with FB.StandInLogIn(permissions...); dialogs answer one frame later through the
// callbacks with outcomes computed from that state (see the StandIn members).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    class FacebookResult : ILoginResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
        public string PostId { get; set; }
    }

    public static class FB
    {
        static int _posts;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        // Stand-in switch: the player is signed in and has granted exactly these permissions.
        public static void StandInLogIn(params string[] grantedPermissions)
        {
            AccessToken.CurrentAccessToken = new AccessToken { TokenString = "standin-token", UserId = "10001", Permissions = grantedPermissions.ToList() };
        }

        public static void StandInLogOut() { AccessToken.CurrentAccessToken = null; }

        // Stand-in switch: the player cancels every dialog while this is set.
        public static bool StandInCancelsDialogs { get; set; }

        // Stand-in switch: when set, the share server answers with this error.
        public static string StandInShareError { get; set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook: app activation logged");
        }

        public static void LogOut() { StandInLogOut(); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(callback);
        }

        // Only permissions the player granted end up on the token; a signed-out player gets an error.
        static void LogIn(FacebookDelegate<ILoginResult> callback)
        {
            var result = new FacebookResult();
            if (StandInCancelsDialogs)
            {
                result.Cancelled = true;
                result.RawResult = "{\"cancelled\":true}";
            }
            else if (!IsLoggedIn)
            {
                result.Error = "The player is not signed in to Facebook";
            }
            else
            {
                result.AccessToken = AccessToken.CurrentAccessToken;
                result.RawResult = string.Format("{{\"user_id\":\"{0}\",\"permissions\":\"{1}\"}}", result.AccessToken.UserId, string.Join(",", result.AccessToken.Permissions));
            }
            Later(() => callback?.Invoke(result));
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            var result = new FacebookResult();
            if (StandInCancelsDialogs)
            {
                result.Cancelled = true;
                result.RawResult = "{\"cancelled\":true}";
            }
            else if (!IsLoggedIn)
            {
                result.Error = "The player is not signed in to Facebook";
            }
            else if (StandInShareError != null)
            {
                result.Error = StandInShareError;
            }
            else
            {
                result.PostId = AccessToken.CurrentAccessToken.UserId + "_" + ++_posts;
                result.RawResult = "{\"post_id\":\"" + result.PostId + "\"}";
            }
            Later(() => callback?.Invoke(result));
        }

        // Runs the action on the next engine frame, as an SDK dialog answers later.
        internal static void Later(Action action)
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
