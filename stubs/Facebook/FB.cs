// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB, AccessToken, HttpMethod, the result
// types and FacebookDelegate. It answers as a device where nobody is logged in to Facebook and no
// network login happens: Init succeeds, every login is cancelled, and Graph API calls, app requests
// and app invites answer with an error.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST
    }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
        IEnumerable<string> To { get; }
    }

    public class AccessToken
    {
        /// <summary>
        /// The token of the logged-in user; null while nobody is logged in.
        /// </summary>
        public static AccessToken CurrentAccessToken { get; private set; }

        public string UserId { get; private set; }
        public string TokenString { get; private set; }
    }

    public static class FB
    {
        private const string NOT_LOGGED_IN = "No Facebook user is logged in on this device.";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// No Facebook app is configured here.
        /// </summary>
        public static string AppId
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Unlike the real SDK, which initializes asynchronously, this completes at once and calls
        /// onInitComplete before returning; onHideUnity and authResponse are ignored.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(callback);
        }

        /// <summary>
        /// Does nothing here, whereas the real SDK logs the user out and clears the current token;
        /// in this stub CurrentAccessToken is never set, so IsLoggedIn stays false either way.
        /// </summary>
        public static void LogOut()
        {
        }

        /// <summary>
        /// Unlike the real SDK, which sends the Graph request and calls back later, this ignores
        /// the query, method and form data and calls back before returning.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            if (callback != null)
            {
                callback(Result.Failed(NOT_LOGGED_IN));
            }
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            if (callback != null)
            {
                callback(Result.Failed(NOT_LOGGED_IN));
            }
        }

        /// <summary>
        /// Nobody is asked to log in, so every login ends as cancelled.
        /// </summary>
        private static void LogIn(FacebookDelegate<ILoginResult> callback)
        {
            if (callback != null)
            {
                callback(new Result(null, "{\"cancelled\":true}", true));
            }
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                if (callback != null)
                {
                    callback(Result.Failed(NOT_LOGGED_IN));
                }
            }
        }

        private class Result : IGraphResult, ILoginResult, IAppInviteResult, IAppRequestResult
        {
            public Result(string error, string rawResult, bool cancelled)
            {
                Error = error;
                RawResult = rawResult;
                Cancelled = cancelled;
            }

            public string Error { get; private set; }
            public string RawResult { get; private set; }
            public bool Cancelled { get; private set; }

            public IEnumerable<string> To
            {
                get { return null; }
            }

            public static Result Failed(string error)
            {
                return new Result(error, MiniJSON.Json.Serialize(new Dictionary<string, object>
                {
                    { "error", new Dictionary<string, object> { { "message", error } } }
                }), false);
            }
        }
    }
}
