// Stand-in for Facebook.Unity.FB (Facebook SDK for Unity): a sign-in stand-in; nobody is signed in unless the host or a test set a stand-in user, whose login then succeeds with that user's token. Callbacks arrive on the next frame; graph calls answer "not available".
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    // Host / test hook: the Facebook user the stand-in signs in.
    public static class FacebookStandIn
    {
        internal static string UserId;
        internal static string Token;

        // Sets the user a login signs in (null, null = nobody); any current session is signed out
        // and the SDK counts as not started, as on a fresh app start.
        public static void SetUser(string userId, string token)
        {
            UserId = userId;
            Token = token;
            FB.LogOut();
            FB.ResetInit();
        }
    }

    public static class FB
    {
        static int lastRequestId;

        public static bool IsInitialized { get; private set; }

        internal static void ResetInit()
        {
            IsInitialized = false;
        }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            FacebookStandInRunner.Later(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        // Signs the stand-in user in; with no stand-in user the login dialog counts as cancelled.
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            string[] granted = permissions == null ? new string[0] : permissions.ToArray();
            FacebookStandInRunner.Later(() =>
            {
                FacebookResult result = new FacebookResult();
                if (!IsInitialized)
                {
                    result.Error = "FB.Init has not been called";
                }
                else if (string.IsNullOrEmpty(FacebookStandIn.UserId))
                {
                    result.Cancelled = true;
                    result.ResultDictionary["cancelled"] = true;
                }
                else
                {
                    AccessToken token = new AccessToken(FacebookStandIn.Token ?? "", FacebookStandIn.UserId, DateTime.UtcNow.AddDays(60), granted);
                    AccessToken.CurrentAccessToken = token;
                    result.AccessToken = token;
                    result.ResultDictionary["access_token"] = token.TokenString;
                    result.ResultDictionary["user_id"] = token.UserId;
                    result.ResultDictionary["granted_permissions"] = granted;
                }
                Answer(result, callback);
            });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        // The graph API is not reachable from the stand-in: every call answers an error.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            FacebookStandInRunner.Later(() =>
            {
                FacebookResult result = new FacebookResult();
                result.Error = "Facebook graph API not available (stand-in): " + query;
                Answer(result, callback);
            });
        }

        // A signed-in user's request is "sent" (it reaches nobody) and answered with a request id and
        // its recipients; without a signed-in user it answers an error.
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            string[] recipients = to == null ? new string[0] : to.ToArray();
            FacebookStandInRunner.Later(() =>
            {
                FacebookResult result = new FacebookResult();
                if (!IsLoggedIn)
                {
                    result.Error = "Not logged in to Facebook";
                }
                else
                {
                    result.RequestID = "standin_request_" + (++lastRequestId);
                    result.To = recipients;
                    result.ResultDictionary["request"] = result.RequestID;
                    result.ResultDictionary["to"] = string.Join(",", recipients);
                }
                Answer(result, callback);
            });
        }

        static void Answer<T>(FacebookResult result, FacebookDelegate<T> callback) where T : IResult
        {
            if (result.Error != null)
            {
                result.ResultDictionary["error"] = result.Error;
            }
            result.RawResult = JsonConvert.SerializeObject(result.ResultDictionary);
            if (callback != null)
            {
                callback((T)(IResult)result);
            }
        }
    }

    // Hidden object that runs the SDK's callbacks on the frame after the call, as the real SDK answers
    // asynchronously.
    internal sealed class FacebookStandInRunner : MonoBehaviour
    {
        static FacebookStandInRunner instance;
        readonly List<Action> queued = new List<Action>();

        internal static void Later(Action action)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("~FacebookSDK");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<FacebookStandInRunner>();
            }
            instance.queued.Add(action);
        }

        void Update()
        {
            Action[] due = queued.ToArray();
            queued.Clear();
            foreach (Action action in due)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
