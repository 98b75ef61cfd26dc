/*
 * FacebookConnect installs a login callback, initializing the Facebook module first if needed, and
 * that callback stores the token in _provisionalToken. CheckUserAndFacebookToken then either asks
 * the server who owns the token, when the user already has a Facebook id, or goes straight to
 * TeamAvailableToConnect. That method posts the token to connect-facebook. OnGetFBTeamToken
 * handles the reply: it updates the API token and the Facebook id, reconnects, or hands a two-club
 * conflict to OnGetDoubleUsers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Links the signed-in Facebook account to the current club. Connecting gets a token, may ask the
/// server who owns it, then links it. onFacebookDone is not raised on a mismatch, when a club
/// choice is shown, or when the owner check request fails.
/// </summary>
public class FacebookConnectionSystem
{
    public delegate void FacebookDoneEvent();
    /// <summary>
    /// A static event that is null-checked before each raise. It fires on disconnect, on a
    /// successful link, and on most failed replies.
    /// </summary>
    public static FacebookDoneEvent onFacebookDone;

    /// <summary>
    /// Holds the token from the most recent login callback until it is checked and linked; each new
    /// login overwrites it.
    /// </summary>
    private static string _provisionalToken;

    /// <summary>
    /// Logs out locally and clears the stored token without making a server call, then raises the
    /// event.
    /// </summary>
    public static void FacebookDisconnect()
    {
        AppManager.Instance.faceBookModule.Trophy_LogOut();
        DataManager.Instance.FacebookToken = string.Empty;
        if (onFacebookDone != null)
        {
            onFacebookDone();
        }
    }
    public static void FacebookConnect()
    {
        Debug.Log(DataManager.Instance.FacebookIsLoggedIn + " "+ DataManager.Instance.FacebookIsConnected + " "+ AppManager.Instance.faceBookModule.Trophy_FBIsInitialized());
        if (AppManager.Instance.faceBookModule.Trophy_FBIsInitialized())
        {
            Debug.Log("IS INITIALIZED");
            // The handler is assigned with =, not added with +=, so only the latest connect
            // attempt's callback runs.
            AppManager.Instance.faceBookModule.OnFBLogIn = delegate (string token)
            {
                _provisionalToken = token;
                CheckUserAndFacebookToken();
            };

            AppManager.Instance.faceBookModule.Trophy_FBLogin();
        }
        else if (!AppManager.Instance.faceBookModule.Trophy_FBIsInitialized())
        {
            Debug.Log("NOT INITIALIZED");
            AppManager.Instance.faceBookModule.OnFBLogIn = delegate(string token)
            {
                _provisionalToken = token;
                CheckUserAndFacebookToken();
            };

            // Both handlers are set before Trophy_FBInitialize is called, and login starts only
            // from the init callback, after initialization reports done.
            AppManager.Instance.faceBookModule.OnFBInit = delegate
            {
                if (Config.DEBUG) AlreRix.Log(Config.DEBUG ? "!!!! OnFBInit OnFBInit !!!!!!!" : string.Empty);
                AppManager.Instance.faceBookModule.Trophy_FBLogin();
            };
            AppManager.Instance.faceBookModule.Trophy_FBInitialize(Config.FB_APP_ID);
        }
    }

    private static void TeamAvailableToConnect(string token)
    {
        // The token is stored before the server replies, and is cleared again if the request
        // fails.
        DataManager.Instance.FacebookToken = token;
        var data = new Dictionary<string, string>();
        data["facebook_token"] = DataManager.Instance.FacebookToken;
        // Failure goes to OnFail; success goes to OnGetFBTeamToken.
        APICallManager.Instance.PostNoRepost(data, "user/connect-facebook", OnGetFBTeamToken, OnFail);
    }

    private static void CheckUserAndFacebookToken()
    {
        // A non-empty facebookId sends the token to an ownership lookup first. No failure handler
        // is passed for that request.
        if (!string.IsNullOrEmpty(DataManager.Instance.User.facebookId))
        {
            var data = new Dictionary<string, string>();
            data["facebook_token"] = _provisionalToken;
            APICallManager.Instance.PostNoRepost(data, "public/get-facebook-user", OnCheckFBUser);
        }
        else
        {
            TeamAvailableToConnect(_provisionalToken);
        }
    }

    private static void OnCheckFBUser(JObject result)
    {
        // "username" is the name shown in the error when the reply has no name.
        var name = "username";
        if (JsonUtilityFunctions.CheckIfJTokenExists(result["data"]["name"]))
        {
            name = result["data"]["name"].ToObject<string>();
        }

        // The message is built before the id check so both mismatch branches can use it, with
        // [user] replaced by the name.
        string errorMessageFbAccountNotMatching = I2.Loc.ScriptLocalization.Get("Users/fbaccount_notmatching").Replace("[user]", name);
        if (JsonUtilityFunctions.CheckIfJTokenExists(result["data"]["user_id"]))
        {
            var id = result["data"]["user_id"].ToObject<long>();
            // The returned id is read as a long and compared with the current user's id; on a
            // match the same provisional token is linked.
            if (DataManager.Instance.User.id == id)
            {
                TeamAvailableToConnect(_provisionalToken);
            }
            else
            {
                ConfigManager.Instance.modalConfig.PopErrorMessage(errorMessageFbAccountNotMatching, false);
                AppManager.Instance.faceBookModule.Trophy_LogOut();                
            }
        }
        else
        {
            ConfigManager.Instance.modalConfig.PopErrorMessage(errorMessageFbAccountNotMatching, false);
            AppManager.Instance.faceBookModule.Trophy_LogOut();
        }
    }

    private static void OnGetFBTeamToken(JObject result)
    {
        if (Config.DEBUG) AlreRix.Log(Config.DEBUG ? "OnGetFBTeamToken" + result : string.Empty);

        if (Config.DEBUG) AlreRix.Log(Config.DEBUG ? "OnGetFBTeamToken: " + JsonUtilityFunctions.CheckIfJTokenExists(result["data"]["success"]) : string.Empty);
        if (JsonUtilityFunctions.CheckIfJTokenExists(result["data"]["success"]))
        {
            var success = result["data"]["success"].ToObject<bool>();
            if (success)
            {
                if (Config.DEBUG)
                    AlreRix.Log(Config.DEBUG ? "TOKEN SUCCESS" + result : string.Empty);
                if (JsonUtilityFunctions.CheckIfJTokenExists(result["data"]["same_user"]))
                {
                    if (Config.DEBUG) AlreRix.Log(Config.DEBUG ? "TOKEN SUCCESS" + result["data"]["same_user"] : string.Empty);
                    var sameUser = result["data"]["same_user"].ToObject<bool>();
                    // When same_user is false, the reply's token replaces the stored ApiToken and
                    // is saved through Connecting_Slide before the reconnect below.
                    if (!sameUser)
                    {
                        DataManager.Instance.ApiToken = result["data"]["token"].ToObject<string>();
                        Connecting_Slide.SaveToken(DataManager.Instance.ApiToken);
                    }
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(result["data"]["fbid"]))
                {
                    DataManager.Instance.SetFacebookId(result["data"]["fbid"].ToObject<string>());
                }
                // The reconnect runs after the API token and the Facebook id are updated, so it
                // uses the new values.
                LoginManager.Instance.Connect();
                SoundManager.Instance.AlterMusicLoudness(1f, 0.08f);
                if (onFacebookDone != null)
                {
                    onFacebookDone();
                }
            }
            else
            {
                if (Config.DEBUG) AlreRix.Log(Config.DEBUG ? "SHOULD POP TEAM SELECT" + result : string.Empty);
                // A failed reply that carries double_clubs opens the club choice and refreshes
                // Facebook friends. Without double_clubs, only the event is raised.
                if (JsonUtilityFunctions.CheckIfJTokenExists(result["data"]) &&
                    JsonUtilityFunctions.CheckIfJTokenExists(result["data"]["double_clubs"]))
                {
                    OnGetDoubleUsers(result);
                    LoginManager.Instance.UpdateFacebookFriends();
                }
                else
                {
                    if (onFacebookDone != null)
                    {
                        onFacebookDone();
                    }
                }
            }
        }
        else
        {
            if (onFacebookDone != null)
            {
                onFacebookDone();
            }
        }
    }

    /// <summary>
    /// Re-checks data and double_clubs even though the caller already did, and needs both the new
    /// and the old entries. Every branch hides the loading overlay.
    /// </summary>
    private static void OnGetDoubleUsers(JObject data)
    {
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["double_clubs"]))
        {
            var doubleClubs = data["data"]["double_clubs"];
            var newClub = doubleClubs["new"];
            var oldClub = doubleClubs["old"];
            if (JsonUtilityFunctions.CheckIfJTokenExists(newClub) && JsonUtilityFunctions.CheckIfJTokenExists(oldClub))
            {
                // The club picker is labelled "Facebook" when the Facebook login flag is set;
                // otherwise it uses the Google Play Games user name.
                if (DataManager.Instance.FacebookIsLoggedIn)
                {
                    ConfigManager.Instance.modalConfig.PopSelectClub(doubleClubs, "Facebook", DataManager.Instance.FacebookIsLoggedIn);
                }
                else
                {
                    ConfigManager.Instance.modalConfig.PopSelectClub(doubleClubs, DraroLin.GooglePlayGames.Instance.GetUserName(), DataManager.Instance.FacebookIsLoggedIn);
                }
                PageManager.HideLoadingOverlay();
            }
            else
            {
                if (onFacebookDone != null)
                {
                    onFacebookDone();
                }
                PageManager.HideLoadingOverlay();
            }
        }
        else
        {
            if (onFacebookDone != null)
            {
                onFacebookDone();
            }
            PageManager.HideLoadingOverlay();
        }
    }


    /// <summary>
    /// A failed link clears the stored token and raises onFacebookDone.
    /// </summary>
    private static void OnFail(string fail)
    {
        DataManager.Instance.FacebookToken = string.Empty;
        if (onFacebookDone != null)
        {
            onFacebookDone();
        }
    }



}
