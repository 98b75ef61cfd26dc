using UnityEngine;
using TMPro;
using I2.Loc;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// Modal for chaning name
/// </summary>
public class SettingsChangeName_ModalContent : MonoBehaviour
{
    /// <summary>
    /// header name
    /// </summary>
    public TextMeshProUGUI header;
    /// <summary>
    /// button to confirm a name change
    /// </summary>
    public MainButton buttonConfirm;
    /// <summary>
    /// button to close modal without changing the name
    /// </summary>
    public MainButton buttonClose;
    /// <summary>
    /// input field for the new name
    /// </summary>
    public TMP_InputField inputField;

    /// <summary>
    /// Called only after the server accepts the new name.
    /// </summary>
    public System.Action OnNameChange;

    /// <summary>
    /// Set default states and button functions
    /// </summary>
    private void OnEnable()
    {
        buttonConfirm.ButtonClick = () =>
        {
            SubmitData();
        };
        buttonClose.ButtonClick = () =>
        {
            Modal.Instance.Hide();
        };
    }


    /// <summary>
    /// Placeholder and locaslizations
    /// </summary>
    public void Set()
    {
        header.text = ScriptLocalization.Get("Users/Edit name");
        buttonConfirm.SetLabel(ScriptLocalization.Get("Misc/Buttons/Confirm"));
        inputField.text = DataManager.Instance.User.managerName;
        inputField.ActivateInputField();
    }

    private void SubmitData()
    {
        // Empty or whitespace-only names and unchanged names close the modal without a request.
        // The name itself is sent untrimmed.
        if (inputField.text != DataManager.Instance.User.managerName && inputField.text.Trim() != string.Empty)
        {
            PageManager.ShowLoadingOverlay(true);
            Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
            keyValuePairs["manager_name"] = inputField.text;
            APICallManager.Instance.Post(keyValuePairs, "user/set-manager-name", OnDataSuccess, null);
        }
        else
        {
            Modal.Instance.Hide();
        }
    }

    void OnDataSuccess(JObject data)
    {
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            // The club copy and the user copy of the manager name are both updated so they stay in
            // step.
            DataManager.Instance.Club.managerName = inputField.text;
            DataManager.Instance.User.SetManagerName(inputField.text);
            if (OnNameChange!=null)
            {
                OnNameChange();
            }
        }

        PageManager.HideLoadingOverlay();
        Modal.Instance.Hide();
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
