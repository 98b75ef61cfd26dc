/*
 * Turns pointer input into a button press that can need a second tap to confirm. A first
 * RunConfirm on a confirm button flips the graphic to an orange sprite with a localized Confirm
 * label and arms a 15 s timeout; a second fires ButtonClick and restores the default look a second
 * later, while the timeout reverts it and raises OnConfirmCancelled. The confirmOn,
 * buttonCurrentlyAnimating and cooldown flags are shared by these paths and gate RunConfirm. Price
 * setters decide whether confirmation is needed, and ButtonColor maps an enum to sprites from
 * ConfigManager's color config.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    [System.Serializable()]
    public enum ButtonColors{
        Black,
        Blue,
        Green,
        Grey,
        Orange,
        White,
        Yellow,
        Red,
        GreenActive,
        GreenHighlight,
        OrangeActive,
        BlueActive
    }
    
    /// <summary>
    /// Filled only by the ButtonColor setter, so SetButtonBackground and GetBackgroundColor need
    /// that setter to have run first.
    /// </summary>
    private ColorConfig colorConfig;

    [Header("Elements")]
    public TextMeshProUGUI labelText;
    public TextMeshProUGUI labelTextCurrency;
    public GameObject buttonGraphics;
    /// <summary>
    /// Label text saved just before the Confirm text replaces it, written back when the confirm
    /// state ends.
    /// </summary>
    string textHolder;
    
    public delegate void ButtonClickEvent();
    public ButtonClickEvent ButtonClick;
    public System.Action OnConfirmTriggered;
    public System.Action OnConfirmCancelled;
    /// <summary>
    /// Currency background sprite saved while the special confirm mode paints it orange;
    /// CancelConfirmAnimation puts it back.
    /// </summary>
    Sprite SpecialSavedBrianSprite; 

    private bool isInteractable = true;

    public bool IsInteractable
    {
        get { return isInteractable; }
        set { isInteractable = value; }
    }

    [Header("Settings")]
    public bool useConfirm;
    public bool SpecialBrianConfirmMode;

    [Header("Visuals")]
    public bool useTweenOnPress = true;
    [SerializeField]
    private ButtonColors _buttonColor = ButtonColors.Green;
    /// <summary>
    /// Setting this reloads colorConfig from ConfigManager and reapplies the background sprite at
    /// once.
    /// </summary>
    public ButtonColors ButtonColor { get { return _buttonColor; } set { _buttonColor = value; colorConfig = ConfigManager.Instance.colorConfig; SetButtonBackground(); } }

    [Header("If Pro Button...")]
    public bool isProButton;
    public bool showAsCash;
    public Image mainBacgroundComponent;
    public Image currencyBackgroundComponent;

    public bool playSound = true;

    bool confirmOn;
    /// <summary>
    /// Blocks RunConfirm during every flip and during the reset after a confirmed press.
    /// </summary>
    bool buttonCurrentlyAnimating;
    public bool useSubmitCooldown = true;
    bool submitCooldownOn;
    /// <summary>
    /// Set when a press starts inside the submit cooldown; RunConfirm stays blocked until a later
    /// press starts outside it or the button is re-enabled.
    /// </summary>
    private bool buttonPressedDuringCooldown;
    IEnumerator coroutineConfirmTimeOut;
    IEnumerator coroutineConfirmPressedResetTimer;

    //Animation:
    //    non-confirm 
    //            button pressed -> *submit*
    //    confirm
    //            button pressed -> confirmation animation -> *submit*
    //    auto-dismissed confirm 
    //            button pressed -> confirm animation -> time-out -> dismissal animation 
    //    confirm cancelled 
    //            button cancelled -> dismissal animation

    private const float CONFIRM_TIME_OUT = 15f;
    private const float CONFIRM_COOLDOWN = 1f;
    private const float SUBMIT_COOLDOWN = 0.5f;
    /// <summary>
    /// Pro prices from 100 up need confirmation; with the cash minimum at 0, every cash price of
    /// zero or more does.
    /// </summary>
    private const int MIN_PRO_PRICE_FOR_CONFIRM = 100;
    private const int MIN_CASH_PRICE_FOR_CONFIRM = 0;

    //hacks
    public System.Action OnFlipToConfirm;
    /// <summary>
    /// Both flip callbacks run at the flip midpoint, while the graphic is scaled flat.
    /// </summary>
    public System.Action OnFlipFromConfirm;
    /// <summary>
    /// When true, ShowDefaultBackground first stops any pending post-confirm reset.
    /// </summary>
    public bool cancelResetTimer;

    public void OnPointerDown(PointerEventData ped)
    {
        if (isInteractable)
        {
            // A press during the cooldown gives no tween or sound and only records itself.
            if (submitCooldownOn)
            {
                buttonPressedDuringCooldown = true;
                return;
            }
            else
            {
                buttonPressedDuringCooldown = false;
            }
            if(useTweenOnPress)
            {
                Pro11Helper.ButtonInteractTween(buttonGraphics, true);
            }
            if (playSound)
            {
                if (ConfigManager.Instance != null)
                {
                    ConfigManager.Instance.soundConfig.generalClickOnButtonDown.Play();
                }
            }
        }
    }

    public void OnPointerUp(PointerEventData ped)
    {
        // Release and exit both undo the press tween, so sliding off the button restores it too.
        if (isInteractable && useTweenOnPress)
        {
            Pro11Helper.ButtonInteractTween(buttonGraphics, false);
        };
    }

    public void OnPointerExit(PointerEventData ped)
    {
        if (isInteractable && useTweenOnPress)
        {
            Pro11Helper.ButtonInteractTween(buttonGraphics, false);
        }
    }

    void OnEnable()
    {
        // Coroutines stop when the object is disabled, so an interrupted cooldown could leave
        // these set.
        submitCooldownOn = false;
        buttonPressedDuringCooldown = false;
        if (buttonGraphics != null)
        {
            buttonGraphicsImage = buttonGraphics.GetComponent<Image>();
        }
        // The color in place now is the one ShowDefaultBackground and CancelConfirmAnimation
        // return to.
        defaultButtonColor = ButtonColor;
    }

    void OnDisable()
    {
        // Drops any armed confirm instantly so the button returns in its default look.
        CancelConfirmAnimation(true);
    }

    public void ApplySettingsEditor()
    {

    }

    void SetButtonBackground()
    {
        // Pro buttons paint the main background from ButtonColor and the currency background blue
        // for cash or yellow otherwise; other buttons paint the cached Image.
        if (isProButton)
        {
            if (mainBacgroundComponent != null)
            {
                mainBacgroundComponent.sprite = GetBackgroundColor();
            }
            if (showAsCash)
            {
                if (currencyBackgroundComponent != null)
                {
                    currencyBackgroundComponent.sprite = colorConfig.buttonBlue;
                }
            } else
            {
                if (currencyBackgroundComponent != null)
                {
                    currencyBackgroundComponent.sprite = colorConfig.buttonYellow;
                }
            }
        } else if (buttonGraphicsImage != null)
        {
            buttonGraphicsImage.sprite = GetBackgroundColor();
        }
    }

    Sprite GetBackgroundColor()
    {
        switch (ButtonColor)
        {
            case ButtonColors.Black:
                return colorConfig.buttonBlack;
            case ButtonColors.Blue:
                return colorConfig.buttonBlue;
            case ButtonColors.Green:
                return colorConfig.buttonGreen;
            case ButtonColors.Grey:
                return colorConfig.buttonGrey;
            case ButtonColors.Orange:
                return colorConfig.buttonOrange;
            case ButtonColors.White:
                return colorConfig.buttonWhite;
            case ButtonColors.Yellow:
                return colorConfig.buttonYellow;
            case ButtonColors.Red:
                return colorConfig.buttonRed;
            case ButtonColors.GreenActive:
                return colorConfig.buttonGreenActive;
            case ButtonColors.GreenHighlight:
                return colorConfig.buttonGreenHighlight;
            case ButtonColors.OrangeActive:
                return colorConfig.buttonOrangeActive;
            case ButtonColors.BlueActive:
                return colorConfig.buttonBlueActive;
        }
        // Reached only for a value outside the twelve named members.
        return null;
    }

    public void RunConfirm()
    {
        // Runs only with no flip, cooldown or cooldown press, and either
        // PageManager.IsInstantiated false or no swipe on the current page; the || short-circuits,
        // so Instance is read only when IsInstantiated is true.
        if (!buttonCurrentlyAnimating && !submitCooldownOn && !buttonPressedDuringCooldown && !PageManager.IsInstantiated
             || !buttonCurrentlyAnimating && !submitCooldownOn && !buttonPressedDuringCooldown && !PageManager.Instance.CurrentUI_Page.SwipeInProgress)
        {
            if (useConfirm && !confirmOn)
            {
                buttonCurrentlyAnimating = true;

                if (playSound)
                {
                    if (ConfigManager.Instance != null)
                    {
                        ConfigManager.Instance.soundConfig.generalConfirmButtonAppears.Play();
                    }
                }

                 // Squash Y to 0 in 0.1 s, swap sprite and label while flat, then grow back in 0.2
                 // s.
                 LeanTween.scale(buttonGraphics, new Vector3(1f, 0f, 1f), 0.1f).setEase(LeanTweenType.easeInQuad).onComplete = () => {

                    if(OnFlipToConfirm != null)
                    {
                        OnFlipToConfirm();
                    }

                    if (isProButton)
                    {
                        mainBacgroundComponent.sprite = ConfigManager.Instance.colorConfig.buttonOrange;
                    }
                    else
                    {
                        buttonGraphicsImage.sprite = ConfigManager.Instance.colorConfig.buttonOrange;
                    }
                    if (SpecialBrianConfirmMode)
                    {
                        SpecialSavedBrianSprite = currencyBackgroundComponent.sprite;
                        currencyBackgroundComponent.sprite = ConfigManager.Instance.colorConfig.buttonOrange;
                    }

                    textHolder = labelText.text;
                    labelText.text = I2.Loc.ScriptLocalization.Get("Misc/Buttons/Confirm");

                    LeanTween.scale(buttonGraphics, new Vector3(1f, 1f, 1f), 0.2f).setEase(LeanTweenType.easeOutQuad).onComplete = () =>
                     {
                         buttonCurrentlyAnimating = false;
                     };
                };

                // confirmOn and the 15 s timeout start now, not when the flip ends.
                coroutineConfirmTimeOut = SetTimeout(CancelConfirm, CONFIRM_TIME_OUT);
                StartCoroutine(coroutineConfirmTimeOut);
                confirmOn = true;
            }

            else if (confirmOn)
            {
                // Second call: submits, schedules the reset, and stops the timeout so
                // CancelConfirm does not also run.
                if (ButtonClick != null)
                {
                    ButtonClicked();
                }
                ConfirmPressed();

                StopCoroutine(coroutineConfirmTimeOut);
            }

            else if (!useConfirm && ButtonClick != null)
            {
                ButtonClicked();
            }
        }
    }

    private void ButtonClicked()
    {
        if (playSound)
        {
            if (ConfigManager.Instance != null)
            {
                ConfigManager.Instance.soundConfig.generalClickOnButtonConfirm.Play();
            }
        }

        //prevents doublte clicks immediately
        if (useSubmitCooldown)
        {
            StartCoroutine(StartSubmitCooldown());
        }
        ButtonClick();
    }

    public void ShowDefaultBackground()
    {
        if(cancelResetTimer && coroutineConfirmPressedResetTimer != null)
        {
            StopCoroutine(coroutineConfirmPressedResetTimer);
        }

        buttonCurrentlyAnimating = true;

        LeanTween.scale(buttonGraphics, new Vector3(1f, 0f, 1f), 0.1f).setEase(LeanTweenType.easeInQuad).onComplete = () =>
         {

             if (OnFlipFromConfirm != null)
             {
                 OnFlipFromConfirm();
             }

             // The setter reapplies the default sprite; the saved label returns in the same frame.
             ButtonColor = defaultButtonColor;
             labelText.text = textHolder;

             LeanTween.scale(buttonGraphics, new Vector3(1f, 1f, 1f), 0.2f).setEase(LeanTweenType.easeOutQuad).onComplete = () =>
                {
                    buttonCurrentlyAnimating = false;
                };
         };
    }

    void CancelConfirm()
    {
        confirmOn = false;

        ShowDefaultBackground();

        if (OnConfirmCancelled != null)
        {
            OnConfirmCancelled();
        }
    }

    void ConfirmPressed()
    {
        if (confirmOn)
        {
            confirmOn = false;
            // Stays true until ShowDefaultBackground's flip ends, so RunConfirm is blocked about
            // 1.3 s: 1 s wait, 0.1 s squash, 0.2 s grow.
            buttonCurrentlyAnimating = true;

            coroutineConfirmPressedResetTimer = SetTimeout(ShowDefaultBackground, CONFIRM_COOLDOWN);

            // StartCoroutine needs an active object; when inactive the reset is not scheduled.
            if (gameObject.activeSelf)
            {
                StartCoroutine(coroutineConfirmPressedResetTimer);
            }
        }
    }

    //UI SET
    public void SetLabel(string label)
    {
        labelText.text = label;
    }

    public void SetLabelPro(long price, string prefix = "")
    {
        if (labelTextCurrency == null)
        {
            labelTextCurrency = currencyBackgroundComponent.GetComponentInChildren<TextMeshProUGUI>();
        }

        // Example: 99 submits in one step, 100 needs confirmation.
        if (price >= MIN_PRO_PRICE_FOR_CONFIRM)
        {
            useConfirm = true;
        }
        else
        {
            useConfirm = false;
        }

        // Zero or negative prices give empty price text, though the prefix is still written.
        string proLabel = price <= 0 ? string.Empty : "<sprite=12>" + price + "";
        labelTextCurrency.text = prefix + proLabel;
    }

    public void SetPricePro(long price)
    {
        // Only switches confirmation on; a lower price leaves it as it was.
        if (price >= MIN_PRO_PRICE_FOR_CONFIRM)
        {
            useConfirm = true;
        }
    }

    public void SetLabelCash(long price, string prefix = "")
    {
        if (labelTextCurrency == null)
        {
            labelTextCurrency = currencyBackgroundComponent.GetComponentInChildren<TextMeshProUGUI>();
        }

        if (price >= MIN_CASH_PRICE_FOR_CONFIRM)
        {
            useConfirm = true;
        }
        else
        {
            useConfirm = false;
        }

        // The special mode overrides that rule: confirmation only from 5,000,000 up, so 4,999,999
        // submits in one step.
        if (SpecialBrianConfirmMode)
        {

            if(price >= 5000000)
            {
                useConfirm = true;
            }
            else
            {
                useConfirm = false;
            }
        }

        string moneyLabel = price <= 0 ? string.Empty : "<sprite=3>" + UtilityFunctions.CashToString(price, true, null);
        labelTextCurrency.text = prefix + moneyLabel;
    }
    Image buttonGraphicsImage;

    MainButton.ButtonColors defaultButtonColor;
    public void CancelConfirmAnimation(bool doInstantly = true)
    {
        // Does nothing unless a confirm is armed; both timers stop so neither fires later.
        if (useConfirm && confirmOn)
        {
            if (coroutineConfirmTimeOut != null)
            {
                StopCoroutine(coroutineConfirmTimeOut);
            }
            
            if (coroutineConfirmPressedResetTimer != null)
            {
                StopCoroutine(coroutineConfirmPressedResetTimer);
            }

            if (SpecialBrianConfirmMode && SpecialSavedBrianSprite != null)
                currencyBackgroundComponent.sprite = SpecialSavedBrianSprite;

            // The instant path restores color and label with no flip and raises no
            // OnConfirmCancelled; the other path animates back and raises it.
            if (doInstantly)
            {
                confirmOn = false;
                buttonCurrentlyAnimating = false;
                ButtonColor = defaultButtonColor;
                // textHolder is filled only at the flip midpoint, so it can be null if this runs
                // before the first flip got there; the current text is then kept.
                if(textHolder == null)
                {
                    textHolder = labelText.text;
                }
                labelText.text = textHolder;
            }
            else
            {
                CancelConfirm();
            }
        }
    }

    // Hacky way to replicate same API as setTimeout
    IEnumerator SetTimeout(System.Action fn, float seconds)
    {
        // If the coroutine is stopped or the object disabled before the wait ends, fn is never
        // called.
        yield return new WaitForSeconds(seconds);
        fn();
    }

    IEnumerator StartSubmitCooldown()
    {
        submitCooldownOn = true;
        yield return new WaitForSeconds(SUBMIT_COOLDOWN);
        submitCooldownOn = false;
    }
}
