/*
 * Fills one scroller row with up to two language choices, each shown as a flag sprite and a
 * display name. Set calls setButton for each non-null side and hides the right button when there
 * is no second language. setButton activates the button, takes the flag from the flag config by
 * country, passes the name through RTL fixing, and colours the button blue when its suffix matches
 * the selected language or green otherwise.
 */
using EnhancedUI.EnhancedScroller;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LanguageButton : EnhancedScrollerCellView {
    public MainButton buttonLeft;
    public MainButton buttonRight;
    public Image flagLeft;
    public Image flagRight;
    public TextMeshProUGUI countryNameLeft;
    public TextMeshProUGUI countryNameRight;

    public void Set(LocalizeHelper.Language languageLeft, LocalizeHelper.Language languageRight, string selectedLanguage) {
        
        //Setting left language into the button
        if (languageLeft != null) {
            setButton(languageLeft, selectedLanguage, buttonLeft, flagLeft, countryNameLeft);        
        }

        //Setting right language into the button
        if (languageRight != null) {
            setButton(languageRight, selectedLanguage, buttonRight, flagRight, countryNameRight);
        } else {
            // EnhancedScroller reuses cell views, so the right button is hidden explicitly in case
            // this view showed a language on an earlier row.
            this.buttonRight.gameObject.SetActive(false);
        }
        
    }

    public void setButton(LocalizeHelper.Language language, string selectedLanguage, MainButton button, Image flag, TextMeshProUGUI text) {
        
        // Reactivates the button, which an earlier use of this recycled view may have hidden.
        button.gameObject.SetActive(true);
        
        //Setting flag sprite
        flag.sprite = ConfigManager.Instance.flagConfig.GetFlagSprite(language.country);
        
        //Setting name
        text.text = LocalizationManager.FixRTL_IfNeeded(language.name);

        //if this country selected then set blue, else, green
        if (language.suffix.Equals(selectedLanguage)) {
            SetSelected(true, button);
        } else {
            // Green is set explicitly so a reused view does not keep the blue colour from a
            // previously selected language.
            button.ButtonColor = MainButton.ButtonColors.Green;
        }
        
    }

    public void SetSelected(bool selected, MainButton button) {
        if (selected) {
            button.ButtonColor = MainButton.ButtonColors.Blue;
        } else {
            button.ButtonColor = MainButton.ButtonColors.Green;
        }
    }
}
