/*
 * Error modal that hides the loading overlay and shows the given message, or a localized
 * no-connection text when the message is null or empty. It wires the close button to hide the
 * modal, first opening the next-match page when addRedirect is true.
 */
using UnityEngine;
using TMPro;
using I2.Loc;

public class DataError_MoadalContent : MonoBehaviour
{
    public MainButton buttonClose;
    public TextMeshProUGUI errorMsg;

    public void SetErrorMessge(string message, bool addRedirect = false) {
        PageManager.HideLoadingOverlay();
        if (!string.IsNullOrEmpty(message))
        {
            errorMsg.text = message;
        }
        else
        {
            errorMsg.text = ScriptLocalization.Get("Game/Error/No Connection") + "\n" + ScriptLocalization.Get("Game/Error/An Error occured when loading");
        }

        buttonClose.ButtonClick = delegate
        {
            if(addRedirect)
            {
                PageManager.Instance.ShowPage(PageState.Page_Next_Match, true);
            }
            Modal.Instance.Hide(); 
        };
    }

}
