using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cash-injection modal: shows free or paid in-game money, timed price-cut or extra-cash offers,
/// and a countdown while the bank is closed.
/// </summary>
public class CashInjection_ModalContent : MonoBehaviour
{
    [Header("API")]
    JObject pricingData;

    [Header("Money Injection Modal")]
    public TextMeshProUGUI amountOfMoney;
    public MainButton buttonFreeInjection;
    public MainButton buttonProInjection;
    public MainButton buttonClose;
    public GameObject moneyInjectionUsed;
    public GameObject explosionHolder;

    [Header("Countdown Timer")]
    public TextMeshProUGUI countdownTimerLabel;
    public TextMeshProUGUI banksAreClosed;
	int timeBeforeCountdownReset;
    long days;
    long hours;
    long minutes;
    long seconds;
    string stringDays;
    string stringHours;
    string stringMinutes;
    string stringSeconds;
    bool cashBought;

    /// <summary>
    /// Amount shown while the injection is used up, in place of the server figure.
    /// </summary>
    const int CASH_FROM_INJECTION = 50000;
    long cashAmount;

    [Header("Discount Objects")]
    public TextMeshProUGUI newPriceLabel;
    public TextMeshProUGUI oldPriceLabel;
    public TextMeshProUGUI originalLabel;
    public string newPriceHolder;
    public RectTransform theRedLine;

    [Space(10)]
    public Countdown countdownLabel;
    public TextMeshProUGUI offerExpiresLabel;
    public TextMeshProUGUI offerCountdownTimerLabel;
    public GameObject offerTimer;
    public long offerTimeAmount;
    private bool isRunning = false;

    public RectTransform oldCashRedline;
    public TextMeshProUGUI oldCashText;
    public GameObject oldCashHolder;

    [Space(10)]
    public GameObject discountObject;
    public TextMeshProUGUI discountLabel;
    public float discountAmount;
    public float boostAmount;

    void Awake()
    {
        buttonClose.ButtonClick = delegate
        {
            Modal.Instance.Hide();
        };

		// The tutorial event is sent only on the first free claim; the flag set after it keeps
		// later claims from sending it again.
		buttonFreeInjection.ButtonClick = delegate
		{
            BuyCash();
            if (!DataManager.Instance.CASH_INJECT_TUT_EVENT) {
                DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 6, DDNATutorialLabelType.Event, 2);
                DataManager.Instance.SetCashInjectTutFristTime(true);
            }
        };
		
		buttonProInjection.ButtonClick = delegate
		{
            BuyCash();
        }; 
    }

    public void Show()
    {
        PageManager.ShowLoadingOverlay();
        LoadData();
    }
    
    /// <summary>
    /// Stops the once-per-second reset countdown so it does not keep running while the modal is
    /// hidden.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke("CashInjectionUsedUp");
    }

    void LoadData()
    {
        var dictionary = new Dictionary<string, string>();

        APICallManager.Instance.Post(dictionary, "club/get-cash-buy",
            new System.Action<JObject>(OnDataSuccess));
    }

    void UpdateData()
    {
        var dictionary = new Dictionary<string, string>();

        APICallManager.Instance.Post(dictionary, "club/get-cash-buy",
            new System.Action<JObject>(OnUpdateSuccess));
    }

    void OnDataSuccess(JObject data)
    {
        // Stored before the error check, so an error reply still replaces the pricing later reads
        // use.
        pricingData = data;

        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
            {
                cashBought = true;

                amountOfMoney.gameObject.SetActive(true);

                cashAmount = pricingData["data"]["cash"].ToObject<long>();
                amountOfMoney.text = UtilityFunctions.CashToString(cashAmount) +
                    "<sprite=4>";

                UpdateText();
                MoneyInjectionButtonHandler();

                // Offers are applied only while the injection is still available; a used-up state
                // shows no offer.
                if (!moneyInjectionUsed.activeSelf)
                {
                    if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["offer"]))
                    {
                        if (data["data"]["offer"]["type"].ToObject<string>() == "cash_price") ActivateSaleOfferCashInjection(data["data"]["offer"]);
                        if (data["data"]["offer"]["type"].ToObject<string>() == "cash_extra") ActivateSalesOfferMoreCash(data["data"]["offer"]);
                    }
                }
            }
        }

        // Turning the modal canvas off and on again makes it redraw with the new content.
        PageManager.HideLoadingOverlay();
        Modal.Instance.DisableOwnCanvas();
        Modal.Instance.EnabledOwnCanvas();
    }

    /// <summary>
    /// Same request as the first load, but it also clears a lapsed offer and keeps the old pricing
    /// when the reply has an error.
    /// </summary>
    void OnUpdateSuccess(JObject data)
    {
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
            {
                pricingData = data;
                cashAmount = pricingData["data"]["cash"].ToObject<long>();

                UpdateText();
                MoneyInjectionButtonHandler();

                if (!moneyInjectionUsed.activeSelf && JsonUtilityFunctions.CheckIfJTokenExists(pricingData["data"]["offer"]))
                {
                    if (data["data"]["offer"]["type"].ToObject<string>() == "cash_price") ActivateSaleOfferCashInjection(pricingData["data"]["offer"]);
                    if (data["data"]["offer"]["type"].ToObject<string>() == "cash_extra") ActivateSalesOfferMoreCash(pricingData["data"]["offer"]);
                }
                else
                {
                    RemoveDiscountOffer();
                }
            }
        }

        PageManager.HideLoadingOverlay();
        Modal.Instance.DisableOwnCanvas();
        Modal.Instance.EnabledOwnCanvas();
    }

    void onBuyDataSuccess(JObject data)
    {
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            if (data["data"] != null)
            {
                ConfigManager.Instance.soundConfig.cashInjectionBought.Play();
                // Pricing is fetched again one second after a purchase so the buttons and
                // countdown show the new state.
                LeanTween.delayedCall(1f, new System.Action(() =>
                {
                    UpdateData();
                }));
            }

			// Both buttons stay hidden on any reply without an error, even when it holds no data.
			buttonFreeInjection.gameObject.SetActive(false);
			buttonProInjection.gameObject.SetActive(false);

			ParticleSpawner.StaticSpawner(
				buttonFreeInjection.transform,
				PageManager.Instance.GetTopBar().buttonCash.transform,
				ParticleSpawner.ParticleType.Cash,
				10,
				0.3f,
				ParticleSpawner.EffectType.Nothing,
				false);
        }

        PageManager.HideLoadingOverlay();
    }

    void GetResetTime()
    {
        timeBeforeCountdownReset = (int)pricingData["data"]["resets_int"];
        // Ticks at once and then every second; each tick first takes one off, so a reset value of
        // 90 shows 1:29 first.
        InvokeRepeating("CashInjectionUsedUp", 0f, 1f);
    }

	/// <summary>
	/// cost 0 with cash not 0 means a free claim; cost and cash both above 0 means a paid claim;
	/// anything else means used up and starts the reopen countdown.
	/// </summary>
	void MoneyInjectionButtonHandler()
	{
		if (pricingData["data"]["cost"].ToObject<long>() == 0 &&
		    pricingData["data"]["cash"].ToObject<long>() != 0)
		{
			moneyInjectionUsed.SetActive(false);

			buttonProInjection.gameObject.SetActive(false);
			buttonFreeInjection.gameObject.SetActive(true);
		}
		else if (pricingData["data"]["cost"].ToObject<long>() > 0 && pricingData["data"]["cash"].ToObject<long>() > 0)
		{
			moneyInjectionUsed.SetActive(false);

			buttonProInjection.gameObject.SetActive(true);
			buttonProInjection.SetLabelPro(pricingData["data"]["cost"].ToObject<long>(), string.Empty);
			buttonFreeInjection.gameObject.SetActive(false);
		}
		else
		{
			buttonFreeInjection.gameObject.SetActive(false);
			buttonProInjection.gameObject.SetActive(false);

            GetResetTime();

            moneyInjectionUsed.SetActive(true);
		    amountOfMoney.text = CASH_FROM_INJECTION + "<sprite=4>";
		}
	}

	void UpdateText()
	{
		amountOfMoney.text = UtilityFunctions.CashToString(pricingData["data"]["cash"].ToObject<long>()) + "<sprite=4>";
		buttonProInjection.SetLabelPro(pricingData["data"]["cost"].ToObject<long>(), string.Empty);
	}

    void BuyCash()
	{
		discountObject.SetActive(false);

		buttonFreeInjection.gameObject.SetActive(false);
		buttonProInjection.gameObject.SetActive(false);

		PageManager.ShowLoadingOverlay();

		var dictionary = new Dictionary<string, string>();

        APICallManager.Instance.PostNoRepost(dictionary, "club/buy-cash", 
            new System.Action<JObject>(onBuyDataSuccess));
	}

    void CashInjectionUsedUp()
	{	
		// Hours are never shown padded; minutes get a leading zero only when hours are shown, e.g.
		// 3725 s gives 1:02:05 and 65 s gives 1:05.
		timeBeforeCountdownReset--;
		
        if (timeBeforeCountdownReset >= 0)
		{
            hours = timeBeforeCountdownReset / 3600;
            minutes = (timeBeforeCountdownReset % 3600) / 60;
            seconds = timeBeforeCountdownReset % 60;

			if (hours > 0) stringHours = hours + ":";
            else stringHours = string.Empty;

			if (hours > 0 && minutes < 10) stringMinutes = "0" + minutes + ":";
            else stringMinutes = minutes + ":";

            if (seconds < 10) stringSeconds = ("0" + seconds);
            else stringSeconds = seconds + string.Empty;

			countdownTimerLabel.text = stringHours + stringMinutes + stringSeconds;

            // Over 24 hours the time label is swapped for the bank-closed day count.
            if (hours > 24)
            {
                DisplayDayLabel();
            }
            else
            {
                countdownTimerLabel.gameObject.SetActive(true);
                banksAreClosed.gameObject.SetActive(false);
            }
		}
		else
		{
			// At zero the countdown stops and the pricing is fetched again, so the buttons are
			// worked out from the new state.
			CancelInvoke("CashInjectionUsedUp");
			UpdateData();
		}
	}

    public void DisplayDayLabel()
    {
        countdownTimerLabel.gameObject.SetActive(false);
        banksAreClosed.gameObject.SetActive(true);

        // Rounds days up by one extra day, e.g. 25 hours gives (25 + 24) / 24 = 2 days.
        days = (hours + 24) / 24;
        stringDays = days + string.Empty;

        var sentence = I2.Loc.ScriptLocalization.Get("Game/Cash Injection/Bank closed. Re-opens in [days] days");
        sentence = sentence.Replace("[days]", stringDays + string.Empty);

        banksAreClosed.text = sentence;
    }

	void ShowCashAndProbuttons()
	{
		Invoke("DisableButtons", 2);
	}

	public void DisableButtons()
	{	
		if (cashBought)
		{
            PageManager.Instance.ReloadPage();
		}
	}

    /// <summary>
    /// The countdown end passes a time value that is ignored; pricing is simply fetched again.
    /// </summary>
    private void UpdateCallOnOfferEnd(float zeroTime)
    {
        isRunning = false;
        UpdateData();
    }

    public void ActivateSaleOfferCashInjection(JToken offerData)
    {
        countdownLabel.OnCountdownEnd = UpdateCallOnOfferEnd;
        discountAmount = offerData["price_off"].ToObject<int>();
        offerTimeAmount = offerData["expires_in"].ToObject<long>();
        CalculateNewPro();

        offerTimer.SetActive(true);
        discountObject.SetActive(true);
        newPriceLabel.gameObject.SetActive(true);
        oldPriceLabel.gameObject.SetActive(true);
        originalLabel.gameObject.SetActive(false);

        offerExpiresLabel.text = I2.Loc.ScriptLocalization.Get("Game/Shop/Offer expires in") + ": ";
        discountLabel.text = "-" + discountAmount.ToString() + "%";

        // The struck-through old price copies the label's current text, so that label must already
        // hold the regular price.
        oldPriceLabel.text = originalLabel.text;
        newPriceLabel.text = "<sprite=12>" + newPriceHolder;

        ResizeRedLine();

        // The offer countdown starts only once per offer; it can start again after the offer ends.
        if (!isRunning)
        {
            isRunning = true;
            countdownLabel.LeadingZeros = true;
            countdownLabel.SetSeconds(offerTimeAmount);
            countdownLabel.SetPreText("<color=orange> ");
            countdownLabel.Play();
        }
    }

    public void ActivateSalesOfferMoreCash(JToken offerData)
    {
        countdownLabel.OnCountdownEnd = UpdateCallOnOfferEnd;
        offerTimeAmount = offerData["expires_in"].ToObject<long>();

        discountObject.SetActive(true);
        offerTimer.SetActive(true);
        oldCashHolder.SetActive(true);

        offerExpiresLabel.text = I2.Loc.ScriptLocalization.Get("Game/Shop/Offer expires in") + ": ";

        ResizeRedLineCashAmount();

        oldCashText.text = amountOfMoney.text;
        oldCashText.color = Color.grey;

        boostAmount = offerData["percent_extra"].ToObject<float>();

        discountLabel.text = "+" + boostAmount.ToString() + "%";

        long endValue = 0;

        if (boostAmount != 0)
        {
            // Extra cash on top of the base, e.g. 50000 at 20 % gives 50000 + 10000 = 60000.
            endValue = (long) (cashAmount + (cashAmount * (boostAmount / 100)));
        }
        else
        {
            endValue = cashAmount;
        }

        amountOfMoney.text = UtilityFunctions.CashToString(endValue) + "<sprite=4>";

        if (!isRunning)
        {
            isRunning = true;
            countdownLabel.LeadingZeros = true;
            countdownLabel.SetSeconds(offerTimeAmount);
            countdownLabel.SetPreText("<color=orange> ");
            countdownLabel.Play();
        }
    }

    void CalculateNewPro()
    {
        long originalValue = pricingData["data"]["cost"].ToObject<long>();

        long endValue = 0;

        if (discountAmount != 0)
        {
            // Price cut, truncated toward zero, e.g. cost 150 at 25 % off gives 150 - 37.5 = 112.
            endValue = (long)(originalValue - (originalValue * (discountAmount / 100)));
        }
        else
        {
            endValue = originalValue;
        }
        newPriceHolder = endValue.ToString();
    }

    public void RemoveDiscountOffer()
    {
        offerTimer.SetActive(false);

        discountObject.SetActive(false);
        newPriceLabel.gameObject.SetActive(false);
        oldPriceLabel.gameObject.SetActive(false);

        oldCashHolder.SetActive(false);
        oldCashRedline.gameObject.SetActive(false);

        countdownLabel.Reset();

        originalLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// The strike line width follows the text length in characters, markup included; lengths
    /// outside 12 to 18 keep the previous scale.
    /// </summary>
    public void ResizeRedLine()
    {
        if (oldPriceLabel.text.Length == 18)
        {
            theRedLine.localScale = new Vector2(2.75f, 1);
        }
        if (oldPriceLabel.text.Length == 17)
        {
            theRedLine.localScale = new Vector2(2.5f, 1);
        }
        if (oldPriceLabel.text.Length == 16)
        {
            theRedLine.localScale = new Vector2(2.25f, 1);
        }
        if (oldPriceLabel.text.Length == 15)
        {
            theRedLine.localScale = new Vector2(2f, 1);
        }
        if (oldPriceLabel.text.Length == 14)
        {
            theRedLine.localScale = new Vector2(1.75f, 1);
        }
        if (oldPriceLabel.text.Length == 13)
        {
            theRedLine.localScale = new Vector2(1.50f, 1);
        }
        if (oldPriceLabel.text.Length == 12)
        {
            theRedLine.localScale = new Vector2(1f, 1);
        }
    }

    public void ResizeRedLineCashAmount()
    {
        // Scale grows by 0.8 for each character past 12, e.g. 17 characters gives 1 + 5 * 0.8 = 5.
        float tempSize = oldCashText.text.Length;
        tempSize = tempSize - 12f;
        tempSize = tempSize * 0.8f;

        oldCashRedline.localScale = new Vector2(1 + tempSize, 1);
    }
}
