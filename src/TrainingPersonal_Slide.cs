/*
 * Loads and shows the personal training list. Enabling posts an empty request to
 * training/get-extra-training-squad-cost. OnDataSuccess fills the scroller and runs the one-time
 * tutorial arrow, and if the response carries an offer it starts one of two countdowns whose end
 * reloads the page. While the slide is enabled, scroller visibility changes swap between the
 * keeper and standard list headers.
 */
using UnityEngine;
using System.Collections.Generic;
using Privelia;
using Newtonsoft.Json.Linq;
using EnhancedUI.EnhancedScroller;
using I2.Loc;
using TMPro;

public class TrainingPersonal_Slide : Slide {

	public PersonalTrainingScrollerController personalTrainingScrollerController;
    public GameObject listInfoKeeper;
    public GameObject listInfoStandard;
    [HideInInspector]
    public int dataIndexListInfo;
    [HideInInspector]
    public bool hasGoalKeepers;
    [HideInInspector]
    public bool hasNonKeepers;
    public GameObject errorLabel;
    public MagicScroll magicScroller;
    public EnhancedScroller scroller;
    public GameObject tutArrow;
    [Header("Offer Discount")]
    public GameObject extraTi;
    public TextMeshProUGUI extraTiText;
    public Countdown extraTiLabel;
    public Countdown reducedCostLabel;
    /// <summary>
    /// Points at whichever of extraTiLabel or reducedCostLabel the current offer uses.
    /// </summary>
    private Countdown countdownLabel;
    /// <summary>
    /// Set when the first countdown starts and never cleared here. A later offer call on the same
    /// instance updates the fields but does not restart the timer.
    /// </summary>
    private bool isRunning = false;
    public GameObject offerBackground;

    [Space]
    public long offerTimeAmount;



    public override string GetSlideName ()
    {
        return string.Empty;
    }

    protected override void OnEnable ()
    {
        base.OnEnable ();
        ShowLoadingOverlay (true);
        LoadData ();
        // Subscribed on every enable and removed in OnDisable, which keeps exactly one handler
        // attached across repeated enables.
        scroller.cellViewVisibilityChanged += CheckListInfoVisibility;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        scroller.cellViewVisibilityChanged -= CheckListInfoVisibility;
    }

    private void LoadData ()
    {
        Dictionary<string,string> postData = new Dictionary<string,string>();
        APICallManager.Instance.Post(postData, "training/get-extra-training-squad-cost", OnDataSuccess, null);
    }

	private void OnDataSuccess (JObject data)
	{
        // Content is built only when the response has no error key and does have a data key. The
        // loading overlay is hidden either way.
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"])
            && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {
            personalTrainingScrollerController.FillPersonalTrainingScroller(data);
            magicScroller.Set();
            FirstRunCheck();
            if (JsonUtilityFunctions.CheckIfJTokenExists(
                data["data"]["offer"])) {
                offerBackground.SetActive(true);
                // An offer typed training_ti shows the extra TI banner, and any other offer type
                // falls back to the reduced cost countdown.
                if (data["data"]["offer"]["type"].ToObject<string>() 
                    == "training_ti") {
                    ActivateExtraTi(data["data"]["offer"]);
                }
                else
                {
                    ActivateReducedProCost(data["data"]["offer"]);
                }
            }
        }

        HideLoadingOverlay ();
	}

    private void FirstRunCheck() {
        if (!TutorialProgress.IsEventCompleted(
                TutorialEvent.PERSONALTRAINING_ARWOW))
        {
            // The event is marked completed before the arrow is shown, so the arrow appears only
            // on the first successful load. The ping-pong loop with -1 repeats until it is
            // stopped.
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.PERSONALTRAINING_ARWOW);
            tutArrow.SetActive(true);
            LeanTween.moveLocal(tutArrow, new Vector3(536.6f, 50f, 0f), 0.6f)
                                                        .setLoopPingPong(-1);
        }
    }

	private void CheckListInfoVisibility	(EnhancedUI.EnhancedScroller.EnhancedScrollerCellView ignored)
	{
        if (hasNonKeepers)
        {
            // Example: with dataIndexListInfo at 5, a first visible index of 4 or more shows the
            // standard header and anything lower shows the keeper header. When hasNonKeepers is
            // false, nothing changes here.
            if (scroller.StartDataIndex >= dataIndexListInfo - 1)
            {
                listInfoKeeper.SetActive(false);
                listInfoStandard.SetActive(true);
            }
            else
            {
                listInfoKeeper.SetActive(true);
                listInfoStandard.SetActive(false);
            }
        }
	}

    public void SetListInfoIOnlyKeepers()
    {
        listInfoKeeper.SetActive(true);
        listInfoStandard.SetActive(false);
    }

    public void ShowErrorLabelNoData() {
        errorLabel.SetActive(true);
    }

    public void ActivateExtraTi(JToken offerData) {
        countdownLabel = extraTiLabel;
        countdownLabel.OnCountdownEnd = UpdateCallOnOfferEnd;
        offerTimeAmount = offerData["expires_in"].ToObject<long>();
        // Builds sprite-tagged text with the TI value before and after the offer; for example,
        // before 3 and after 5 give <sprite=7>3<sprite=31><sprite=7>5.
        extraTiText.text = "<sprite=7>" + offerData["ti"]["before"]
            .ToObject<int>() + "<sprite=31><sprite=7>" + offerData["ti"]["after"]
            .ToObject<int>();
        extraTi.SetActive(true);
        countdownLabel.gameObject.SetActive(true);
        if (!isRunning) {
            isRunning = true;
            countdownLabel.LeadingZeros = true;
            countdownLabel.SetSeconds(offerTimeAmount);
            countdownLabel.SetPreText(ScriptLocalization.Get(
                "Game/Shop/Offer expires in") + ": <color=orange>");
            countdownLabel.Play();
        }
    }

    public void ActivateReducedProCost(JToken offerData) {
        countdownLabel = reducedCostLabel;
        countdownLabel.OnCountdownEnd = UpdateCallOnOfferEnd;
        offerTimeAmount = offerData["expires_in"].ToObject<long>();
        countdownLabel.gameObject.SetActive(true);
        if (!isRunning) {
            isRunning = true;
            countdownLabel.LeadingZeros = true;
            countdownLabel.SetSeconds(offerTimeAmount);
            countdownLabel.SetPreText(ScriptLocalization.Get(
                "Game/Shop/Offer expires in") + ": <color=orange>");
            countdownLabel.Play();
        }
    }

    /// <summary>
    /// The float argument is ignored, and when the offer expires the page is reloaded through
    /// PageManager.
    /// </summary>
    private void UpdateCallOnOfferEnd(float zeroTime)
    {
        PageManager.Instance.ReloadPage();
    }
}
