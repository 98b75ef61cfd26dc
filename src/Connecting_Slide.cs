/*
 * Drives the connecting screen until an API token is found, then hands off to
 * LoginManager.Connect. OnShow starts the dot animation and calls Connect. Connect tries a token
 * stored in PlayerPrefs first, then an authenticated TokenStores session that already has an
 * ApiToken. Otherwise it authenticates with the game service and loads its token, generating and
 * saving a new one when none exists. Routes that find a token end in TokenSuccess, which keeps the
 * screen up for at least minConnectMS after connectTime; failures go to ShowFail, which reveals
 * the retry button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DraroLin;

public class Connecting_Slide : Slide
{
    private LTDescr failTween;
    private LTDescr btnTween;

    private DateTime connectTime;
    /// <summary>
    /// Minimum time in milliseconds that the connecting screen stays up before login starts (see
    /// TokenSuccessIE).
    /// </summary>
    private float minConnectMS = 500;

    public TextMeshProUGUI ConnectingText;
    public TextMeshProUGUI areYouReadyText;
    public TextMeshProUGUI ConnectiionFailText;
    public TextMeshProUGUI ErrorText;
    public TextMeshProUGUI dots;

    public MainButton RetryBtn;

    /// <summary>
    /// PlayerPrefs key that SaveToken writes and TryPlayerPrefLogin reads.
    /// </summary>
    public const string PLAYERPREF_LOGIN_TOKEN = "user_login_token";

    private void Awake()
    {
        // The retry button starts invisible, and ShowFail fades it in.
        RetryBtn.GetComponent<CanvasGroup>().alpha = 0;
        ErrorText.text = string.Empty;

        ConnectingText.text = I2.Loc.ScriptLocalization.Get("Game/Connecting");
        areYouReadyText.text = I2.Loc.ScriptLocalization.Get("Game/Are you ready");

        // checking if connecting text exist in scene, destroy
        PageManager.Instance.RemoveConnectingText();
        // A retry click in the staff modal reruns the whole connect sequence.
        StaffModalNoButton_ModalContent.retryWasClicked = Connect;
    }

    /// <summary>
    /// Starts connecting when the slide is shown, shows fail when the connection fails
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();

        // show connection fail when the login manager reports it
        LoginManager.Instance.OnConnectFail = delegate(string err)
        {
            // The error string passed in is not shown; the fixed text is used instead.
            ShowFail("connect fail");
        };


        // Start of the minimum-display window that TokenSuccess measures against.
        connectTime = DateTime.Now;
        // Places the dots 45 units past half the localized text's preferred width, so they follow
        // the end of the text.
        dots.rectTransform.localPosition = new Vector2(this.ConnectingText.preferredWidth / 2 + 45, dots.rectTransform.localPosition.y);
        
        // Each pass shows one, two and three dots, then none, so a full cycle takes four intervals
        // (2 seconds at 0.5).
        StartCoroutine(AnimateConnectingDots(.5f));

        Connect();
        // Disabled on click so another tap can't start a second Connect until ShowFail enables it
        // again.
        RetryBtn.ButtonClick = delegate {
            RetryBtn.GetComponent<Button>().interactable = false;
            Connect();
        };        
    }

    public static void SaveToken(string token)
    {
        // save to prefs first in case save fails
        PlayerPrefs.SetString(PLAYERPREF_LOGIN_TOKEN, token);
        // Initialises TokenStores on first use, because the save below goes through its Instance.
        if(!TokenStores.IsInitiated){
            RunTokenStoresInit();
        }

        TokenStores.Instance.OnTokenSaved = delegate (TokenStores.TokenStatus saveStatus, string saveToken)
        {
            if (Config.DEBUG)
            {
                AlreRix.LogWithColor("FF00FF", "SaveToken OnTokenSaved: ");
            }
        };
        TokenStores.Instance.SaveToken(token);

        // The token is mirrored to Google Play Games only when that service is available,
        // initialised and signed in; the settings slide is then marked as connected.
        if(GooglePlayGames.IsAvailable && GooglePlayGames.Instance.IsInitiated && GooglePlayGames.Instance.IsAuthenticated){
            GooglePlayGames.Instance.SaveToken(token);
            GameSettings_Slide.isConnectedGoogle = true;
        }
    }

    private void Connect()
    {
        if (Config.DEBUG)
        {
            AlreRix.LogWithColor("FF00FF", "Connecting....");
        }

        ShowConnecting();

        // try player prefs first
        bool success = TryPlayerPrefLogin();
        if (Config.DEBUG)
        {
            AlreRix.Log("Player pref success", success);
        }
        // The token store is reached only when PlayerPrefs held no token.
        if (!success)
        {
            if(!TokenStores.IsInitiated){
                RunTokenStoresInit();
            }

            // An authenticated store session that already has an ApiToken skips the game-service
            // round trip.
            if (TokenStores.Instance.IsAuthenticated && !String.IsNullOrEmpty(DataManager.Instance.ApiToken))
            {
                TokenSuccess();
            }
            else
            {
                GameServiceAuthenticate();
            }
        }
    }

    private static void RunTokenStoresInit()
    {
        TokenStores.Platforms platform = TokenStores.Platforms.NONE;
        // Amazon Android builds use the Amazon platform, and every other build passes NONE.
        if(Config.ANDROID_STORE == ANDROID_STORES.AMAZON){
            platform = TokenStores.Platforms.AMAZON;
        }

        TokenStores.Instance.Init(Config.DEBUG, platform);
    }


    IEnumerator AnimateConnectingDots(float interval)
    {
        while(gameObject.activeSelf)
        {
            dots.text = ".";
            yield return new WaitForSeconds(interval);

            dots.text = "..";
            yield return new WaitForSeconds(interval);
            
            dots.text = "...";
            yield return new WaitForSeconds(interval);
            
            dots.text = string.Empty;
            yield return new WaitForSeconds(interval);
        }
    }

    void GameServiceAuthenticate()
    {
        TokenStores.Instance.Authenticate(delegate (bool success)
        {
            if (!success)
            {
                ShowFail("auth error");
                return;
            }

            // The load callback is set before LoadToken so the result reaches OnGameServiceToken.
            TokenStores.Instance.OnTokenLoaded = OnGameServiceToken;
            TokenStores.Instance.LoadToken();
        });
    }

    void OnGameServiceToken(TokenStores.TokenStatus loadStatus, string loadToken)
    {
        switch (loadStatus)
        {
            case TokenStores.TokenStatus.SUCCESS:
                // A loaded token is adopted, saved locally and used for login only when no
                // ApiToken is set yet.
                if (String.IsNullOrEmpty(DataManager.Instance.ApiToken))
                {
                    DataManager.Instance.ApiToken = loadToken;
                    SaveToken(loadToken);
                    TokenSuccess();
                }
                break;
            case TokenStores.TokenStatus.NO_TOKEN:
                // With no stored token, a fresh one is generated and saved.
                GenerateNewTokenAndLogin();
                break;
            case TokenStores.TokenStatus.LOAD_ERROR:
                ShowFail("game service load error");
                break;
            default:
                ShowFail("default");
                break;
        }
    }

    void GenerateNewTokenAndLogin()
    {
        string token = TokenStores.GenerateToken();
        if(Config.DEBUG)
        {
            AlreRix.Log("New Token Generated..");
        }

        SaveToken(token);

        if (Config.DEBUG)
        {
            AlreRix.Log("New Token Saved..");
        }

        // Replaces the debug-only handler that SaveToken installed, so on save completion the
        // saved token becomes ApiToken and login continues.
        TokenStores.Instance.OnTokenSaved = delegate (TokenStores.TokenStatus saveStatus, string saveToken)
        {
            if (Config.DEBUG)
            {
                AlreRix.Log("ON OnTokenSaved");
            }
            DataManager.Instance.ApiToken = saveToken;
            TokenSuccess();
        };
        TokenStores.Instance.SaveToken(token);

        if (Config.DEBUG)
        {
            AlreRix.Log("New Token Saved To TokenStore..");
        }
    }

    private void ShowConnecting()
    {
        RetryBtn.GetComponent<Button>().interactable = false;

        RetryBtn.GetComponent<CanvasGroup>().alpha = 0;
        ConnectiionFailText.GetComponent<CanvasGroup>().alpha = 0;
        ErrorText.text = string.Empty;

        // Cancels pending fail and retry fade-ins so a delayed tween from an earlier ShowFail
        // can't reappear over the connecting text.
        ClearTweens();
        LeanTween.alphaCanvas(ConnectingText.GetComponent<CanvasGroup>(), 1, .2f);
        LeanTween.alphaCanvas(dots.GetComponent<CanvasGroup>(), 1, 0.2f);
    }

    private void ShowFail(
        string err)
    {
        RetryBtn.GetComponent<Button>().interactable = true;
        ErrorText.text = err;
        ClearTweens();
        LeanTween.alphaCanvas(ConnectingText.GetComponent<CanvasGroup>(), 0, 0.2f);
        LeanTween.alphaCanvas(dots.GetComponent<CanvasGroup>(), 0, 0.2f);
        // The fail text and retry button fade in 0.1 s after the connecting text starts fading
        // out. Their handles are kept so ClearTweens can cancel them.
        failTween = LeanTween.alphaCanvas(ConnectiionFailText.GetComponent<CanvasGroup>(), 1, .2f).setDelay(0.1f);
        btnTween = LeanTween.alphaCanvas(RetryBtn.GetComponent<CanvasGroup>(), 1, .2f).setDelay(0.1f);
    }

    void ClearTweens()
    {
        if (failTween != null)
        {
            LeanTween.cancel(failTween.uniqueId);
        }
        if (btnTween != null)
        {
            LeanTween.cancel(btnTween.uniqueId);
        }
    }

    /// <summary>
    /// Waits for the minimum connecting time, then begins login
    /// </summary>
    private void TokenSuccess()
    {
        if (Config.DEBUG)
        {
            AlreRix.Log("LoginSuccess");
        }
        // Measured from connectTime, which only OnShow sets, so a retry counts from when the slide
        // was shown.
        TimeSpan timeSpan = DateTime.Now - connectTime;
        StartCoroutine(TokenSuccessIE(timeSpan));

    }

    IEnumerator TokenSuccessIE(TimeSpan span)
    {
        if (span.TotalMilliseconds < minConnectMS)
        {
            // For example, if 120 ms have elapsed this waits (500 - 120) / 1000 = 0.38 s; at 500
            // ms or more it proceeds at once.
            yield return new WaitForSeconds((minConnectMS - (float)span.TotalMilliseconds) / 1000f);
        }

        LoginManager.Instance.Connect();
    }

    bool TryPlayerPrefLogin()
    {
        string loginToken = PlayerPrefs.GetString(PLAYERPREF_LOGIN_TOKEN);
        // A missing key reads as empty and counts as no token, so it returns false and Connect
        // tries the token store.
        if (!String.IsNullOrEmpty(loginToken))
        {
            DataManager.Instance.ApiToken = loginToken;
            TokenSuccess();
            return true;
        }
        return false;
    }
}
