/*
 * Edits a pair of club text fields. SetData lays out the modal for the full and short club name or
 * for the stadium and city, setting headers, character limits and starting text. The confirm
 * button or the Enter key runs SubmitData, which validates the input, shows the loading overlay
 * and posts to the matching club endpoint. OnDataSuccess then passes the reply to the change
 * callback. Invalid input only shows an error line inside the modal.
 */
using I2.Loc;
using Newtonsoft.Json.Linq;
using System;
using TMPro;
using UnityEngine;

public class ClubInfoEdit_ModalContent : MonoBehaviour
{
    public TextMeshProUGUI header;
    public TextMeshProUGUI secondaryHeader;
    public MainButton buttonConfirm;
    public MainButton buttonCancel;
    public MainButton buttonClose;
    public TMP_InputField inputField;
    public TMP_InputField secondaryInputField;
    public TextMeshProUGUI errorText;

    /// <summary>
    /// NAME and SHORTNAME share one layout and one endpoint, and CITY and STADIUM share another.
    /// </summary>
    public enum CLUB_INFO_TYPE
    { 
        NAME,
        SHORTNAME,
        CITY,
        STADIUM
    }

    private System.Action<JToken> _OnChange;
    private CLUB_INFO_TYPE _type;

    private void OnEnable() 
    {
        buttonConfirm.ButtonClick = () =>
        {
            SubmitData();
        };
        buttonClose.ButtonClick = () => { Modal.Instance.Hide(); };
        buttonCancel.ButtonClick = () => { Modal.Instance.Hide(); };
    }
    /// <summary>
    /// inputPlaceholder becomes the primary field's starting text and secondary becomes the second
    /// field's. In the stadium layout the primary field holds the stadium and the second holds the
    /// city. Limits are 31 and 14 characters for the name pair and 40 for each stadium field.
    /// </summary>
    public void SetData(Action<JToken> callback, CLUB_INFO_TYPE type, string inputPlaceholder, string secondary = null) 
    {
        _type = type;
        _OnChange = callback;

        switch (_type)
        {
            case CLUB_INFO_TYPE.NAME:
            case CLUB_INFO_TYPE.SHORTNAME:
                header.text = ScriptLocalization.Get("Clubs/Club name");
                inputField.characterLimit = 31;
                inputField.contentType = TMP_InputField.ContentType.Standard;
                inputField.text = inputPlaceholder;
                inputField.ActivateInputField();

                secondaryHeader.gameObject.SetActive(true);
                secondaryHeader.text = ScriptLocalization.Get("Clubs/Short name");
                secondaryInputField.gameObject.SetActive(true);
                secondaryInputField.characterLimit = 14;
                secondaryInputField.contentType = TMP_InputField.ContentType.Standard;
                secondaryInputField.text = secondary;
                secondaryInputField.ActivateInputField();
                break;
            case CLUB_INFO_TYPE.CITY:
            case CLUB_INFO_TYPE.STADIUM:
                header.text = ScriptLocalization.Get("Clubs/Stadiums/stadium");
                inputField.characterLimit = 40;
                inputField.text = inputPlaceholder;
                inputField.contentType = TMP_InputField.ContentType.Standard;
                inputField.ActivateInputField();

                secondaryHeader.gameObject.SetActive(true);
                secondaryHeader.text = ScriptLocalization.Get("Clubs/City");
                secondaryInputField.gameObject.SetActive(true);
                secondaryInputField.characterLimit = 40;
                secondaryInputField.contentType = TMP_InputField.ContentType.Standard;
                secondaryInputField.text = secondary;
                secondaryInputField.ActivateInputField();
                break;
            // Any other value only clears the header and leaves both fields as they were.
            default:
                header.text = string.Empty;
                break;
        }
        buttonConfirm.SetLabel(I2.Loc.ScriptLocalization.Get("Misc/Buttons/Confirm"));
    }
    /// <summary>
    /// Takes one of three paths: both fields visible, only the primary field visible, or blank
    /// input, which shows the error.
    /// </summary>
    private void SubmitData() 
    {
        errorText.gameObject.SetActive(false);
        // Blankness is tested on trimmed text but length on raw text. So " a" passes both checks,
        // while "a" fails the two-character rule.
        if(secondaryInputField.gameObject.activeSelf && inputField.text.Trim() != string.Empty && secondaryInputField.text.Trim() != string.Empty) 
        {
            if (inputField.text.Length > 1 && secondaryInputField.text.Length > 1)
            {
                // The overlay stays up until OnDataSuccess hides it.
                PageManager.ShowLoadingOverlay(true);

                System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();
                // The club id comes from DataManager's CLUBID, not from the caller.
                parameters["club_id"] = DataManager.Instance.CLUBID.ToString();

                switch (_type)
                {
                    case CLUB_INFO_TYPE.NAME:
                    case CLUB_INFO_TYPE.SHORTNAME:
                        // First letters are capitalised only on this path; the single-field path
                        // below sends text as typed.
                        parameters["name"] = inputField.text.FirstCharToUpper();
                        parameters["name_medium"] = secondaryInputField.text.FirstCharToUpper();

                        APICallManager.Instance.Post(parameters, "club/set-name", OnDataSuccess);
                        break;
                    case CLUB_INFO_TYPE.CITY:
                    case CLUB_INFO_TYPE.STADIUM:
                        parameters["city"] = secondaryInputField.text.FirstCharToUpper();
                        parameters["stadium"] = inputField.text.FirstCharToUpper();

                        APICallManager.Instance.Post(parameters, "club/set-stadium-name", OnDataSuccess);
                        break;
                    default:
                        break;
                }
            }
            else 
            {
                errorText.gameObject.SetActive(true);
                errorText.text = "minimum 2 characters";
                // The message is fixed English text shown in the configured red.
                errorText.color = ConfigManager.Instance.colorConfig.redPositionColor;
            }
        }
        else if(!secondaryInputField.gameObject.activeSelf && inputField.text.Trim() != string.Empty) 
        {
            if (inputField.text.Length > 1)
            {
                PageManager.ShowLoadingOverlay(true);

                System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();
                parameters["club_id"] = DataManager.Instance.CLUBID.ToString();

                switch (_type)
                {
                    case CLUB_INFO_TYPE.NAME:
                    case CLUB_INFO_TYPE.SHORTNAME:
                        parameters["name"] = inputField.text;
                        parameters["name_medium"] = secondaryInputField.text;

                        APICallManager.Instance.Post(parameters, "club/set-name", OnDataSuccess);
                        break;
                    case CLUB_INFO_TYPE.CITY:
                        parameters["city"] = inputField.text;

                        APICallManager.Instance.Post(parameters, "club/set-city", OnDataSuccess);
                        break;
                    case CLUB_INFO_TYPE.STADIUM:
                        parameters["stadium"] = inputField.text;

                        APICallManager.Instance.Post(parameters, "club/set-stadium-name", OnDataSuccess);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                errorText.gameObject.SetActive(true);
                errorText.text = "minimum 2 characters";
                errorText.color = ConfigManager.Instance.colorConfig.redPositionColor;
            }
            
        }
        else
        {
            // Reached when a required field is blank or only whitespace.
            errorText.gameObject.SetActive(true);
            errorText.text = "minimum 2 characters";
            errorText.color = ConfigManager.Instance.colorConfig.redPositionColor;
        }
            
    }
    /// <summary>
    /// The loading overlay is hidden and the modal closes on any response; the change callback
    /// runs only on success.
    /// </summary>
    private void OnDataSuccess(JObject data) 
    {
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            // _OnChange receives the whole reply object.
            _OnChange(data);
        }
        PageManager.HideLoadingOverlay();
        Modal.Instance.Hide();
    }
    /// <summary>
    /// GetKeyDown is true only on the frame a key goes down, so holding Enter submits once per
    /// press.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
        {
            SubmitData();
        }
    }
}
