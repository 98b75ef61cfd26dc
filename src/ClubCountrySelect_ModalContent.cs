/*
 * Shows a country picker in the shared modal, with one button per country code and the current
 * pick held in chosenCountry. With SetData, a click only marks a country, and a confirm button
 * posts it to club/set-country; the reply then reaches the JToken callback. With
 * SetDataCountryCode, a click hands the code to the string callback and closes the modal at once.
 * Both setups refresh the modal canvas now and again shortly after.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;
using TMPro;
using UnityEngine;
using static ConfigManager;

public class ClubCountrySelect_ModalContent : MonoBehaviour
{
    public CountrySelector selector;
    public MainButton confirm;
    public MainButton confirmPro;
    public TextMeshProUGUI header;

    public CountrySelecterButton countryButton;
    public Transform buttonHolder;
    public RectTransform background;

    [Header("close")]
    public MainButton close;
    public MainButton cancel;

    private List<ClubCreateScrollerData> _countriesData = new List<ClubCreateScrollerData>();
    /// <summary>
    /// Holds every button built by either setup method, so SetCountry can recolour the whole list
    /// on each click.
    /// </summary>
    private List<CountrySelecterButton> buttonsList = new List<CountrySelecterButton>();

    /// <summary>
    /// Starts as the current country, so confirming without a click submits the unchanged country.
    /// </summary>
    private string chosenCountry;

    private Action<JToken> _callback;
    private Action<string> _callbackString;
    /// <summary>
    /// Buttons are added to buttonsList and buttonHolder and never cleared, so call only one setup
    /// method, once per modal instance.
    /// </summary>
    public void SetData(List<string> countries, Club club, Action<JToken> callback, int price)
    {
        chosenCountry = club.country;
        for (int i = 0; i < countries.Count; i++)
        {
            CountrySelecterButton t = Instantiate(countryButton);
            t.transform.SetParent(buttonHolder, false);

            // c and t are new on each pass, so each click lambda acts on its own button and code.
            string c = countries[i];
            t.Set(c);
            t.SetSelected(c.Equals(club.country));
            t.mainButton.ButtonClick = () =>
            {
                t.SetSelected(true);
                SetCountry(c);
            };
            buttonsList.Add(t);
        }
        _callback = callback;
        header.text = ScriptLocalization.Get("Clubs/Select club country");
        // A negative price shows neither confirm button, only close and cancel. Zero shows the
        // plain confirm, and a price of 50 shows confirmPro labelled with 50.
        if (price >= 0)
        {
            if (price > 0)
            {
                confirmPro.gameObject.SetActive(true);
                confirmPro.SetLabelPro(price, string.Empty);
                confirmPro.ButtonClick = () => { SubmitData(); };
            }
            else
            {
                confirm.gameObject.SetActive(true);
                confirm.ButtonClick = () => { SubmitData(); };
            }
        }
        close.ButtonClick = () => { Modal.Instance.Hide(); };
        cancel.ButtonClick = () => { Modal.Instance.Hide(); };
        Modal.Instance.RestartOwnCanvas();
        StartCoroutine(ResestCanvas());
    }
    /// <summary>
    /// There is no confirm step here, so confirm and cancel are hidden and the background loses 100
    /// units of height, e.g. 600 becomes 500.
    /// </summary>
    public void SetDataCountryCode(List<string> countries, string current, Action<string> callback)
    {
        _callbackString = callback;
        chosenCountry = current;
        header.text = ScriptLocalization.Get("Clubs/Select club country");
        for (int i = 0; i < countries.Count; i++)
        {
            CountrySelecterButton t = Instantiate(countryButton);
            t.transform.SetParent(buttonHolder, false);
            
            string c = countries[i];
            t.Set(c);
            t.SetSelected(c.Equals(current));
            t.mainButton.ButtonClick = () =>
            {
                t.SetSelected(true);
                SetCountry(c);
                _callbackString(chosenCountry);
                Modal.Instance.Hide();
            };
            buttonsList.Add(t);
        }
        background.sizeDelta = new Vector2(background.sizeDelta.x, background.sizeDelta.y - 100);
        confirm.gameObject.SetActive(false);
        cancel.gameObject.SetActive(false);
        close.ButtonClick = () => { Modal.Instance.Hide(); };
        Modal.Instance.RestartOwnCanvas();
        StartCoroutine(ResestCanvas());
    }
    /// <summary>
    /// Repeats the canvas refresh after 0.2 seconds of scaled time, following the direct call in
    /// the setup method.
    /// </summary>
    IEnumerator ResestCanvas() 
    {
        yield return new WaitForSeconds(0.2f);
        Modal.Instance.RestartOwnCanvas();
        yield return null;
    }

    /// <summary>
    /// Colours Blue the button whose countryCode exactly equals the argument, case included, and
    /// every other button Green.
    /// </summary>
    private void SetCountry(string countryCode)
    {
        chosenCountry = countryCode;

        foreach (CountrySelecterButton b in buttonsList)
        {
            if (!b.countryCode.Equals(countryCode))
            {
                b.mainButton.ButtonColor = MainButton.ButtonColors.Green;
            }
            else
            {
                b.mainButton.ButtonColor = MainButton.ButtonColors.Blue;
            }
        }
    }
    private void SubmitData()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // Sent in lower case, e.g. a chosen "ES" is posted as "es".
        parameters["country"] = chosenCountry.ToLower();

        APICallManager.Instance.Post(parameters, "club/set-country", OnDataSuccess, OnFail);
    }

    /// <summary>
    /// The modal hides on every reply. The callback runs only when there is no error and data.club
    /// exists; an error logs only for country_does_not_exist.
    /// </summary>
    private void OnDataSuccess(JObject data) 
    {
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            if (data["error"].ToObject<string>() == "country_does_not_exist")
            {
                Debug.Log("counrty does not exist");
            }
        }
        else if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["club"]))
        {
            _callback(data);
        }
        Modal.Instance.Hide();
    }

    private void OnFail(string error)
    {
        Modal.Instance.Hide();
    }
}
