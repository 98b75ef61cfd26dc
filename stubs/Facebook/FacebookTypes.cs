// Stand-in for the Facebook SDK for Unity result types (Facebook.Unity): access token, callback delegates and login / graph / app-request results.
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
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }

        string RawResult { get; }

        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }

        IEnumerable<string> To { get; }
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = permissions;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }

        public DateTime ExpirationTime { get; private set; }

        public IEnumerable<string> Permissions { get; private set; }
    }

    // One result object serves all result kinds.
    internal class FacebookResult : ILoginResult, IGraphResult, IAppRequestResult
    {
        public string Error { get; set; }

        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();

        public string RawResult { get; set; } = "{}";

        public bool Cancelled { get; set; }

        public AccessToken AccessToken { get; set; }

        public IList<object> ResultList { get; set; } = new List<object>();

        public string RequestID { get; set; }

        public IEnumerable<string> To { get; set; } = new string[0];
    }
}
