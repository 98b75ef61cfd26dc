/*
 * Fan league screen for the player's franchise. On enable it hides its panels, on show it wires
 * its buttons, and then it fetches league data from the server. A good response fills the
 * scroller, the season and personal goal panels and a countdown that ticks each second. A missing
 * franchise, an inactive franchise or a pending season update shows a notice panel instead. A
 * claim hides its button, posts the request, and then either opens the gift modal or brings the
 * button back.
 */
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FanLeague_Slide : Slide
{
    public FanLeagueScrollerController fanLeagueScrollerController;
    public MagicScroll magicScroller;
    public MagicScroll magicScrollerContent;

    public GameObject                  suPendingObj;
    public GameObject                  relegatedObj;
    public TextMeshProUGUI             relegatedLabel;
    public MainButton                  relegatedBtn;
    public SettingsChangeClub_ModalContent changeClubModalContent;

    /// <summary>
    /// Copy of the modal content made by changeClubButtonClick, kept so its OnChangeClub callback
    /// can be set after the modal is shown.
    /// </summary>
    SettingsChangeClub_ModalContent spawnedChangeClubModal;

    [Space]
    public TextMeshProUGUI improvementDescription;
    public TextMeshProUGUI timerText;

    /// <summary>
    /// Seconds left in the tournament, read from the response and reduced by one on each countdown
    /// tick.
    /// </summary>
    private       long      timerValue;
    /// <summary>
    /// The response's "data" object, which both goal setters read; it is set only on the filled
    /// branch of OnDataSuccess, so the setters must run after that assignment.
    /// </summary>
    private       JObject   pageData;
    public Countdown countDownLabel;

    [Header("Season Goal")]
    // SEASON GOAL
    public MainButton   seasonClaimButton;
    public TextMeshProUGUI headerSeasonGoalLabel;
    public Image seasonChest;

    /// <summary>
    /// Rarity index from the response; it picks the chest sprite from the icons config and goes to
    /// the gift modal after a season claim.
    /// </summary>
    private          int    seasonChestRarity;
    public CanvasGroup seasonGoalHolderObj;

    public PhotoShootRequester photoshootRequester;
    public GameObject          ownClubShirtObj;
    public GameObject          seasonGoalHeaderObj;

    [Header("Personal Goal")]
    // PERSONAL GOAL
    public MainButton   personalClaimButton;
    public GameObject   personalTextHolder;
    public TextMeshProUGUI personalGoalDescription;
    public TextMeshProUGUI personalGoalYouScore;
    public TextMeshProUGUI personalGoalAvgScore;
    private          int    youScore;
    private          int    avgScore;

    public Image     personalChest;
    public CanvasGroup personalGoalHolderObj;
    /// <summary>
    /// Rarity of the personal chest, used the same way as seasonChestRarity for the personal claim.
    /// </summary>
    private          int    personalChestRarity;

    [Header("Scroller Stuff")]
    public GameObject interactableContent;

    // FRIENDS INVITATION
    [Header("FriendsInvite")] public MainButton friendsInviteButton;

    public override string GetSlideName ()
	{
		return ScriptLocalization.Get ("Page Headers/Fan-Section");				
	}


	protected override void OnDisable ()
	{
		base.OnDisable ();
		// Turns off the delay that a claim switches on, so the top bar counts currency normally
		// once the slide is gone.
		PageManager.Instance.GetTopBar ().delayCurrencyCount = false;
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();

		// Chests start at zero scale and holders fully transparent; SetSeasonGoal and
		// SetPersonalGoal tween them back once the data has arrived.
		personalChest.gameObject.transform.localScale = Vector3.zero;
		seasonChest.gameObject.transform.localScale = Vector3.zero;

		personalGoalHolderObj.alpha = 0f;
		seasonGoalHolderObj.alpha = 0f;
        this.gameObject.GetComponent<CanvasGroup> ().alpha = 0f;

		// The overlay is hidden again by LoadData on the no-franchise path, or at the end of
		// OnDataSuccess.
		ShowLoadingOverlay (true);
	}

	protected override void OnShow ()
	{
		base.OnShow ();

		// The handlers are assigned with "=", so each show replaces the earlier ones instead of
		// adding more.
		friendsInviteButton.ButtonClick = () => {
			ConfigManager.Instance.modalConfig.PopInviteFriends ();
		};
		
		relegatedBtn.ButtonClick = () => {
			ConfigManager.Instance.modalConfig.PopFranchiseFanModal(OnFranchiseChange);
		};
		
		personalClaimButton.ButtonClick = () => {
			ClaimPersonalReward();
		};     

		seasonClaimButton.ButtonClick = () => {
			ClaimSeasonReward();
		};

		LoadData ();				
	}

    #region FRANCHISE_CHANGE
    
    // CHANGE CLUB STUFF
    private void OnFranchiseChange(Privelia.Franchise fran)
    {
	    // A franchise change reloads the whole page instead of updating the shown panels in place.
	    PageManager.Instance.ReloadPage();
    }

    private void changeClubButtonClick()
    {
	    // The modal gets a fresh copy of the content prefab; choosing to change club then moves to
	    // the club creation page.
	    spawnedChangeClubModal = Instantiate (changeClubModalContent); 
	    Modal.Instance.SetContent (spawnedChangeClubModal.gameObject).Show (false);
	    spawnedChangeClubModal.OnChangeClub = () => {
		    PageManager.Instance.ShowPage (PageState.Page_ClubCreate,false,0);
	    };
    }
    #endregion
    

	private void LoadData()
	{		
		// Only a positive franchise id is posted. With zero or a negative id, no request is made
		// and the no-franchise notice is shown, with the franchise's medium name in the
		// [franchise_medium] placeholder.
		if (DataManager.Instance.CLUBFRANCHISEID > 0)
		{
			var sendData = new Dictionary<string, string>();
			Debug.Log("FRANCHISE ID ON FANS SECTION" + DataManager.Instance.CLUBFRANCHISEID);
			sendData["franchise_id"] = DataManager.Instance.CLUBFRANCHISEID.ToString();
			
			APICallManager.Instance.Post(sendData, "tournament/get-fan-league-2", (result) => {
				OnDataSuccess(result);
			}, null);
		} else {
			relegatedObj.SetActive(true);
			string label = ScriptLocalization.Get("Staff/Staff_modals/nofranchise_chosen_txt");
			relegatedLabel.text = label.Replace("[franchise_medium]", DataManager.Instance.FRANCHISENAMEMED);
			HideLoadingOverlay();
		}
	}

	private void OnDataSuccess(JObject data)
	{
		// Order of branches: an error comes first, then a true season_update flag shows only the
		// pending panel, and only otherwise is the page filled. Any error other than
		// franchise_inactive just removes the overlay and shows nothing.
		if (JsonUtilityFunctions.CheckIfJTokenExists(data ["error"])) {
            if (data ["error"].ToObject<string> () == "franchise_inactive") {
                relegatedObj.SetActive (true);
                string label = ScriptLocalization.Get ("Users/franchise_relegated_new");
                relegatedLabel.text = label.Replace ("[franchise_medium]", DataManager.Instance.FRANCHISENAMEMED);
            }
		} else if (JsonUtilityFunctions.CheckIfJTokenExists(data ["data"]["season_update"]) && data ["data"]["season_update"].ToObject<bool>()) {
            suPendingObj.SetActive (true);
		} else if (!JsonUtilityFunctions.CheckIfJTokenExists(data ["error"])) {
			pageData = data["data"].ToObject<JObject>();
            improvementDescription.text = ScriptLocalization.Get("Clubs/FanSection/text_fanleague");
            improvementDescription.text = improvementDescription.text.Replace("[franchise]", DataManager.Instance.FRANCHISENAMEMED);
            
            timerValue = data["data"]["tournament_countdown"].ToObject<long>();
            countDownLabel.SetSeconds(timerValue);
            countDownLabel.LeadingZeros = false;
            countDownLabel.splitterDays = "d ";
            // The first tick runs at once (delay 0) and then once a second, so the label is filled
            // immediately.
            InvokeRepeating(nameof(UpdateCountDownTimer), 0.0f ,1.0f);
            
            magicScroller.Set();
            
            // The event is marked complete before the secretary modal opens, so this intro modal
            // appears only on the first good load.
            if (!TutorialProgress.IsEventCompleted(TutorialEvent.FANLEAGUE_EVENT))
            {
	            TutorialProgress.MarkEventAsCompleted(TutorialEvent.FANLEAGUE_EVENT);
		        ConfigManager.Instance.modalConfig.PopStaffModal ( PersonnelTypes.SECRETARY, ScriptLocalization.Get ("Staff/Staff_modals/fanleague_new"), ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty, 0 );	                
            }
            
			// The scroller controller gets the whole response, not pageData.
			fanLeagueScrollerController.FillData(data);
			
			SetPersonalGoal();
			SetSeasonGoal();

			// The content scroller is refreshed after filling, and then the outer scroller again;
			// as last sibling, interactableContent is drawn above its siblings.
			magicScrollerContent.Set();
            magicScroller.Set();
            interactableContent.transform.SetAsLastSibling();
		}

		HideLoadingOverlay();
	}

    #region GOALS
    private void SetSeasonGoal()
    {
        // A claimable team reward shows the chest in its rarity with the claim button, and hides
        // the header label and the timer. Otherwise the franchise name is shown with the kit shirt
        // beside it.
        if (JsonUtilityFunctions.CheckIfJTokenExists (pageData ["rewards"] ["team"] ["claimable"]) && pageData ["rewards"] ["team"] ["claimable"].ToObject<bool>())
        {
	        seasonChestRarity = pageData ["rewards"] ["team"] ["gift_rarity"].ToObject<int>();		
			seasonChest.sprite = ConfigManager.Instance.iconsConfig.chests [seasonChestRarity];

			seasonClaimButton.gameObject.SetActive (true);
			headerSeasonGoalLabel.gameObject.SetActive (false);
			timerText.gameObject.SetActive(false);
			seasonChest.gameObject.SetActive(true);
			seasonGoalHeaderObj.SetActive(true);
		} else {
            seasonClaimButton.gameObject.SetActive (false);
			seasonChest.gameObject.SetActive(false);

			headerSeasonGoalLabel.text = DataManager.Instance.FRANCHISENAMEMED;
			
			ClubKit kitClub = ClubKit.ReturnDefault ();
			// Uses the default kit when no franchise kit is set.
			if (DataManager.Instance.FRANCHISEKIT != null) kitClub = DataManager.Instance.FRANCHISEKIT;

			photoshootRequester.SetTexture (kitClub, true);

			// Puts the shirt right against the label's left edge, taking the label position as its
			// centre. For label x 0, preferred width 200 and shirt width 60, x = 0 - 100 - 30 =
			// -130.
			ownClubShirtObj.transform.localPosition = new Vector3(
				headerSeasonGoalLabel.gameObject.transform.localPosition.x - 0.5f*headerSeasonGoalLabel.preferredWidth - 0.5f*ownClubShirtObj.GetComponent<RectTransform>().sizeDelta.x,
				ownClubShirtObj.transform.localPosition.y,
				0.0f
				);
		}

		// Runs in both branches; on the unclaimable branch the chest is inactive, so only the
		// holder fade can be seen.
		LeanTween.alphaCanvas(seasonGoalHolderObj, 1f, 0.3f);
		LeanTween.scale (seasonChest.gameObject, Vector3.one, 0.3f).setEase (LeanTweenType.easeOutExpo).setDelay (0.1f);
	}
    

	public void SetPersonalGoal()
	{
        // The sprite is set before the claimable check, so gift_rarity is read in both branches.
        personalChestRarity = pageData ["rewards"] ["personal"]["gift_rarity"].ToObject<int>();		
		personalChest.sprite = ConfigManager.Instance.iconsConfig.chests [personalChestRarity];

        if (JsonUtilityFunctions.CheckIfJTokenExists (pageData ["rewards"] ["personal"]["claimable"]) && pageData["rewards"]["personal"]["claimable"].ToObject<bool>())
        {
			personalClaimButton.gameObject.SetActive (true);
			personalTextHolder.SetActive (false);
		} else {
            personalGoalDescription.text = ScriptLocalization.Get("Clubs/FanSection/personal_goal_text");
			personalGoalDescription.text = personalGoalDescription.text.Replace("[franchise]", DataManager.Instance.FRANCHISENAMEMED);
			
			// Scores are read as floats and made into text by adding an empty string, so 12 shows
			// as "12" and 12.5 as "12.5".
			personalGoalYouScore.text = pageData ["personal_score"]["points"].ToObject <float>() + "";
			personalGoalAvgScore.text = pageData ["personal_score"]["franchise_points"].ToObject <float>() + "";
		}
				
		LeanTween.alphaCanvas(personalGoalHolderObj, 1f, 0.3f);
		LeanTween.scale (personalChest.gameObject, Vector3.one, 0.3f).setEase (LeanTweenType.easeOutExpo).setDelay (0.1f);
	}

	public void ClaimPersonalReward()
	{
		// Set before the request and reset only in OnDisable, so currency counting stays delayed
		// while this slide is enabled.
		PageManager.Instance.GetTopBar ().delayCurrencyCount = true;
		
		// Hidden while the claim is pending; OnPersonalClaimSuccess shows it again unless the
		// response carries rewards.
		personalClaimButton.gameObject.SetActive (false);
		
		var sendData = new Dictionary<string, string>();
		sendData["reward_type"] = "personal";
		APICallManager.Instance.Post(sendData, "tournament/claim-fan-league-reward", OnPersonalClaimSuccess, null);
	}

    void OnPersonalClaimSuccess(JObject data)
    {
	    // A no_franchise error opens settings. Because an error is present, the check below also
	    // brings the claim button back.
	    if (data["error"] != null)
	    {
		    string err = data["error"].ToObject<string>();
		    if (err.Equals("no_franchise"))
		    {
				PageManager.Instance.ShowPage(PageState.Page_Settings,true);
		    }
	    }
	    
        // Success needs no error and a non-empty data.rewards; any other response restores the
        // button.
        if (!JsonUtilityFunctions.CheckIfJTokenExists (data ["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["rewards"]) && data ["data"] ["rewards"].HasValues) {
            ConfigManager.Instance.modalConfig.PopAchievementGift (3, personalChestRarity, data);
        } else {
            personalClaimButton.gameObject.SetActive (true);
        }
    }

    //SEASON GOAL
	public void ClaimSeasonReward()
	{
		PageManager.Instance.GetTopBar ().delayCurrencyCount = true;
		
		// Same pattern as the personal claim, with reward_type "team".
		seasonClaimButton.gameObject.SetActive (false);

		var sendData = new Dictionary<string, string>();
		sendData["reward_type"] = "team";
		APICallManager.Instance.Post(sendData, "tournament/claim-fan-league-reward", OnSeasonClaimSuccess, null);
    }

	void OnSeasonClaimSuccess(JObject data)
	{
		if (data["error"] != null)
		{
			string err = data["error"].ToObject<string>();
			if (err.Equals("no_franchise"))
			{
				PageManager.Instance.ShowPage(PageState.Page_Settings,true);
			}
		}
		
		// Here any data object counts as success, with no check for rewards, and the header label
		// is shown again.
		if (!JsonUtilityFunctions.CheckIfJTokenExists (data ["error"]) && JsonUtilityFunctions.CheckIfJTokenExists (data ["data"])) {
			
			headerSeasonGoalLabel.gameObject.SetActive (true);
			ConfigManager.Instance.modalConfig.PopAchievementGift (3, seasonChestRarity, data);		
		} else {
			seasonClaimButton.gameObject.SetActive (true);
		}
	}
    #endregion

    
	private void UpdateCountDownTimer()
	{
		// The text is built before the decrement, so a loaded value of 120 shows 120 seconds on
		// the first tick and 119 one second later. The result replaces the [countdown] placeholder
		// in the localized template.
		string timeStr = countDownLabel.SecondsToTimeString(timerValue);
        timerValue--;
        timerText.text= ScriptLocalization.Get("Tournaments/Tournament ends in");
        timerText.text = timerText.text.Replace("[countdown]", timeStr);
    }
}
