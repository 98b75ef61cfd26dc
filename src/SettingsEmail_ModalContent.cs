using UnityEngine;
using TMPro;
using I2.Loc;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// Modal for changing email
/// </summary>
public class SettingsEmail_ModalContent : MonoBehaviour
{
    /// <summary>
    /// button to confirm an email change
    /// </summary>
    public MainButton buttonConfirm;
    /// <summary>
    /// button to close modal without changing the email
    /// </summary>
    public MainButton buttonCancel;
    public TextMeshProUGUI header;
    /// <summary>
    /// input field for the new email
    /// </summary>
    public TMP_InputField inputField;

    /// <summary>
    /// The email shown when the dialog opened, used to tell whether the input changed.
    /// </summary>
    string previousEmailInput;

    public System.Action OnEmailChanged;

    /// <summary>
    /// Set default states and button functions
    /// </summary>
    private void OnEnable()
    {
        buttonConfirm.ButtonClick = () =>
        {
            SubmitData();
        };
        buttonCancel.ButtonClick = () =>
        {
            Modal.Instance.Hide();
        };
    }

    public void SetData(string savedEmail)
    {
        header.text = ScriptLocalization.Get("Users/Settings/Edit");
        buttonConfirm.SetLabel(ScriptLocalization.Get("Misc/Buttons/Confirm"));

        previousEmailInput = savedEmail;

        inputField.text = savedEmail;
        inputField.ActivateInputField();
    }

    /// <summary>
    /// Runs the callback only when the response has no error, like the name and nationality
    /// dialogs.
    /// </summary>
    void OnDataSuccess(JObject data)
    {
        
        if (OnEmailChanged != null && !JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            OnEmailChanged();
        }
        PageManager.HideLoadingOverlay();
        Modal.Instance.Hide();
    }

    private void SubmitData()
    {
        // Only an empty input counts as blank here; whitespace is sent as is.
        if (inputField.text != previousEmailInput && inputField.text != string.Empty)
        {
            PageManager.ShowLoadingOverlay(true);
            Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
            keyValuePairs["email"] = inputField.text;
            APICallManager.Instance.Post(keyValuePairs, "user/set-user-email", OnDataSuccess, null);
        }
        else
        {
            Modal.Instance.Hide();
        }

    }

    /// <summary>
    /// Pressing Enter calls SubmitData once per key press.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
        {
            SubmitData();
        }
    }
}
