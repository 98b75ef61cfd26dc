/*
 * Handles a login that matches two clubs: an old one tied to the saved token and a new one tied to
 * the current API token. Set shows both clubs side by side and gives each overview this modal
 * along with the token for its side. If there is no old club, Set picks the new one itself and
 * closes the modal after a short delay. SelectPlatformToken sends the choice to a Facebook or a
 * Google endpoint, depending on the flag given to Set. The Google path also works out which token
 * and user id to disconnect and, when the other account is chosen, swaps the stored token and
 * reconnects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using I2.Loc;
using TMPro;

public class SelectClub_ModalContent : MonoBehaviour
{
    public ClubSelectionOverview clubLeft;
    public ClubSelectionOverview clubRight;
    public TextMeshProUGUI headerText;
    public TextMeshProUGUI warningText;
    /// <summary>
    /// Token and user id pairs for the two sides. Set assigns them, and the Google path reads them
    /// to decide which pair to discard.
    /// </summary>
    string tokenNew;
    string tokenOld;
    /// <summary>
    /// The user ids stay zero when the matching club entry is missing from the data.
    /// </summary>
    long userIdNew;
    long userIdOld;
    /// <summary>
    /// The pair sent to the server as the account to disconnect; it is always the pair that was not
    /// chosen.
    /// </summary>
    string discardToken;
    long discardUserId;
    /// <summary>
    /// Set by the Google path before its request and read in the reply callback.
    /// </summary>
    bool otherUserSelected = false;

    public bool isFacebookConnect;

    public void Set(JToken dataForClubs, string userAccount = "", bool isFBConnect = false)
    {
        if (Config.DEBUG) Debug.Log("old" + dataForClubs["old"]);
        if (Config.DEBUG) Debug.Log("new" + dataForClubs["new"]);
        if (Config.DEBUG) Debug.Log("isFacebookConnect : "+ isFBConnect);
        isFacebookConnect = isFBConnect;
        // Both tokens are read before the overviews are filled, because each overview is handed
        // one of them.
        tokenOld = GameSettings_Slide.loadedToken;
        tokenNew = DataManager.Instance.ApiToken;

        warningText.text = ScriptLocalization.Get("Users/Settings/doubleclub_connect_warning");
        headerText.text = ScriptLocalization.Get("Users/Settings/club_connected_already");
        // The [platform] placeholder takes the account name; with the default empty string it is
        // simply removed.
        headerText.text = headerText.text.Replace("[platform]", userAccount);
     
        if (JsonUtilityFunctions.CheckIfJTokenExists(dataForClubs["old"]))
        {
            
            clubLeft.SetDataForClub(dataForClubs["old"], this, tokenOld);
            userIdOld = dataForClubs["old"]["user_id"].ToObject<long>();
        }
        if (JsonUtilityFunctions.CheckIfJTokenExists(dataForClubs["new"]))
        {
           
            clubRight.SetDataForClub(dataForClubs["new"], this, tokenNew);
            userIdNew = dataForClubs["new"]["user_id"].ToObject<long>();
        }

        // No old entry, or an old entry without a club, leaves nothing to choose, so the new
        // account is picked at once. Example: if old exists but its club is null, clubLeft is
        // still filled, yet the new token is selected.
        if (!JsonUtilityFunctions.CheckIfJTokenExists(dataForClubs["old"]) || !JsonUtilityFunctions.CheckIfJTokenExists(dataForClubs["old"]["club"]))
        {
            if (Config.DEBUG) Debug.Log("NO OLD DATA");
            SelectPlatformToken(tokenNew, userIdNew);
            // This runs as a coroutine on this component, so it only fires while the object stays
            // active.
            StartCoroutine(HideDelayed());
        }
    }

    System.Collections.IEnumerator HideDelayed()
    {
        yield return new WaitForSeconds(0.1f);
        Modal.Instance.Hide();
    }

    /// <summary>
    /// Branches on isFacebookConnect, which Set assigns. Only the Google path uses the token
    /// argument.
    /// </summary>
    public void SelectPlatformToken(string token, long userId)
    {
        if (!isFacebookConnect)
        {
            SelectPlatformTokenGoogle(token, userId);
        }
        else
        {
            SelectPlatformTokenFacebook(token, userId);
        }
        
    }

    public void SelectPlatformTokenFacebook(string token, long userId)
    {
        PageManager.ShowLoadingOverlay(true);
        Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
        // Sends the stored Facebook token and the chosen user id as a string, not the token
        // argument.
        keyValuePairs["facebook_token"] = DataManager.Instance.FacebookToken;
        keyValuePairs["selected_user_id"] = (userId + string.Empty);

        // On reply, the server's token becomes the API token and is saved. The session is then
        // marked disconnected and reconnected, and the current page is kept as the first page
        // after login.
        APICallManager.Instance.Post(keyValuePairs, "user/select-from-double-users-facebook", data =>
        {
            DataManager.Instance.ApiToken = data["data"]["token"].ToObject<string>();
            Connecting_Slide.SaveToken(DataManager.Instance.ApiToken);

            LoginManager.Instance.isConnected = false;
            AppManager.Instance.FirstPageAfterLogin = PageManager.Instance.CurrentPageState;
            LoginManager.Instance.Connect();
            PageManager.HideLoadingOverlay();
            Modal.Instance.Hide();

            // The Facebook completion callback runs last, and only if one is registered.
            if (null != FacebookConnectionSystem.onFacebookDone)
            {
                FacebookConnectionSystem.onFacebookDone();
            }
        }, null);
    }
    

    public void SelectPlatformTokenGoogle(string token, long userId)
    {
        PageManager.ShowLoadingOverlay(true);

        if (Config.DEBUG) Debug.Log("SelectPlatformToken SHOULDNT BE HERE WITH FB: ");

        // Choosing tokenNew discards the old pair; choosing any other token discards the new pair.
        if (token.Equals(tokenNew))
        {
            discardToken = tokenOld;
            discardUserId = userIdOld;
        }
        else
        {
            discardToken = tokenNew;
            discardUserId = userIdNew;
        }

        // If the chosen token is already active, it is only saved as the Google token. Otherwise
        // it replaces the API token, is saved, and the session is flagged to reconnect.
        if (DataManager.Instance.ApiToken.Equals(token))
        {
            GameSettings_Slide.SaveTokenGoogle(token);
            otherUserSelected = false;
        }
        else
        {
            DataManager.Instance.ApiToken = token;
            Connecting_Slide.SaveToken(token);
            GameSettings_Slide.isConnectedGoogle = true;
            LoginManager.Instance.isConnected = false;
            otherUserSelected = true;
        }
        Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
        keyValuePairs["disconnect_token"] = discardToken;
        keyValuePairs["disconnect_user_id"] = (discardUserId + string.Empty);

        // The callback only reconnects, hides the overlay and closes the modal when the other
        // account was chosen.
        APICallManager.Instance.Post(keyValuePairs, "user/select-from-double-users-google", data =>
        {
            if (otherUserSelected)
            {
                AppManager.Instance.FirstPageAfterLogin = PageManager.Instance.CurrentPageState;
                LoginManager.Instance.Connect();
                PageManager.HideLoadingOverlay();
                Modal.Instance.Hide();
            }
        }, null);

    }

}
