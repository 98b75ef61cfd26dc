/*
 * Exit prompt whose exit button quits the application, while cancel and close only hide the modal.
 */
using UnityEngine;
using TMPro;
using I2.Loc;

public class ExitApp_ModalContent : MonoBehaviour {
    public TextMeshProUGUI textLabel;
    public MainButton exitBtn;
    public MainButton cancelBtn;
    public MainButton buttonClose;

    public void SetModal()
    {
        // Replaces the [game] placeholder in the label's current text with the configured game
        // name; after the first call no placeholder is left to replace.
        textLabel.text = textLabel.text.Replace("[game]", Config.GAME_NAME);

        exitBtn.ButtonClick = delegate
        {
            Application.Quit();
        };

        cancelBtn.ButtonClick = delegate
        {
            Modal.Instance.Hide();
        };

        buttonClose.ButtonClick = delegate
        {
            Modal.Instance.Hide();
        };
    }

}
