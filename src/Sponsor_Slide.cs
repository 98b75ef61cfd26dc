/*
 * Runs the sponsor-deal page. When shown, it posts the club id to "club/get-sponsors". If the
 * response carries an expiry, the signed paper contract is shown at once and Update counts it
 * down. Otherwise the offered tiers are stored in parallel lists and tier 0 is preselected.
 * Signing plays the signature and stamp animations, then SignDeal either sends the player to the
 * negotiation mini-game or posts the chosen tier and score. While a fresh mini-game result waits
 * to be animated, the buttons and page sliding stay locked until EntryAnimations finishes counting
 * the bonus up. PlayerPrefs keys carry the negotiation state between pages.
 */
using I2.Loc;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class Sponsor_Slide : Slide
{
    [HeaderAttribute("ContractDetails")]
    public GameObject contractDetails;
    public GameObject contractExpiration;
    public TMPro.TextMeshProUGUI contractExpirationLabel;
    public TMPro.TextMeshProUGUI negotiationPerformanceLabel;
    public TMPro.TextMeshProUGUI contractLenghtLabel;
    public TMPro.TextMeshProUGUI contractLenghtLabelLong;
    public TMPro.TextMeshProUGUI contractBonusLabel;
    public Slider sliderContract;
    /// <summary>
    /// Days of the selected tier, copied from sponsorListDays. SignContract turns it into seconds
    /// for the countdown.
    /// </summary>
    [HideInInspector]
    public int contractLength;
    [HideInInspector]
    public int contractBonus;
    public MainButton buttonSignContract;
    public MainButton button3days;
    public MainButton button7days;
    public MainButton button14days;
    public GameObject radioButton3Days;
    public GameObject radioButton7Days;
    public GameObject radioButton14Days;
    public TMPro.TextMeshProUGUI days3Label;
    public TMPro.TextMeshProUGUI days7Label;
    public TMPro.TextMeshProUGUI days14Label;

    /// <summary>
    /// True while a new negotiation result waits to be animated. Every button delegate ignores
    /// clicks while it is set, and only the end of the EntryAnimations chain clears it.
    /// </summary>
    [HeaderAttribute("NegotiationGameElements")]
    private bool negotiationNumberHasNotBeenAnimatedYet = false;
    private bool setDealLengthOnceNegotiationAnimation = false;
    /// <summary>
    /// Stored negotiation score minus 100, floored at zero. A score of 130 gives 30, which shows as
    /// 130% and scales amounts by 1.3.
    /// </summary>
    private int negotiationGameBoostAmount;
    /// <summary>
    /// Mini-game result object passed in through page options. It is reparented onto the paper
    /// during the entry animation and destroyed in OnDisable.
    /// </summary>
    private GameObject negotiationHolder;
    private TMPro.TextMeshProUGUI negotiationFinalDealAmount;
    private long contractAmountMoneyWithNegotiationBonus;
    private long contractDailyAmountMoneyWithNegotiationBonus;
    public GameObject dealPimpSunsplotion;
    private MiniGameTextBoxSystem dealTextSystem;

    /// <summary>
    /// Index of the selected tier (0 to 2 from the day buttons), posted as sponsor_type.
    /// </summary>
    [HeaderAttribute("PaperContract")]
    private int tierForDeal;
    private long contractAmountMoney;
    private long contractDailyAmountMoney;
    private long contractAmountCredits;
    public TMPro.TextMeshProUGUI contractClubName;
    public TMPro.TextMeshProUGUI contractAmountMoneyLabel;
    public TMPro.TextMeshProUGUI contractDailyAmountMoneyLabel;
    public GameObject paperContract;
    public Sprite[] sponsorImages;
    public GameObject sponsorLogo;
    public GameObject signature;
    public Image signatureImage;
    public GameObject stamp;
    public TMPro.TextMeshProUGUI sponSorAgreementLabel;
    public TMPro.TextMeshProUGUI signatureText;
    /// <summary>
    /// Parallel lists indexed by tier in deal_info order. The credits list gets an entry only for
    /// deals that send credits, so it can be shorter than the others.
    /// </summary>
    private List<long> sponsorListAmount = new List<long>();
    private List<long> sponsorListAmountCredits = new List<long>();
    private List<long> sponsorListDailyAmount = new List<long>();
    private List<int> sponsorListDays = new List<int>();
    private List<int> sponsorListBonusProcent = new List<int>();

    [HeaderAttribute("Timer")]
    public TMPro.TextMeshProUGUI timeLeftText;
    private bool timerHasBeenSet;
    /// <summary>
    /// Seconds left on the signed contract. It comes from the server or from SignContract, and
    /// ContractExpiryTimer lowers it each frame.
    /// </summary>
    private double timerLeftBeforeExpire;
    private int days;
    private int hours;
    private int minutes;
    private int seconds;
    private string stringdays;
    private string stringHours;
    private string stringMinutes;
    private string stringSeconds;
    /// <summary>
    /// Also used directly as the index into sponsorImages, so it must be below that array's length.
    /// </summary>
    private int sponsorId;

    [HeaderAttribute("Tutorial")]
    public GameObject tutorialArrow;

    /// <summary>
    /// Releases the top-bar, soft-slide and hard-slide blocks that signing or the negotiation
    /// animation may have left on, so leaving the page mid-sequence does not lock other pages.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        PageManager.Instance.SetBlockSliding(false);
        PageManager.Instance.GetTopBar().SetTopBarBlocking(false);
        PageManager.Instance.SetHardBlockSliding(false);
        Destroy(negotiationHolder);
    }
    public override string GetSlideName()
    {
        return ScriptLocalization.Get("Clubs/Finances/Finances") + " - " + ScriptLocalization.Get("Clubs/Finances/Sponsors");
    }
    /// <summary>
    /// Button delegates are reassigned on every enable, which replaces earlier handlers instead of
    /// stacking them.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        buttonSignContract.ButtonClick = delegate {
            if (!negotiationNumberHasNotBeenAnimatedYet)
            {
                // Blocks sliding and the top bar for the signing sequence. The blocks are released
                // by GoToFirstSlide, the error branch of OnSignSuccess, or OnDisable.
                PageManager.Instance.GetTopBar().SetTopBarBlocking(true);
                PageManager.Instance.SetBlockSliding(true);
                SignContract();
                HideTutorialArrow();
            }
        };
        button3days.ButtonClick = delegate {
            if (!negotiationNumberHasNotBeenAnimatedYet)
            {
                ButtonThreeDays();
            }
        };
        button7days.ButtonClick = delegate {
            if (!negotiationNumberHasNotBeenAnimatedYet)
            {
                ButtonSevenDays();
            }
        };
        button14days.ButtonClick = delegate {
            if (!negotiationNumberHasNotBeenAnimatedYet)
            {
                ButtonFourteenDays();
            }
        };
        // The floor at zero means scores below 100 never lower the offer.
        negotiationGameBoostAmount = PlayerPrefs.GetInt("NegotiationScore",0) - 100;
        if (negotiationGameBoostAmount < 0)
        {
            negotiationGameBoostAmount = 0;
        }
        // The animated flag is set here, so the percent count-up runs once per mini-game result.
        // The label starts at 100% so the rise to the final value is visible.
        if (PlayerPrefs.GetInt("NegotiationAnimted",0) == 0 && PlayerPrefs.GetInt("NegotiationGamePlayed",0) == 1)
        {
            negotiationNumberHasNotBeenAnimatedYet = true;
            PlayerPrefs.SetInt("NegotiationAnimted", 1);
            negotiationPerformanceLabel.text = string.Empty + 100 + "%"; //begining value so that you can see increase over time
        } else if(!negotiationNumberHasNotBeenAnimatedYet) {
            negotiationPerformanceLabel.text = string.Empty + (100 + negotiationGameBoostAmount) + "%";
        }
        var pageOptions = PageManager.Instance.GetPageOptions();
        // The result object's presence is what makes the count-up actually play. The text
        // reference is taken before its Animator and text-box component are destroyed so the
        // object stays frozen. The buttons stay disabled until the animation chain turns them back
        // on.
        if (pageOptions.Has("FinalDealObj"))
        {
            negotiationHolder = pageOptions.GetObject("FinalDealObj", null) as GameObject;
            dealTextSystem = negotiationHolder.GetComponent<MiniGameTextBoxSystem>();
            negotiationFinalDealAmount = dealTextSystem.textBoxText;
            Destroy(negotiationHolder.GetComponent<Animator>());
            Destroy(dealTextSystem);
            button14days.IsInteractable = false;
            button7days.IsInteractable = false;
            button3days.IsInteractable = false;
            buttonSignContract.IsInteractable = false;
        } else
        {
            // Without a result object any pending animation is cancelled and the final percent is
            // shown directly.
            negotiationNumberHasNotBeenAnimatedYet = false;
            negotiationPerformanceLabel.text = string.Empty + (100 + negotiationGameBoostAmount) + "%";
        }
        // Keeps the paper hidden until OnDataSuccess chooses between the signed and the unsigned
        // layout.
        paperContract.GetComponent<CanvasGroup>().alpha = 0;
        contractClubName.text = "<#423f36> " + DataManager.Instance.CLUBNAME;
        SetHeadlines();
    }
    /// <summary>
    /// The hard block keeps the page in place while the negotiation count-up is pending. The
    /// loading overlay is hidden again in OnDataSuccess.
    /// </summary>
    protected override void OnShow()
    {
        if (negotiationNumberHasNotBeenAnimatedYet)
        {
            PageManager.Instance.GetTopBar().SetTopBarBlocking(true);
            PageManager.Instance.SetHardBlockSliding(true);
        }
        PageManager.ShowLoadingOverlay(true);
        LoadData();
    }
    public void SetHeadlines()
    {
        sponSorAgreementLabel.text = "<#908a78>" + ScriptLocalization.Get("Clubs/Finances/Sponsor agreement");
        signatureText.text = "<#908a78>" + ScriptLocalization.Get("Misc/Signature") +":";
        // Sets the template with the "[days]" placeholder that ContractExpiryTimer fills in.
        timeLeftText.text = ScriptLocalization.Get("Clubs/Finances/Expires in [days] days");
        days3Label.text = "3 " + ScriptLocalization.Get("Misc/Time/days");
        days7Label.text = "7 " + ScriptLocalization.Get("Misc/Time/days");
        days14Label.text = "14 " + ScriptLocalization.Get("Misc/Time/days");
    }
    private void LoadData()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["club_id"] = DataManager.Instance.CLUBID + string.Empty; ;
        APICallManager.Instance.Post(parameters, "club/get-sponsors", new Action<JObject>(OnDataSuccess), null);
    }
    /// <summary>
    /// On an error response only the overlay is hidden, and the page keeps its empty state. Whether
    /// sponsor_expiry is present decides between the signed contract and the tier picker.
    /// </summary>
    public void OnDataSuccess(JObject data)
    {
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            sponsorId = data["data"]["sponsors"]["sponsor_id"].ToObject<int>();
            sponsorLogo.GetComponent<Image>().sprite = sponsorImages[data["data"]["sponsors"]["sponsor_id"].ToObject<int>()];
            if (Config.DEBUG)
            {
                Debug.Log("sponsorID: " + sponsorId);
            }
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["sponsors"]["sponsor_expiry"]))
            {
                paperContract.GetComponent<CanvasGroup>().alpha = 1;
                SignContractInstantly();
                JToken currentSponsorData = data["data"]["sponsors"]["sponsor_income"];
                // Treated as seconds remaining, since ContractExpiryTimer subtracts frame time in
                // seconds from it.
                timerLeftBeforeExpire = data["data"]["sponsors"]["sponsor_expiry"].ToObject<long>();
                if (JsonUtilityFunctions.CheckIfJTokenExists(currentSponsorData["credits"]) && currentSponsorData["credits"].ToObject<long>() > 0)
                {
                    contractAmountMoneyLabel.text = " <sprite=4><#423f36> " + UtilityFunctions.CashToString(currentSponsorData["total_cash"].ToObject<long>()) + " + <sprite=5> " + currentSponsorData["credits"].ToObject<long>();
                } else
                {
                    contractAmountMoneyLabel.text = "<sprite=4><#423f36> " + UtilityFunctions.CashToString(currentSponsorData["total_cash"].ToObject<long>());
                }
                contractDailyAmountMoneyLabel.text = "<#423f36> " + UtilityFunctions.CashToString(currentSponsorData["cash_per_day"].ToObject<long>()) + " <sprite=4> / " + ScriptLocalization.Get("Misc/Time/day");
                // Starts the countdown in Update and also makes FirstTimeInitiation skip
                // preselecting a tier.
                timerHasBeenSet = true;
            }
            else
            {
                EntryAnimations();
                JArray sponsorsListData = data["data"]["sponsors"]["deal_info"].ToObject<JArray>();
                // Entries are appended in server order, so list index i always refers to the same
                // deal across the lists.
                for (int i = 0; i < sponsorsListData.Count; i++)
                {
                    sponsorListDays.Add(sponsorsListData[i]["days"].ToObject<int>());
                    sponsorListAmount.Add(sponsorsListData[i]["total_cash"].ToObject<long>());
                    sponsorListDailyAmount.Add(sponsorsListData[i]["cash_per_day"].ToObject<long>());
                    sponsorListBonusProcent.Add(sponsorsListData[i]["bonus_percent"].ToObject<int>());
                    if (JsonUtilityFunctions.CheckIfJTokenExists(sponsorsListData[i]["credits"]))
                    {
                        sponsorListAmountCredits.Add(sponsorsListData[i]["credits"].ToObject<long>());
                    }
                }
            }
            PageManager.HideLoadingOverlay();
            // FirstTimeInitiation must run first, because it fills the contract labels before the
            // tutorial arrow is considered.
            FirstTimeInitiation();
            FirstRunCheck();
        } else
        {
            PageManager.HideLoadingOverlay();
        }
    }
    /// <summary>
    /// Called through Invoke 3.3 seconds after SignContract, once its animation has mostly played.
    /// </summary>
    public void SignDeal()
    {
        //if not played game yert send you to play it
        if (PlayerPrefs.GetInt("NegotiationGamePlayed",0) == 0)
        {
            // Until the mini-game has been played, nothing is posted and the player is sent to the
            // game page instead.
            PageManager.Instance.ShowPage(PageState.Page_Negotiation_Game);
        } else
        {
            PageManager.ShowLoadingOverlay(true);
            // Adds 100 back to the floored boost, so the posted result is never below 100.
            int nagotiationScore = (negotiationGameBoostAmount + 100);
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["sponsor_id"] = sponsorId + string.Empty;
            parameters["sponsor_type"] = tierForDeal + string.Empty;
            parameters["minigame_result"] = nagotiationScore + string.Empty;
            parameters["skip"] = PlayerPrefs.GetInt("NegotiationSkipped",0) + string.Empty;
            APICallManager.Instance.Post(parameters, "club/sign-sponsor", new Action<JObject>(OnSignSuccess), null);
        }
    }
    /// <summary>
    /// Handles three outcomes: success, "not_enough_credits", and any other error. The first two
    /// clear the negotiation PlayerPrefs, so the next deal needs a new mini-game result.
    /// </summary>
    public void OnSignSuccess(JObject data)
    {
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            PlayerPrefs.SetInt("NegotiationGamePlayed", 0);
            PlayerPrefs.SetInt("NegotiationSkipped", 0);
            PlayerPrefs.SetInt("NegotiationScore", 0);
            PageManager.HideLoadingOverlay();
            // Sliding stays blocked during the particle effect, and GoToFirstSlide releases it
            // after 1.5 seconds.
            PageManager.Instance.SetBlockSliding(true);
            contractExpiration.SetActive(true);
            ParticleSpawner.StaticSpawner(contractAmountMoneyLabel.gameObject.transform, PageManager.Instance.GetTopBar().buttonCash.transform, ParticleSpawner.ParticleType.Cash, 20, 0.5f, ParticleSpawner.EffectType.Nothing);

            // Credit particles are shown only when the selected tier carried credits.
            if (contractAmountCredits > 0)
            {
                ParticleSpawner.StaticSpawner(contractAmountMoneyLabel.gameObject.transform, PageManager.Instance.GetTopBar().buttonPro.transform, ParticleSpawner.ParticleType.Pro, 20, 0.5f, ParticleSpawner.EffectType.Nothing);
            }
            StartCoroutine(GoToFirstSlide(1.5f));
        } else if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && data["error"].ToObject<string>().Equals("not_enough_credits"))
        {
            PlayerPrefs.SetInt("NegotiationGamePlayed", 0);
            PlayerPrefs.SetInt("NegotiationSkipped", 0);
            PlayerPrefs.SetInt("NegotiationScore", 0);
            // On "not_enough_credits" the player is sent to the club overview instead of staying
            // on this page.
            DataManager.Instance.SetClubSlideToOpen("Overview");
            PageManager.Instance.ShowPage(PageState.Page_Club);
        }
        else
        {
            PageManager.HideLoadingOverlay();
            PageManager.Instance.SetBlockSliding(false);
            PageManager.Instance.GetTopBar().SetTopBarBlocking(false);
            // Stops the countdown that SignContract started before the response arrived, then
            // replays the entry animation so the player can pick and sign again.
            timerHasBeenSet = false;
            EntryAnimations();
        }
    }
    private IEnumerator GoToFirstSlide(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        PageManager.Instance.SetBlockSliding(false);
        PageManager.Instance.GetTopBar().SetTopBarBlocking(false);
        PageManager.Instance.GoToSlide(0, true);
        // Each tutorial step is checked and marked, so it fires once per completed event.
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.FINANCES_ARROW_HELPONE))
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.FINANCES_ARROW_HELPONE);
            PageManager.Instance.GetTopBar().ActivateTutorialArrow();
        }
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.SPONSORSIGN_EVENT))
        {
            Trophy_DeltaDNA.SendTutEvent("tut_sponsorSign");
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.SPONSORSIGN_EVENT);
            DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 3, 20, 2);
            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.FINANCIAL_DIRECTOR, ScriptLocalization.Get("Staff/Staff_modals/sign new sponsor deal once old expires"), ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);
        }
    }
    public void SliderContractLenght()
    {
        // The slider value is truncated to a tier index, so it must stay within the tier lists.
        ChangeValueOfContract((int)sliderContract.value);
    }
    private void ButtonThreeDays()
    {
        // Passing the pending flag makes the labels start from base amounts when a negotiation
        // count-up is about to scale them.
        ChangeValueOfContract(0, negotiationNumberHasNotBeenAnimatedYet);
        radioButton3Days.SetActive(true);
        radioButton7Days.SetActive(false);
        radioButton14Days.SetActive(false);
    }
    private void ButtonSevenDays()
    {
        ChangeValueOfContract(1, negotiationNumberHasNotBeenAnimatedYet);
        radioButton3Days.SetActive(false);
        radioButton7Days.SetActive(true);
        radioButton14Days.SetActive(false);
    }
    private void ButtonFourteenDays()
    {
        ChangeValueOfContract(2, negotiationNumberHasNotBeenAnimatedYet);
        radioButton3Days.SetActive(false);
        radioButton7Days.SetActive(false);
        radioButton14Days.SetActive(true);
    }
    /// <summary>
    /// The bonus multiplies the base by (100 + boost) / 100 in float. For example, a base of 10000
    /// with a boost of 30 gives 13000. In animation mode the "WithNegotiationBonus" fields hold the
    /// unscaled amounts instead, because EntryAnimations multiplies them by val / 100 while val
    /// rises to 100 + boost, reaching the same 13000. tierChosen must be a valid index into every
    /// list used here.
    /// </summary>
    public void ChangeValueOfContract(int tierChosen , bool negotiationAnimMode = false)
    {
        tierForDeal = tierChosen;
        contractLength = sponsorListDays[tierChosen];
        contractAmountMoney = sponsorListAmount[tierChosen];
        contractDailyAmountMoney = sponsorListDailyAmount[tierChosen];
        contractAmountMoneyWithNegotiationBonus = (long)((float)contractAmountMoney * (((100 + (float)negotiationGameBoostAmount) / 100f)));
        contractDailyAmountMoneyWithNegotiationBonus = (long)((float)contractDailyAmountMoney * (((100 + (float)negotiationGameBoostAmount) / 100f)));
        if (negotiationAnimMode)
        {//change to negotiated numbers right away for label edit
            contractAmountMoneyWithNegotiationBonus = sponsorListAmount[tierChosen];
            contractDailyAmountMoneyWithNegotiationBonus = sponsorListDailyAmount[tierChosen];
        }
        // The credits list is filled only for deals that send a credits field, so the index is
        // used only when the list is non-empty. It assumes credits, when present, line up
        // one-to-one with the tiers. A zero entry leaves contractAmountCredits at 0.
        contractAmountCredits = 0;
        if(sponsorListAmountCredits.Count > 0)
        {
            if (sponsorListAmountCredits[tierChosen] > 0)
            {
                contractAmountCredits = sponsorListAmountCredits[tierChosen];
            }
        }
        if (contractAmountCredits > 0)
        {
            contractAmountMoneyLabel.text = " <sprite=4><#423f36> " + UtilityFunctions.CashToString(contractAmountMoneyWithNegotiationBonus) + " + <sprite=5> " + contractAmountCredits;
        } else
        {
            contractAmountMoneyLabel.text = " <sprite=4><#423f36> " + UtilityFunctions.CashToString(contractAmountMoneyWithNegotiationBonus);
        }
        contractDailyAmountMoneyLabel.text = "<#423f36> " + UtilityFunctions.CashToString(contractDailyAmountMoneyWithNegotiationBonus) + " <sprite=4> / " + ScriptLocalization.Get("Misc/Time/day");
    }
    public void FirstTimeInitiation()
    {//if they havent signed a deal the timer shouldnt be set and this code should be run to set up the script, if sponsor is signed they should just get time showing stuff changed
        // Preselecting tier 0 also sets tierForDeal, so signing without touching a button posts
        // tier 0.
        if (!timerHasBeenSet)
        {
            ButtonThreeDays();
        }
    }
    private void FirstRunCheck()
    {
        // Skipped while the count-up is pending; EntryAnimations calls this again once the
        // count-up has finished.
        if (!negotiationNumberHasNotBeenAnimatedYet)
        {
            if (!TutorialProgress.IsEventCompleted(TutorialEvent.SPONSORSIGN_ARROW))
            {
                // The event is marked as soon as the arrow is shown, so it appears on only one
                // visit. The -1 loop count makes the ping-pong run until the arrow is hidden.
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.SPONSORSIGN_ARROW);
                tutorialArrow.SetActive(true);
                LeanTween.moveLocal(tutorialArrow, new Vector3(-125f, -204f, 0f), 0.6f).setLoopPingPong(-1);
            }
            else
            {
                tutorialArrow.SetActive(false);
            }
        }
    }
    private void HideTutorialArrow()
    {
        TutorialProgress.MarkEventAsCompleted(TutorialEvent.SPONSORSIGN_ARROW);
        tutorialArrow.SetActive(false);
    }
    /// <summary>
    /// Shows the short length and bonus labels and hides the long one. UpdateLabelsThirdOption sets
    /// the opposite state.
    /// </summary>
    public void UpdateLabels()
    {
        contractBonusLabel.gameObject.SetActive(true);
        contractLenghtLabel.gameObject.SetActive(true);
        contractLenghtLabelLong.gameObject.SetActive(false);
    }
    public void UpdateLabelsThirdOption() //for 14 days, a string instead of number in the bottom left corner
    {
        contractLenghtLabelLong.text = contractLength + " " + ScriptLocalization.Get("Misc/Time/days");
        contractBonusLabel.gameObject.SetActive(false);
        contractLenghtLabel.gameObject.SetActive(false);
        contractLenghtLabelLong.gameObject.SetActive(true);
    }
    /// <summary>
    /// Puts the paper off-screen at (50, -500), fully transparent, with the stamp and signature
    /// hidden. It then slides the paper to the origin over 1 second while it fades in over 0.2
    /// seconds. On arrival the result object is reparented so it moves with the paper.
    /// </summary>
    private void EntryAnimations()
    {
        sponsorLogo.GetComponent<Image>().sprite = sponsorImages[sponsorId];
        contractDetails.SetActive(true);
        contractDetails.GetComponent<CanvasGroup>().alpha = 1;
        paperContract.transform.localPosition = new Vector3(50f, -500f, 0f);
        paperContract.GetComponent<CanvasGroup>().alpha = 0;
        stamp.GetComponent<CanvasGroup>().alpha = 0;
        signature.GetComponent<CanvasGroup>().alpha = 0;
        LeanTween.moveLocal(paperContract, new Vector3(0f, 0f, 0f), 1f).setDelay(0.05f).setEase(LeanTweenType.easeOutExpo).setOnComplete(() => {
            if(negotiationHolder != null)
            {
                negotiationHolder.transform.SetParent(paperContract.transform);
            }
            // Timeline after arrival: the sound plays at once, and one second later the result
            // text is detached and shrunk while the holder fades. The burst spins and grows at
            // +0.5 s, then shrinks, and only when it ends are the buttons, flag and slide blocks
            // restored. In parallel the text flies to the percent label, after which the percent
            // and amounts count from 100% up to 100 + boost over one second.
            if (negotiationNumberHasNotBeenAnimatedYet)
            {
                LeanTween.delayedCall(0f, () => {
                    ConfigManager.Instance.soundConfig.teamSelectShritExplode.Play();
                });
                LeanTween.delayedCall(1,() => {
                    // Keeps only digits and '.', ',', '%' and '+' so the moving text shows the
                    // bare figure.
                    negotiationFinalDealAmount.text = Regex.Replace(negotiationFinalDealAmount.text, @"[^0-9.,%+]", string.Empty); 
                    negotiationFinalDealAmount.transform.SetParent(paperContract.transform);
                    negotiationFinalDealAmount.transform.SetAsLastSibling();
                    LeanTween.alphaCanvas(negotiationHolder.GetComponent<CanvasGroup>(), 0,0.15f).setDelay(0)
                                 .setEase(LeanTweenType.easeOutCubic);
                    LeanTween.scale(negotiationFinalDealAmount.gameObject, Vector3.one * 0.5f, 0.3f).setDelay(0.3f)
                                 .setEase(LeanTweenType.easeOutQuad);
                    LeanTween.delayedCall(0.5f, () => {
                        dealPimpSunsplotion.transform.localScale = Vector3.zero;
                        dealPimpSunsplotion.SetActive(true);
                        LeanTween.rotateZ(dealPimpSunsplotion, 720 , 2).setLoopClamp();
                      LeanTween.scale(dealPimpSunsplotion, new Vector2(1.5f, 1.5f), 0.75f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
                            LeanTween.scale(dealPimpSunsplotion, new Vector2(0, 0), 0.75f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
                                button14days.IsInteractable = true;
                                button7days.IsInteractable = true;
                                button3days.IsInteractable = true;
                                buttonSignContract.IsInteractable = true;
                                negotiationNumberHasNotBeenAnimatedYet = false;
                                PageManager.Instance.SetHardBlockSliding(false);
                                PageManager.Instance.GetTopBar().SetTopBarBlocking(false);
                                FirstRunCheck();
                            });
                        });
                    });
                    LeanTween.delayedCall(0.45f, () => {
                        ConfigManager.Instance.soundConfig.miniGameComplete.Play();
                    });
                   LeanTween.move(negotiationFinalDealAmount.gameObject, negotiationPerformanceLabel.transform, 0.55f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => {
                        negotiationFinalDealAmount.gameObject.SetActive(false);
                        negotiationHolder.SetActive(false);
                        // With a boost of 30 and a base of 10000, val = 115 shows 11500 and the
                        // final frame shows 13000.
                        LeanTween.value(negotiationPerformanceLabel.gameObject, 100, 100 + negotiationGameBoostAmount, 1).setOnUpdate((float val) => {
                            if(contractAmountCredits > 0)
                            {
                                contractAmountMoneyLabel.text = " <sprite=4><#423f36> " + UtilityFunctions.CashToString((val / 100) * contractAmountMoneyWithNegotiationBonus) + " + <sprite=5> " + contractAmountCredits;
                            } else
                            {
                                contractAmountMoneyLabel.text = " <sprite=4><#423f36> " + UtilityFunctions.CashToString((val / 100) * contractAmountMoneyWithNegotiationBonus);
                            }
                            contractDailyAmountMoneyLabel.text = "<#423f36> " + UtilityFunctions.CashToString((val / 100) * contractDailyAmountMoneyWithNegotiationBonus) + " <sprite=4> / " + ScriptLocalization.Get("Misc/Time/day");
                            negotiationPerformanceLabel.text = string.Empty + (int)val + "%";
                        });
                    });
                });
            }
        });
        LeanTween.alphaCanvas(paperContract.GetComponent<CanvasGroup>(), 1f, 0.2f).setDelay(0.05f);
    }
    /// <summary>
    /// The countdown starts here as days × 86400 seconds, so 3 days gives 259200, before the server
    /// has confirmed the deal. It runs in this order: the details fade, the paper moves left, the
    /// signature width grows from 0 to 237.4 over 2 seconds, and the stamp drops in from scale 5.
    /// </summary>
    private void SignContract()
    {
        signature.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 86);
        timerLeftBeforeExpire = contractLength * 1440 * 60;
        timerHasBeenSet = true;
        LeanTween.alphaCanvas(contractDetails.GetComponent<CanvasGroup>(), 0,1f).setOnComplete(() => {
            contractDetails.SetActive(false);
        });
        LeanTween.rotate(paperContract, new Vector3(0f, 0f, 0f), 0.4f);
        LeanTween.moveLocal(paperContract, new Vector3(-260f, 0f, 0f), 1f).setEase(LeanTweenType.easeOutExpo).setOnComplete(() => {
            ConfigManager.Instance.soundConfig.sponsorDealSigned.Play();
            signature.SetActive(true);
            signature.GetComponent<CanvasGroup>().alpha = 1;
            LeanTween.value(signature, 0, 237.4f, 2f).setOnStart(() => {
                PageManager.Instance.RestartCanvases();
            }).setOnUpdate((float val) => {
                // The image is hidden while the width is still near zero, so nothing is drawn at
                // zero size.
                if (val < 0.1f)
                {
                    signatureImage.gameObject.SetActive(false);
                } else
                {
                    signatureImage.gameObject.SetActive(true);
                }
                signature.GetComponent<RectTransform>().sizeDelta = new Vector2(val, 86);
            }).setOnComplete(() => {
                stamp.SetActive(true);
                LeanTween.alphaCanvas(stamp.GetComponent<CanvasGroup>(), 1f, 0.2f).setDelay(0.05f);
                stamp.transform.localScale = new Vector3(5, 5, 5);
                LeanTween.scale(stamp, new Vector3(1, 1, 1), 0.3f).setEase(LeanTweenType.easeOutBack);
            });
        });
        // Invoke finds the method by its string name, so renaming SignDeal would silently stop the
        // post.
        Invoke("SignDeal", 3.3f);
    }

    /// <summary>
    /// Builds the end state of SignContract without animating it: paper at -260, full signature
    /// width, stamp at scale 1. Rotate adds a -3 degree tilt relative to the current rotation.
    /// </summary>
    private void SignContractInstantly()
    {//when contract is fixed
        contractDetails.GetComponent<CanvasGroup>().alpha = 0;
        contractDetails.SetActive(false);
        contractExpiration.SetActive(true);
        paperContract.transform.Rotate(0f, 0f, -3f);
        paperContract.transform.localPosition = new Vector3(-260f, 0f, 0f);
        signature.SetActive(true);
        signature.GetComponent<RectTransform>().sizeDelta = new Vector2(237.4f, 86f);
        stamp.SetActive(true);
        stamp.GetComponent<CanvasGroup>().alpha = 1;
        stamp.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Above two days (172800 seconds) it shows whole days rounded up, so 200000 seconds gives 2 +
    /// 1 = 3. The replacement edits the text that SetHeadlines set.
    /// </summary>
    private void ContractExpiryTimer()
    {
        timerLeftBeforeExpire -= Time.deltaTime;
        if (timerLeftBeforeExpire > 2*1440*60)
        {
            days = (int)(timerLeftBeforeExpire / 86400);
            days = days + 1;
            timeLeftText.text = timeLeftText.text.Replace("[days]", days + string.Empty);
        }
        else if (timerLeftBeforeExpire <= 2*1440*60)
        {
            // Below two days it shows h:mm:ss. For example, 3725 seconds gives "1:02:05". Under an
            // hour the hours part is dropped and minutes are not padded, so 125 seconds gives
            // "2:05".
            hours = (int)(timerLeftBeforeExpire / 3600);
            minutes = (int)((timerLeftBeforeExpire % 3600) / 60);
            seconds = (int)((timerLeftBeforeExpire) % 60);

            if (hours > 0)
            {
                stringHours = hours + ":";
            } else
            {
                stringHours = string.Empty;
            }
            if (hours > 0 && minutes < 10)
            {
                stringMinutes = "0" + minutes + ":";
            }
            else
            {
                stringMinutes = minutes + ":";
            }
            if (seconds < 10)
            {
                stringSeconds = "0" + seconds + string.Empty;
            } else
            {
                stringSeconds = seconds + string.Empty;
            }

            timeLeftText.text = ScriptLocalization.Get("Game/Shop/Expires in") + " " + stringHours + stringMinutes + stringSeconds;
        }
        // Stops the countdown once it reaches zero.
        if (timerLeftBeforeExpire <= 0)
        {
            timerHasBeenSet = false;
        }
    }
    void Update()
    {
        // Runs the countdown once per frame, only while a contract timer is active.
        if (timerHasBeenSet)
        {
            ContractExpiryTimer();
        }
    }
}
