/*
 * Confirmation modal that shows a localized message with Confirm and Cancel, or uses SetData to
 * ask the user to close or restart their account. For close and restart, confirming posts to the
 * user deletion endpoint. On success, OnDataSuccess swaps the message, hides the close button,
 * wipes stored preferences, the data and login managers and any Google Play Games or Facebook
 * session, and sets clubClosed so the same confirm button now quits the application. Any response
 * that does not complete a close or restart just hides the modal.
 */
using UnityEngine;
using TMPro;
using I2.Loc;
using DraroLin;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

public class ConfirmModal_ModalContent : MonoBehaviour
{
    public TextMeshProUGUI mainLabel;
    public TextMeshProUGUI buttonLabel;
    public TextMeshProUGUI cancelLabel;
    public MainButton confirmButton;
    public MainButton cancelButton;
    public MainButton closeButton;
    /// <summary>
    /// Set once a close or restart succeeds. From then on the confirm button quits the app, and
    /// OnDataSuccess leaves the modal open.
    /// </summary>
    bool clubClosed;
    confirmType confirmEnumUsed;

    /// <summary>
    /// Endpoint posted by ConfirmSelection; only the close and restart branches of SetData assign
    /// it.
    /// </summary>
    string callString = string.Empty;

    public enum confirmType { close, restart, generic };

    /// <summary>
    /// msg is a localization key, not display text. Cancel and close both only hide the modal; the
    /// confirm button gets its action from SetData, not here.
    /// </summary>
    public void SetContent(string msg)
    {
        mainLabel.text = ScriptLocalization.Get(msg);
        buttonLabel.text = ScriptLocalization.Get("Misc/Buttons/Confirm");

        cancelButton.gameObject.SetActive(true);
        cancelLabel.text = ScriptLocalization.Get("Misc/Buttons/Cancel");
        cancelButton.ButtonClick = delegate
        {
            Modal.Instance.Hide();
        };
        closeButton.ButtonClick = delegate
        {
            Modal.Instance.Hide();
        };

    }

    public void SetData(confirmType typeOfConfirm)
    {
        // The delegate reads clubClosed at click time. Before a successful request it posts the
        // request; after one it quits the application.
        confirmButton.ButtonClick = delegate
        {
            if (clubClosed)
            {
                Application.Quit();
            }
            else
            {
                ConfirmSelection();
            }
        };
        closeButton.ButtonClick = delegate
        {
            Modal.Instance.Hide();
        };

        confirmEnumUsed = typeOfConfirm;
        if (confirmEnumUsed == confirmType.close)
        {
            // Both destructive types switch on useConfirm, and OnDataSuccess switches it off again
            // once the request succeeds.
            confirmButton.useConfirm = true;
            callString = "user/delete-user";
            mainLabel.text = ScriptLocalization.Get("Users/confirm_closeaccount") + string.Empty;
            buttonLabel.text = ScriptLocalization.Get("Misc/Buttons/Okay") + string.Empty;
        }
        else if(confirmEnumUsed == confirmType.restart)
        {
            confirmButton.useConfirm = true;
            callString = "user/delete-user";
            mainLabel.text = ScriptLocalization.Get("Users/confirm_restartaccount") + string.Empty;
            buttonLabel.text = ScriptLocalization.Get("Misc/Buttons/Okay") + string.Empty;
        }
    }

    void OnDataSuccess(JObject data)
    {
        // No error token means success. Close and restart then take the same steps and differ only
        // in the message shown.
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) == false)
        {
            if (confirmEnumUsed == confirmType.close)
            {
                confirmButton.useConfirm = false;
                confirmButton.cancelResetTimer = true;

                confirmButton.ShowDefaultBackground();
                // With the close button hidden and clubClosed set, quitting through the confirm
                // button is the only way out once the session data is wiped.
                closeButton.gameObject.SetActive(false);

                clubClosed = true;
                mainLabel.text = ScriptLocalization.Get("Users/account_closed") + string.Empty;

                DataManager.Instance.ApiToken = string.Empty;

                ClearTokensAndData();
            }
            else if(confirmEnumUsed == confirmType.restart)
            {
                confirmButton.useConfirm = false;
                confirmButton.cancelResetTimer = true;

                confirmButton.ShowDefaultBackground();
                closeButton.gameObject.SetActive(false);

                clubClosed = true;
                mainLabel.text = ScriptLocalization.Get("Users/account_restarted") + string.Empty;

                DataManager.Instance.ApiToken = string.Empty;

                ClearTokensAndData();
            }
        }


        // Also reached on error, when clubClosed is still false, so the modal closes without
        // changing anything.
        if (!clubClosed)
        {
            Modal.Instance.Hide();
        }

    }

    /// <summary>
    /// Deletes every PlayerPrefs key and resets the data and login singletons. It signs out of
    /// Google Play Games only when that is available and authenticated, and disconnects Facebook
    /// only when it is both connected and logged in.
    /// </summary>
    void ClearTokensAndData()
    {
        PlayerPrefs.DeleteAll();
        DataManager.Instance.ResetDataManagerInstance();
        LoginManager.Instance.ResetLoginManager();
        if (GooglePlayGames.IsAvailable)
        {
            if (GooglePlayGames.Instance.IsAuthenticated)
            {
                GooglePlayGames.Instance.Token = string.Empty;
                GooglePlayGames.Instance.SetNotAuthenticated();
                GooglePlayGames.Instance.SaveToken(string.Empty);
            }
        }

        if (DataManager.Instance.FacebookIsConnected && DataManager.Instance.FacebookIsLoggedIn)
        {
            FacebookConnectionSystem.FacebookDisconnect();
        }
    }

    void ConfirmSelection()
    {
        // Posts an empty parameter set to callString; OnDataSuccess handles the reply.
        Dictionary<string, string> _params = new Dictionary<string, string>();

        APICallManager.Instance.Post(_params, callString, OnDataSuccess);
    }


}
