using System;

namespace Talbefen.Extensions.Social
{
    /// <summary>
    /// A service an image can be shared to; the outcome goes to the callback.
    /// </summary>
    public interface IShareProvider
    {
        bool IsLoggedInForShare { get; }
        bool ShareLocalImage(string filePath, string fileDisplayName, string message, string hashTag, Action<ShareResult, string> resultCallback);
    }

    public enum ShareResult
    {
        Success,
        Cancelled,
        LogInError,
        SourceFileError,
        ServerPostError,
        ServerResponseError,
        InvalidProvider
    }

    public enum SharePlatform
    {
        Facebook,
        Twitter,
        Instagram
    }
}
