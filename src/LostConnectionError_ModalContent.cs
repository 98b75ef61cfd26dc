using TMPro;
using UnityEngine;

/// <summary>
/// Lost Connection Modal.
/// </summary>
// ReSharper disable once CheckNamespace
public class LostConnectionError_ModalContent : MonoBehaviour
{
    // ************ CLASS VARIABLES ************ //
    /// <summary>
    /// Close button.
    /// </summary>
    public MainButton buttonClose;

    /// <summary>
    /// Error message.
    /// </summary>
    public TextMeshProUGUI errorMsg;

    // ************ UNITY METHODS ************ //



    public void SetErrorMessge(string message)
    {
        // An empty or null message keeps the default text from the prefab.
        if (!string.IsNullOrEmpty(message))
        {
            errorMsg.text = message;
        }
    }

    /// <summary>
    /// Any loading overlay is cleared as soon as this modal is created, so it does not cover the
    /// error.
    /// </summary>
    private void Awake()
    {
        PageManager.HideLoadingOverlay();

        buttonClose.ButtonClick = () => Modal.Instance.Hide();
    }
}
