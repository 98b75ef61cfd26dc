/*
 * Picks a nationality. Set asks the scroller controller to build the flag grid, and its cells call
 * SetNationality with the tapped country id. SetNationality posts the id and remembers it. The
 * reply handler applies it locally, plays a save sound and raises OnNationalityChange only when
 * the reply has no error field. The overlay and modal close either way.
 */
using UnityEngine;
using TMPro;
using I2.Loc;
using System;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Modal for changing nationality
/// </summary>
public class SettingsChangeNationality_ModalContent : MonoBehaviour
{
    public SettingsNationalityScrollerController scrollerController;

    public MainButton closeButton;
    public TextMeshProUGUI header;
    public Action OnNationalityChange;

    private string newCountryId;
    
    private void OnEnable()
    {
        closeButton.ButtonClick = () =>
        {
            Modal.Instance.Hide();
        };

    }


    public void Set()
    {
        scrollerController.FillFlagList();
    }

    public void SetNationality(string countryID)
    {
        PageManager.ShowLoadingOverlay(true);
        // Kept in a field so the reply handler applies the same id that was sent.
        newCountryId = countryID;

        System.Collections.Generic.Dictionary<string, string> values = new System.Collections.Generic.Dictionary<string, string>();
        values["country"] = countryID;
        APICallManager.Instance.Post(values, "user/set-user-country", OnDataSuccess, null);
    }

    void OnDataSuccess(Newtonsoft.Json.Linq.JObject data)
    {
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            DataManager.Instance.SetNationality(newCountryId);
            ConfigManager.Instance.soundConfig.generalChangesMadeSaved.Play();
            if (OnNationalityChange!=null)
            {
                OnNationalityChange();
            }
        }
        PageManager.HideLoadingOverlay();
        Modal.Instance.Hide();
    }
}
