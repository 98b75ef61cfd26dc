using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the chosen country (flag and name) in the club creation steps. A tap opens the country
/// picker modal; the picked code is shown and handed to the callback given to SetCountry.
/// </summary>
public class CountrySelector : MonoBehaviour
{
    public Image flag;
    public TextMeshProUGUI countryNameLabel;
    public MainButton changeCountryButton;

    private List<string> _countries = new List<string>();
    private string _chosenCountry;
    private Action<string> _onCountryChosen;

    public void SetCountry(List<string> countries, string chosenCountry, Action<string> onCountryChosen)
    {
        _countries = countries;
        _onCountryChosen = onCountryChosen;
        ShowCountry(chosenCountry);

        changeCountryButton.ButtonClick = () =>
        {
            ConfigManager.Instance.modalConfig.PopClubCountryModal(_countries, _chosenCountry, (string country) =>
            {
                ShowCountry(country);
                if (_onCountryChosen != null)
                {
                    _onCountryChosen(country);
                }
            });
        };
    }

    private void ShowCountry(string countryCode)
    {
        _chosenCountry = countryCode;
        if (string.IsNullOrEmpty(countryCode))
        {
            countryNameLabel.text = string.Empty;
            return;
        }
        countryNameLabel.text = LocalizeHelper.CountryName(countryCode);
        flag.sprite = ConfigManager.Instance.flagConfig.GetFlagSprite(countryCode);
    }
}
