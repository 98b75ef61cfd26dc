/*
 * Confirms a club change. OnEnable wires both confirm buttons to run OnChangeClub, if it is set,
 * and then hide the modal; close and cancel only hide it. Set shows one of the two confirm
 * buttons, depending on whether the change costs anything.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

/// <summary>
/// Modal for changing club
/// </summary>
public class SettingsChangeClub_ModalContent : MonoBehaviour
{
    public TextMeshProUGUI labelPrice;
    public TextMeshProUGUI infoText;
    /// <summary>
    /// buttons to confirm a club change
    /// </summary>
    public MainButton buttonConfirmFree;
    public MainButton buttonConfirmPro;
    public MainButton buttonClose;
    public MainButton buttonCancel;

    public System.Action OnChangeClub;

    /// <summary>
    /// Set default states and button functions
    /// </summary>
    private void OnEnable()
    {
        infoText.text= ScriptLocalization.Get("Users/confirm_franchise_change");
        // Handlers are assigned with =, so each enable replaces the ones set before.
        buttonConfirmFree.ButtonClick = () =>
        {
            if (OnChangeClub != null)
            {
                OnChangeClub.Invoke();
            }

            Modal.Instance.Hide();
        };

        buttonConfirmPro.ButtonClick = () =>
        {
            if (OnChangeClub != null)
            {
                OnChangeClub.Invoke();
            }

            Modal.Instance.Hide();
        };

        buttonClose.ButtonClick = () =>
        {
            Modal.Instance.Hide();
        };

        buttonCancel.ButtonClick = () =>
        {
            Modal.Instance.Hide();
        };
    }

    public void Set(int price, int days)
    {
        // A zero price shows the free button; any other price shows the paid button and its price
        // label.
        if (price == 0)
        {
            buttonConfirmPro.gameObject.SetActive(false);
            buttonConfirmFree.gameObject.SetActive(true);
            buttonConfirmFree.SetLabel(ScriptLocalization.Get("Misc/Buttons/Confirm"));
        }
        else
        {
            buttonConfirmPro.gameObject.SetActive(true);
            buttonConfirmFree.gameObject.SetActive(false);
            buttonConfirmPro.SetLabel(ScriptLocalization.Get("Misc/Buttons/Confirm"));
            // Example: a price of 50 gives "<sprite=12>50". The label is only written for non-zero
            // prices.
            labelPrice.text = "<sprite=12>" + price;
            
        }
        
    }
}
