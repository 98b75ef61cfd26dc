/*
 * Shows one country, or the global entry, on a list button. Set stores the given code and fills
 * the label and flag from localization and the flag config. An empty code or "world" instead gets
 * the global label and icon at 40 by 40. SetSelected turns the wrapped button blue when selected
 * and green otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

public class CountrySelecterButton : MonoBehaviour
{
    public MainButton mainButton;
    public Image background;
    public TextMeshProUGUI countryNameLabel;
    public Image flag;
    public Sprite globalIcon;
    public string countryCode;

    public void Set(string countrySuffix)
    {
        countryCode = countrySuffix;

        // Both the empty string and "world" count as the global choice, but countryCode keeps
        // whichever value was passed.
        if (countrySuffix != string.Empty && countrySuffix != "world")
        {
            countryNameLabel.text = LocalizeHelper.CountryName(countrySuffix);
            flag.sprite = ConfigManager.Instance.flagConfig.GetFlagSprite(countrySuffix);
        }
        else
        {
            countryNameLabel.text = ScriptLocalization.Get("Clubs/Global");
            flag.sprite = globalIcon;
            flag.rectTransform.sizeDelta = new Vector2(40, 40);
        }
    }

    public void SetSelected(bool selected)
    {
        if (selected)
        {
            mainButton.ButtonColor = MainButton.ButtonColors.Blue;
        }
        else
        {
            mainButton.ButtonColor = MainButton.ButtonColors.Green;
        }
    }
}
