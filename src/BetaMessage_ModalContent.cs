/*
 * Shows a fixed beta notice with an empty header. Awake sets the text and makes the close button
 * hide the shared modal.
 */
using UnityEngine;
using TMPro;

public class BetaMessage_ModalContent : MonoBehaviour
{
    public TextMeshProUGUI allTextHolder;
    public TextMeshProUGUI headerText;
    public MainButton closeButton;

    void Awake()
    {
        closeButton.ButtonClick = () =>
        {
            Modal.Instance.Hide();
        };
        Set();
    }

    public void Set()
    {
        headerText.text = string.Empty;
        allTextHolder.text = "Pro 11 is currently in beta. We hope you enjoy playing and will help see this game get much better over the next months. If you have any issues please send a screenshot and explanation to support@game-studio.example.";
    }
}
