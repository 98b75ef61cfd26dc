using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The game's Facebook module (AppManager.Instance.faceBookModule): starts the SDK, signs in and
/// out, and sends friend invites and gift requests. Results come back through the On* callbacks
/// the callers set before each call.
/// </summary>
public class Trophy_Facebook : MonoBehaviour
{
    /// <summary>
    /// Read permissions asked for at sign-in; user_friends lets the server match friends.
    /// </summary>
    private static readonly List<string> ReadPermissions = new List<string> { "public_profile", "email", "user_friends" };

    /// <summary>
    /// Raised once the SDK is ready.
    /// </summary>
    public Action OnFBInit;

    /// <summary>
    /// Raised, before OnFBInit, when the SDK is ready but nobody is signed in.
    /// </summary>
    public Action OnFBInitNoToken;

    /// <summary>
    /// Raised with the access token after a successful sign-in.
    /// </summary>
    public Action<string> OnFBLogIn;

    /// <summary>
    /// Raised with the request id once a gift request has been sent.
    /// </summary>
    public Action<string> OnFBGifst;

    private string _appId;

    public bool Trophy_FBIsInitialized()
    {
        return FB.IsInitialized;
    }

    public bool Trophy_FBIsLoggedIn()
    {
        return FB.IsInitialized && FB.IsLoggedIn;
    }

    /// <summary>
    /// Starts the SDK; when it already runs, OnFBInit is raised straight away.
    /// </summary>
    public void Trophy_FBInitialize(string appId, HideUnityDelegate onHideUnity = null)
    {
        _appId = appId;
        if (FB.IsInitialized)
        {
            OnInitComplete();
            return;
        }
        FB.Init(OnInitComplete, onHideUnity);
    }

    private void OnInitComplete()
    {
        if (Config.DEBUG) AlreRix.Log("FACEBOOK INIT", _appId, FB.IsLoggedIn);

        if (!FB.IsLoggedIn && OnFBInitNoToken != null)
        {
            OnFBInitNoToken();
        }
        if (OnFBInit != null)
        {
            OnFBInit();
        }
    }

    /// <summary>
    /// Signs in; OnFBLogIn gets the token. A cancelled or failed sign-in only logs.
    /// </summary>
    public void Trophy_FBLogin()
    {
        FB.LogInWithReadPermissions(ReadPermissions, delegate (ILoginResult result)
        {
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error) || result.AccessToken == null)
            {
                AlreRix.Log("FACEBOOK LOGIN", result.Cancelled ? "cancelled" : result.Error);
                return;
            }
            if (OnFBLogIn != null)
            {
                OnFBLogIn(result.AccessToken.TokenString);
            }
        });
    }

    public void Trophy_LogOut()
    {
        if (FB.IsInitialized)
        {
            FB.LogOut();
        }
    }

    /// <summary>
    /// Invites the chosen Facebook friends to the game.
    /// </summary>
    public void Trophy_FBFriendsRequest(List<string> facebookIds, string message)
    {
        if (facebookIds == null || facebookIds.Count == 0)
        {
            return;
        }
        FB.AppRequest(message, facebookIds, null, null, null, string.Empty, Config.GAME_NAME, delegate (IAppRequestResult result)
        {
            AlreRix.Log("FACEBOOK INVITE", string.IsNullOrEmpty(result.Error) ? result.RequestID : result.Error);
        });
    }

    /// <summary>
    /// Sends a gift request to the chosen Facebook friends; OnFBGifst gets the request id so the
    /// gift can be booked on the server.
    /// </summary>
    public void Trophy_FBGiftRequest(List<string> facebookIds)
    {
        if (facebookIds == null || facebookIds.Count == 0)
        {
            return;
        }
        string message = I2.Loc.ScriptLocalization.Get("Users/FriendsCenter/Here is a gift for you!");
        FB.AppRequest(message, facebookIds, null, null, null, "gift", Config.GAME_NAME, delegate (IAppRequestResult result)
        {
            if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
            {
                AlreRix.Log("FACEBOOK GIFT", result.Cancelled ? "cancelled" : result.Error);
                return;
            }
            if (OnFBGifst != null)
            {
                OnFBGifst(result.RequestID);
            }
        });
    }
}
