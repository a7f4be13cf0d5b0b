// Stand-in for the Facebook SDK (Facebook.Unity): sign-in and feed share. Nobody is logged in until
// the caller says so with FB.StandInLogIn(permissions...); dialogs answer one frame later through the
// callbacks with outcomes computed from that state and the other StandIn switches.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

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
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    class FacebookResult : ILoginResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        // Stand-in switches: the player is signed in having granted exactly these permissions; the
        // share server answers with this error.
        public static void StandInLogIn(params string[] grantedPermissions) =>
            AccessToken.CurrentAccessToken = new AccessToken { UserId = "10001", Permissions = grantedPermissions.ToList() };
        public static void StandInLogOut() => AccessToken.CurrentAccessToken = null;
        public static string StandInShareError { get; set; }

        public static void Init() => IsInitialized = true;

        public static void ActivateApp() => Debug.Log("Facebook: app activation logged");

        // The token carries only what the player granted; a signed-out player gets an error.
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => Answer(callback, r =>
        {
            r.AccessToken = AccessToken.CurrentAccessToken;
            r.RawResult = "{\"user_id\":\"" + r.AccessToken.UserId + "\",\"permissions\":\"" + string.Join(",", r.AccessToken.Permissions) + "\"}";
        });

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null) => Answer(callback, r =>
        {
            r.Error = StandInShareError;
            r.RawResult = r.Error == null ? "{\"link\":\"" + link + "\"}" : null;
        });

        // A signed-out dialog, else the success filled in; delivered on the next frame.
        static void Answer<T>(FacebookDelegate<T> callback, Action<FacebookResult> success) where T : IResult
        {
            var result = new FacebookResult();
            if (!IsLoggedIn) result.Error = "The player is not signed in to Facebook";
            else success(result);
            Action<float> once = null;
            once = deltaTime =>
            {
                EngineDriver.OnFrame -= once;
                callback?.Invoke((T)(IResult)result);
            };
            EngineDriver.OnFrame += once;
        }
    }
}
