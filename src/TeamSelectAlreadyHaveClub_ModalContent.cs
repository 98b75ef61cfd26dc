/*
 * Lets a player who already has a club reconnect it through Google Play Games or Facebook from a
 * modal. OnEnable wires the three buttons each time the modal is shown. The Google path
 * authenticates, loads a game-service token and hands it to OnGameServiceToken. The Facebook path
 * initialises the Facebook module, logs in, and passes the Facebook token through OnFBLogin to
 * user/reconnect-facebook, whose reply reaches OnFBReconnect or OnFBReconnectFail. Both successful
 * paths store and save the new API token, reset the login manager's connected flag and call
 * Connect, and NoClubFound switches the modal to its no-club message.
 */
using UnityEngine;
using I2.Loc;
using Privelia;
using DraroLin;
using TokenStatus = DraroLin.GooglePlayGames.TokenStatus;
using Newtonsoft.Json.Linq;

/// <summary>
/// Team select already have club modal content.
/// -------------------------------------------------
/// Team Select Slide:
/// Option to reconnect an existing club through Google or Facebook.
/// </summary>
public class TeamSelectAlreadyHaveClub_ModalContent : MonoBehaviour
{
    public MainButton buttonGoogle;
    public MainButton buttonFacebook;
    public MainButton buttonClose;

    /// <summary>
    /// Label that only NoClubFound turns on, and it hides both login buttons at the same time.
    /// </summary>
    public TMPro.TextMeshProUGUI noClubFound;

    private void OnEnable()
    {

        // The Google button is activated and wired only when the game service reports itself
        // available; otherwise its active state and click handler are left untouched.
        if (GooglePlayGames.IsAvailable == true)
        {
            buttonGoogle.gameObject.SetActive(true);
            buttonGoogle.ButtonClick = delegate
            {
                if (Config.DEBUG)
                {
                    Debug.Log("<color=green>Log into the game using Google</color>");
                }

                GooglePlayGames.Instance.Init(Config.DEBUG);
                // Authentication is asynchronous and the modal is hidden right after this call, so
                // a failure later appears as an error popup and a success continues in
                // OnGameServiceToken once the token loads.
                GooglePlayGames.Instance.Authenticate(delegate (bool success)
                {
                    if (Config.DEBUG)
                    {
                        AlreRix.Log("On google auth", success);
                    }

                    if (!success)
                    {
                        AppManager.Instance.PopErrorMessage(ScriptLocalization.Get("Game/Error/Club could not be found"));
                    }
                    else
                    {
                        // The token callback is assigned before LoadToken so that the load result
                        // has a handler to reach.
                        GooglePlayGames.Instance.OnTokenLoaded = OnGameServiceToken;
                        GooglePlayGames.Instance.LoadToken();
                    }
                });

                Modal.Instance.Hide();

            };
        }

        buttonFacebook.ButtonClick = delegate
        {
            // The loading indicator stays up until OnFBReconnect or OnFBReconnectFail hides it.
            Modal.Instance.ShowLoading();
            if (Config.DEBUG)
            {
                Debug.Log("<color=green>Log into the game using Facebook</color>");
            }

            // A missing Facebook token is only logged in debug builds; no error is shown and the
            // loading indicator is not hidden here.
            AppManager.Instance.faceBookModule.OnFBInitNoToken = delegate
            {
                if (Config.DEBUG)
                {
                    AlreRix.Log("!!!! NO FB TOKEN!!!!!!!");
                }
            };

            AppManager.Instance.faceBookModule.OnFBLogIn = OnFBLogin;

            AppManager.Instance.faceBookModule.Trophy_FBInitialize("YOUR_FACEBOOK_APP_ID", null);
            // Once the module reports it is initialised, login starts, and OnFBLogin then receives
            // the Facebook token.
            AppManager.Instance.faceBookModule.OnFBInit = delegate
            {
                if (Config.DEBUG)
                {
                    AlreRix.Log("!!!! OnFBInit OnFBInit !!!!!!!");
                }

                AppManager.Instance.faceBookModule.Trophy_FBLogin();
            };
        };

        buttonClose.ButtonClick = delegate
        {
            Modal.Instance.Hide();
        };
    }

    private void OnFBLogin(string token)
    {
        if (Config.DEBUG)
        {
            AlreRix.Log("ON ALREADY HAVE TEAM FACEBOOK CONNECTED");
        }

        // The token is stored on the data manager and read back from there for
        // user/reconnect-facebook, with OnFBReconnectFail passed as the failure callback.
        DataManager.Instance.FacebookToken = token;

        var FBSend = new System.Collections.Generic.Dictionary<string, string>();
        FBSend["facebook_token"] = DataManager.Instance.FacebookToken;
        APICallManager.Instance.PostNoRepost(FBSend, "user/reconnect-facebook", OnFBReconnect, OnFBReconnectFail);
    }

    private void OnFBReconnect(JObject result)
    {
        if (Config.DEBUG)
        {
            AlreRix.Log("TeamSelectAlreadyHaveClub_ModalContent OnGetFBTeamToken " + result);
        }

        // Reconnection succeeds only if the reply carries data.token. That token replaces the API
        // token and is saved, and the connected flag is reset before Connect, as in the Google
        // path. A reply without a token shows the no-club message and leaves the modal open.
        if (JsonUtilityFunctions.CheckIfJTokenExists(result["data"]["token"]))
        {
            DataManager.Instance.ApiToken = result["data"]["token"].ToObject<string>();
            LoginManager.Instance.isConnected = false;
            Connecting_Slide.SaveToken(DataManager.Instance.ApiToken);
            LoginManager.Instance.Connect();

            SoundManager.Instance.AlterMusicLoudness(1.0f, 0.08f);
            
            Modal.Instance.HideLoading();
            // Records the tutorial as completed with a manually reconnected club, using the token
            // that was just stored.
            DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), (int)TutorialStage.COMPLETE, (int)StageProgress.COMPLETED, 20, (int)ClubGenerationType.MANUALLY_RECONNECTED);

            Modal.Instance.Hide();
        }
        else
        {
            Modal.Instance.HideLoading();
            AppManager.Instance.PopErrorMessage(ScriptLocalization.Get("Users/Sorry, no club was found"));
        }
    }

    public void OnFBReconnectFail(string fail)
    {
        if (Config.DEBUG)
        {
            AlreRix.Log("OnGetFBTeamToken OnFail OnFail" + fail);
        }
        Modal.Instance.HideLoading();
        AppManager.Instance.PopErrorMessage(ScriptLocalization.Get("Game/Error/Club could not be found"));
    }

    /// <summary>
    /// Handles the result of loading the game-service token. Only SUCCESS reconnects; NO_TOKEN,
    /// LOAD_ERROR and any other status show the same error popup.
    /// </summary>
    private void OnGameServiceToken(TokenStatus loadStatus, string loadToken)
    {
        if (Config.DEBUG)
        {
            AlreRix.Log("on game service token", loadStatus, loadToken);
        }

        switch (loadStatus)
        {
            case TokenStatus.SUCCESS:
                // The comparison, the old token and the user id are captured before ApiToken is
                // overwritten a few lines below, because the silent user/reconnect-google call
                // needs the previous values.
                bool isTokenDifferent = !DataManager.Instance.ApiToken.Equals(loadToken);
                string oldAuthToken = DataManager.Instance.ApiToken;
                string user_id = DataManager.Instance.USERID.ToString();

                DataManager.Instance.ApiToken = loadToken;
                Connecting_Slide.SaveToken(loadToken);
                // The old session's token and user id are sent only when the loaded token differs.
                // If the two match, nothing is posted and the flow goes straight to Connect.
                if (isTokenDifferent)
                {
					var sendData = new System.Collections.Generic.Dictionary<string, string>();
					sendData["disconnect_token"] = oldAuthToken;
					sendData["disconnect_user_id"] = user_id;
                    APICallManager.Instance.PostSilent(sendData, "user/reconnect-google", null, null);
                }
                LoginManager.Instance.isConnected = false;
                LoginManager.Instance.Connect();

                DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), (int)TutorialStage.COMPLETE, (int)StageProgress.COMPLETED, 20, (int)ClubGenerationType.MANUALLY_RECONNECTED);
                SoundManager.Instance.AlterMusicLoudness(1.0f, 0.08f);
                break;

            case TokenStatus.NO_TOKEN:
            case TokenStatus.LOAD_ERROR:
            default:
                AppManager.Instance.PopErrorMessage(ScriptLocalization.Get("Game/Error/Club could not be found"));
                break;
        }
    }

    /// <summary>
    /// Switches the modal to its no-club state by hiding both login buttons and showing the message
    /// label; the close button stays active.
    /// </summary>
    public void NoClubFound()
    {
        buttonGoogle.gameObject.SetActive(false);
        buttonFacebook.gameObject.SetActive(false);

        noClubFound.gameObject.SetActive(true);
    }
}
