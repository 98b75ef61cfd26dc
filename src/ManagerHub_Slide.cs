/*
 * Drives the manager hub screen. Each time it is enabled it wires its button callbacks, shows a
 * loading overlay and posts to "club/get-manager-hub". OnDataSuccess keeps the response in
 * savedData and builds every section from it: the retention gift, the Facebook, achievement and
 * manager panels, daily quests, the next match and the fixture list. The panel flags decide which
 * single panel is shown, so the render calls must run in the order OnDataSuccess uses. Two
 * one-second InvokeRepeating loops follow: UpdateCounters redraws the match countdown, and
 * RewardTimer counts down giftForPlayer.timeLeft and calls SetGiftMode again when it expires.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;
using static Pro11Helper;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ManagerHub_Slide : Slide
{
	[Header("DailyQuests")]
	public GameObject dailyQuestsHolder;
	/// <summary>
	/// Counts every quest entry processed, including ones destroyed for an unknown type;
	/// renderQuests adds placeholders until it reaches 3. It is not reset in this class.
	/// </summary>
	public int currentDailyQuestAmount;
	public GameObject dailyQuestPrefab;
	public GameObject[] dailyObjs;
	/// <summary>
	/// Holds only the spawned quests whose type resolved to something other than non_existing.
	/// </summary>
	public List<GameObject> dailyObjects = new List<GameObject>();
	public TextMeshProUGUI timeToNextQuest;
	public TextMeshProUGUI dailyQuestHeader;
	/// <summary>
	/// Set from "to_next_quest" only when the response has that key; otherwise it keeps its
	/// previous value.
	/// </summary>
	[HideInInspector] public long timeToNextQuestValue;
	/// <summary>
	/// Tells SpawnEmptyQuest whether the first placeholder already exists, so that only the first
	/// one is forced to placement 0.
	/// </summary>
	[HideInInspector] public bool firstEmptyHasSpawned = false;
	public List<JToken> questInfo = new List<JToken>();
	
	
	[Header("Achievements")]
	public GameObject achObj;
	public GameObject achStarObj;
	public GameObject achGiftGlowObj;
	public MainButton btnSeeAllAchievements;
	public GameObject achProgressBar;
	public GameObject achProgressBarFill;
	public GameObject achProgressBarBG;
	public TextMeshProUGUI achName;
	public TextMeshProUGUI achDescription;
	public TextMeshProUGUI achProgressLabel;
	public Image achIcon;
	public Image achIconBorder;
	public Sprite[] giftImageSprites;
	public Image achGiftImg;
	public GameObject currentLeague;
	public GameObject goalLeague;
	public TextMeshProUGUI currentLeagueLevelValue;
	public TextMeshProUGUI currentGoalLevelValue;
	/// <summary>
	/// Set by renderAchievements. renderManagerInfo skips its panel while this is true, so the
	/// manager panel appears only when neither the Facebook nor the achievement panel is shown.
	/// </summary>
	public bool showAchievementPanel;

	[Header("Manager Info")]
	public GameObject managerInfoObj;
	public Image managerIcon;
	public TextMeshProUGUI managerProgressLabel;
	public TextMeshProUGUI managerName;
	public TextMeshProUGUI managerXPLabel;
	public TextMeshProUGUI managerInfoHeader;
	public MainButton managerInfoBtn;
	public GameObject managerProgressBar;
	public GameObject managerProgressFill;
	public GameObject levelUpEffect;

	[Header("Match List")]
	public MainButton btnKickoff;
	public TextMeshProUGUI matchTypeLabel;
	public TextMeshProUGUI matchCountdown;
	public TextMeshProUGUI matchOpponent;
	public TextMeshProUGUI matchOpponentUser;
	public TextMeshProUGUI noMatchesLabel;
	public TextMeshProUGUI noMoreMatchesSeasonLabel;
	public GameObject matchesObj;
	public GameObject noMatchesObj;
	/// <summary>
	/// Countdown in seconds, taken from play_before or play_in. UpdateCounters lowers it by one
	/// each tick.
	/// </summary>
	[HideInInspector] public long matchTimeCountdownValue;
	[HideInInspector] public long matchID;
	public ManagerHubFixtureScrollerController managerHubFixtureScrollerController;
	public MagicScroll magicScroller;
	public MagicScroll magicScrollerContent;
	public GameObject contentInTop;
	public PhotoShootRequester nextMatchShirt;
	public GameObject tacticsFieldIcon;
	[HideInInspector] public bool isAnimating = false;
	/// <summary>
	/// Starts true. renderNextMatch clears it for live, fake or missing matches, and OnDataSuccess
	/// starts UpdateCounters only while it is true.
	/// </summary>
	private bool nextMatchCounter = true;
	private String matchType;
	public MainButton goToFixturesBtn;
	private long playIn;
	private long playBefore;
	/// <summary>
	/// -1 means the response had no next_home_match. UpdateCounters tests for that value on league
	/// matches.
	/// </summary>
	private long nextHomeMatch;
	private bool prepStatus;
	private bool isLive;
	private bool playNow;
	/// <summary>
	/// Placement index for the next placeholder quest. It grows by one per placeholder and keeps
	/// its value across reloads.
	/// </summary>
	private int placement;
	/// <summary>
	/// The whole server response. Every render method reads savedData["data"], so OnDataSuccess
	/// must assign it before any of them runs.
	/// </summary>
	private JObject savedData;
	
	[Header("Facebook")]
	public GameObject facebookObj;
	public TextMeshProUGUI fbHeader;
	public TextMeshProUGUI fbDescription;
	public MainButton fbConnectBtn;
	private bool isConnectedFacebook;
	private bool isFBConnect;
	/// <summary>
	/// Set by renderFacebook; while it is true, both the achievement and manager panels stay
	/// hidden.
	/// </summary>
	private bool showFacebookElement;

	[Header("scroller hack")]
	public RectMask2D fixtureRectMask;
	public Pro11ScrollRect pro11ScrollRect;

	[Header("Retention Reward")]
	private long hoursTimerReward;
	private long minutesTimerReward;
	private long secondsTimerReward;
	private string stringHoursReward;
	private string stringMinutesReward;
	private string stringSecondsReward;
	public TextMeshProUGUI timeLeftRewardLabel;
	/// <summary>
	/// Copied from the gift in SetGiftMode; the running countdown itself is giftForPlayer.timeLeft.
	/// </summary>
	public long timeLeftReward;
	public int daysLeftReward;
	public GameObject rewardTimerObj;
	public GameObject rewardCardObj;
	public GameObject rewardGiftObj;
	private JObject dataForRewards;
	private JObject savedRewardData;
	private bool show5to11;
	private Gift giftForPlayer;
	/// <summary>
	/// When true, OnDataSuccess skips the Facebook, achievement and manager panels and the
	/// analytics engage call. Nothing in this class sets it back to false.
	/// </summary>
	private bool hasGiftData;
	private bool isPaused;
	/// <summary>
	/// Realtime-since-startup value recorded when focus was lost, used to work out the time spent
	/// away.
	/// </summary>
	private float savedTime;
	private JObject achData;

	/// <summary>
	/// Corrects the reward countdown for time spent without focus, because the per-second invoke
	/// does not keep ticking then. For example, losing focus at 100.0 s and returning at 160.5 s
	/// subtracts 60, since the cast drops the fraction.
	/// </summary>
	private void OnApplicationFocus(bool hasFocus)
	{
		isPaused = !hasFocus;
		if(isPaused)
		{
			savedTime = Time.realtimeSinceStartup;
		}
		else
		{
			// if rewards in data then
			if(rewardTimerObj.activeSelf)
			{
				giftForPlayer.timeLeft = giftForPlayer.timeLeft - (long) (Time.realtimeSinceStartup - savedTime);
			}
		}
	}
	
	/// <summary>
	/// Callbacks are assigned rather than added, so enabling the slide again replaces them instead
	/// of stacking them. LoadData runs last; the overlay shown here is hidden again in
	/// OnDataSuccess.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		ShowLoadingOverlay();
		goToFixturesBtn.ButtonClick = () =>
		{
			DataManager.Instance.SetClubSlideToOpen("Fixtures");
			PageManager.Instance.ShowPage(PageState.Page_Club);
		};
		btnKickoff.ButtonClick = () =>
		{
			PageManager.Instance.ShowPage(PageState.Page_Next_Match);
		};
		managerInfoBtn.ButtonClick = () =>
		{
			DataManager.Instance.SetClubSlideToOpen("Staff");
			PageManager.Instance.ShowPage(PageState.Page_Club, true, 1);
		};

		// This is a static hook, so it is overwritten on every enable. After a successful login it
		// hides the Facebook panel and retries the manager panel, which can now show if no
		// achievement panel is up.
		FacebookConnectionSystem.onFacebookDone = () => 
		{ 
			if(DataManager.Instance.FacebookIsLoggedIn)
			{
				showFacebookElement = false;
				facebookObj.SetActive(false);
				renderManagerInfo();
			}
			else
			{
				renderFacebook();
			}
		};	
		fbConnectBtn.ButtonClick = () =>
		{
			FacebookConnectionSystem.FacebookConnect();
		};
		btnSeeAllAchievements.ButtonClick = () =>
		{
			PageManager.Instance.ShowPage(PageState.Page_Achievements);
		};
		dailyQuestHeader.text = ScriptLocalization.Get("Game/Quests/daily_quests");
		managerInfoHeader.text = ScriptLocalization.Get("Users/Manager");
		LoadData();
	}

	/// <summary>
	/// Builds the POST parameters. FIRST_MATCH_CHECK is marked just before the test, so the
	/// "fake_match" flag effectively depends on FIRST_MATCH_DONE not yet being completed.
	/// </summary>
	void LoadData()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		TutorialProgress.MarkEventAsCompleted (TutorialEvent.FIRST_MATCH_CHECK);
		if (TutorialProgress.IsEventCompleted (TutorialEvent.FIRST_MATCH_CHECK) &&
			!TutorialProgress.IsEventCompleted (TutorialEvent.FIRST_MATCH_DONE))
		{
			dict ["fake_match"] = "1";
		}
		// An empty dictionary posts no parameters. The response arrives in OnDataSuccess.
		APICallManager.Instance.Post(dict, "club/get-manager-hub",
			OnDataSuccess);
	}

	/// <summary>
	/// Shows the Facebook prompt only when the server sends show_connect as true and the user is
	/// not logged in; it also hides the achievement star. If show_connect is absent,
	/// showFacebookElement keeps its earlier value.
	/// </summary>
	private void renderFacebook()
	{
		if(JsonUtilityFunctions.CheckIfJTokenExists(savedData["data"]["show_connect"]))
		{
			if(savedData["data"]["show_connect"].ToObject<bool>() && !DataManager.Instance.FacebookIsLoggedIn)
			{
				showFacebookElement = true;
				achStarObj.SetActive(false);
				fbDescription.text = ScriptLocalization.Get("Users/Settings/Connect to never lose your club");	
				fbHeader.text = ScriptLocalization.Get("Users/Facebook");
				fbConnectBtn.labelText.text = ScriptLocalization.Get("Users/Connect");
				facebookObj.SetActive(true);
			}
			else
			{
				showFacebookElement = false;
			}
		}
	}
	/// <summary>
	/// Handles the hub response. Gifts are read only when the response has no "error" token, but
	/// to_next_quest is read either way.
	/// </summary>
	void OnDataSuccess(JObject data)
	{
		savedData = data;
		
		if(JsonUtilityFunctions.CheckIfJTokenExists(savedData["data"]["to_next_quest"]))
		{
			timeToNextQuestValue = savedData["data"]["to_next_quest"].ToObject<long>();
		}
		// The gift is resolved first because hasGiftData decides whether the three panels below
		// are rendered at all.
		if(!JsonUtilityFunctions.CheckIfJTokenExists(savedData["error"]))
		{ 
			// handle retention reward
			if(JsonUtilityFunctions.CheckIfJTokenExists(savedData["data"]["gifts"]))
			{
				if (savedData ["data"] ["gifts"].HasValues) 
				{
					hasGiftData = true;
					if(Config.DEBUG)
					{
						AlreRix.Log(savedData["data"]["gifts"]);
					}
					// set gift mode
					giftForPlayer = Gift.GiftFromToken (savedData ["data"] ["gifts"]);
					SetGiftMode (giftForPlayer);
				}
			}
		}
		if(!hasGiftData)
		{
			renderFacebook();
			renderAchievements();
			renderManagerInfo();	
		}
		renderQuests();
		renderNextMatch();
		renderFixtures();
		// The scrollers are set up only after quests, match and fixtures have filled their
		// content. contentInTop is then moved to the last sibling so it draws above the other
		// children.
		fixtureRectMask.enabled = true;		
		magicScroller.Set();
		magicScrollerContent.Set();
		contentInTop.transform.SetAsLastSibling();
		HideLoadingOverlay();
		if (nextMatchCounter)
		{
			// Zero delay makes the first tick run at once, then once per second.
			InvokeRepeating("UpdateCounters", 00f, 1f);
		}

		// The analytics engage call runs only after the day-1 retention event is done, and only
		// when no gift flow took over the screen.
		if(TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISDONE))
		{
			if (!hasGiftData) {
				DeltaDNA_Engage.Engage("manager_hub");
			}
				
		}
	}

	/// <summary>
	/// Handles three cases. A missing "matches" key shows the empty label and hides the fixtures
	/// button. An empty array shows the label but keeps the button. Any entries pass the whole
	/// response to the scroller controller.
	/// </summary>
	private void renderFixtures()
	{
		if (JsonUtilityFunctions.CheckIfJTokenExists (savedData ["data"] ["matches"])) {
			if (savedData ["data"] ["matches"].ToObject<JArray> ().Count == 0) {
				noMatchesObj.SetActive (true);
				noMatchesLabel.text = ScriptLocalization.Get ("Game/No matches played yet this season");
				goToFixturesBtn.labelText.text = ScriptLocalization.Get ("Tournaments/Fixtures");
			} else {
				managerHubFixtureScrollerController.FillData (savedData);
				noMatchesObj.SetActive (false);
			}
		} else {
			noMatchesObj.SetActive (true);
			goToFixturesBtn.gameObject.SetActive (false);
			noMatchesLabel.text = ScriptLocalization.Get ("Game/No matches played yet this season");
			goToFixturesBtn.labelText.text = ScriptLocalization.Get ("Tournaments/Fixtures");
		}
	}

	/// <summary>
	/// Fills the achievement panel from savedData when it exists and the Facebook prompt is not
	/// showing. AchievementsExceptions runs last so it can override the bar and label.
	/// </summary>
	private void renderAchievements()
	{
		if(JsonUtilityFunctions.CheckIfJTokenExists(savedData["data"]["achievement"]) && !showFacebookElement)
		{
			achData = savedData["data"]["achievement"].ToObject<JObject>();
			showAchievementPanel = true;
			achObj.SetActive(true);
			achName.text = LocalizeHelper.AchievementsTitle(achData["type"]+"");
			achDescription.text = LocalizeHelper.AchievementsDescription(achData["type"]+"");
			// Maps a 0-100 percent onto a 220-unit-wide fill. For example, progress 45 gives 0.45
			// * 220 = 99; the height stays fixed at 35.8.
			float fBarValue = (achData["progress"].ToObject<float>()/100) * 220;
			achProgressBarFill.GetComponent<RectTransform>().sizeDelta = new Vector2(fBarValue, 35.8f);
			// gift_rarity is used directly as an index into giftImageSprites.
			achGiftImg.sprite = giftImageSprites[achData["gift_rarity"].ToObject<int>()];
			// The type string is parsed into AchievementIndex and its numeric value picks the
			// icon. Types the enum does not define fall back to icon 0.
			if(Enum.IsDefined(typeof(AchievementIndex), achData["type"]+""))
			{
				achIcon.sprite = ConfigManager.Instance.iconsConfig.achievements[(int)(AchievementIndex)Enum.Parse (typeof(AchievementIndex), achData ["type"] + "")];
			}
			else
			{
				achIcon.sprite = ConfigManager.Instance.iconsConfig.achievements[0];
			}
			// Levels 1 to 3 map to border sprites 0 to 2, and any other level uses border 0.
			switch(achData["current_level"].ToObject<int>())
			{
				case 1:
					achIconBorder.sprite = ConfigManager.Instance.iconsConfig.achievementsBorderSolo[0];
					break;
				case 2:
					achIconBorder.sprite = ConfigManager.Instance.iconsConfig.achievementsBorderSolo[1];
					break;
			  	case 3:
					achIconBorder.sprite = ConfigManager.Instance.iconsConfig.achievementsBorderSolo[2];
					break;
				default:
					achIconBorder.sprite = ConfigManager.Instance.iconsConfig.achievementsBorderSolo[0];
					break;
			}

			// claimable
			if(achData["claimable"].ToObject<bool>())
			{
				achGiftGlowObj.SetActive(true);
				// Spins the glow 720 degrees every 20 seconds in a loop, and pulses its scale up
				// to 1.5 and back indefinitely.
				LeanTween.rotateZ(achGiftGlowObj.gameObject, 720, 20).setLoopClamp();
				LeanTween.scale(achGiftGlowObj.gameObject, new Vector2 (1.5f,1.5f), 1.5f).setLoopPingPong(-1).setEase (LeanTweenType.easeInOutQuad);
				btnSeeAllAchievements.ButtonColor = MainButton.ButtonColors.Orange;
				btnSeeAllAchievements.labelText.text = ScriptLocalization.Get("Misc/Buttons/Claim");
				achProgressLabel.text = ScriptLocalization.Get("Clubs/Achievements/complete");
				achIcon.color = new Color32(115, 115, 115, 255);
				achIconBorder.color = new Color32(115, 115, 115, 255);
			}
			else
			{
				btnSeeAllAchievements.labelText.text = ScriptLocalization.Get("Misc/Buttons/Show More");
				achGiftGlowObj.gameObject.SetActive(false);
				achProgressLabel.text = achData["current_value"].ToObject<int>() + " / " + achData["goal_value"].ToObject<int>();
				achIcon.color = new Color32(115, 115, 115, 255);
				achIconBorder.color = new Color32(115, 115, 115, 255);
			}
		
			// exceptions
			AchievementsExceptions();
		}
		else
		{
			achObj.SetActive(false);
		}
	}

	/// <summary>
	/// Overrides the generic layout for two achievement types. "up_rising" swaps the bar for
	/// current and goal league icons with their division texts. "world_beater" hides the bar and
	/// shows the goal, plus the current value when the achievement is not yet claimable.
	/// </summary>
	private void AchievementsExceptions()
	{
		string type = achData["type"] + "";
		bool isClaimable = achData["claimable"].ToObject<bool>();
		int goalValue = achData["goal_value"].ToObject<int>();
		int currentValue = achData["current_value"].ToObject<int>();
		if(type == "up_rising")
		{
			achProgressBarFill.gameObject.SetActive(false);
			achProgressBarBG.gameObject.SetActive(false);
			currentLeague.gameObject.SetActive(true);
			goalLeague.gameObject.SetActive(true);
			achProgressLabel.text = " / ";
			currentLeague.GetComponent<Image>().sprite = Club.ClubLeagueTypeIconFromToken(DataManager.Instance.Club.league_type);
			currentLeagueLevelValue.text = Club.GetLeagueDivisionText(DataManager.Instance.Club.league_type, DataManager.Instance.Club.league_division);
			// The goal league type is rebuilt from the achievement's league_type string and
			// league_division before its icon and division text are looked up.
			goalLeague.GetComponent<Image>().sprite = Club.ClubLeagueTypeIconFromToken(Club.ClubLeagueTypeFromToken(achData["league_type"] + "",
				achData["league_division"].ToObject<int>()));
			currentGoalLevelValue.text = Club.GetLeagueDivisionText(Club.ClubLeagueTypeFromToken(achData["league_type"] + "", achData["league_division"].ToObject<int>()),
				achData["league_division"].ToObject<int>());
		}
		else if(type == "world_beater")
		{
			achProgressBar.SetActive(false);
			if(isClaimable)
			{
				achProgressLabel.text = ScriptLocalization.Get("Clubs/Goal") + ": " + goalValue;
			}
			else if(!isClaimable)
			{
				achProgressLabel.text = ScriptLocalization.Get("Clubs/FanSection/you") + ": " + currentValue + "   " + ScriptLocalization.Get("Clubs/Goal") + ": " + goalValue;
			}
		}
	}

	/// <summary>
	/// Handles three cases: a real next match, a tutorial fake match, or no match left this season.
	/// Each case sets nextMatchCounter, which decides whether OnDataSuccess starts UpdateCounters.
	/// </summary>
	private void renderNextMatch()
	{
		if(JsonUtilityFunctions.CheckIfJTokenExists(savedData["data"]["next_match"]))
		{
			JToken nextMatchData = savedData["data"]["next_match"];
			if (JsonUtilityFunctions.CheckIfJTokenExists (nextMatchData ["play_info"])) {
				JToken playInfo = nextMatchData ["play_info"];
				if (JsonUtilityFunctions.CheckIfJTokenExists (playInfo ["play_in"])) {
					// These fields are overwritten only when their keys are present, so missing
					// keys leave values from an earlier load. nextHomeMatch is the one exception
					// and resets to -1.
					playIn = playInfo ["play_in"].ToObject<long> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists (playInfo ["play_before"])) {
					playBefore = playInfo ["play_before"].ToObject<long> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists (playInfo ["next_home_match"])) {
					nextHomeMatch = playInfo ["next_home_match"].ToObject<long> ();
				} else {
					nextHomeMatch = -1;
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists (playInfo ["prep_status"]) && JsonUtilityFunctions.CheckIfJTokenExists (playInfo ["prep_status"] != null)) {
					prepStatus = playInfo ["prep_status"].ToObject<bool> ();
				}

				if (JsonUtilityFunctions.CheckIfJTokenExists (playInfo ["is_live"])) {
					isLive = playInfo ["is_live"].ToObject<bool> ();
				}
				if (JsonUtilityFunctions.CheckIfJTokenExists (playInfo ["play_now"])) {
					playNow = playInfo ["play_now"].ToObject<bool> ();
				}
			}

			btnKickoff.gameObject.SetActive(true);
			if(JsonUtilityFunctions.CheckIfJTokenExists(nextMatchData["match_type"]))
			{
				matchType = nextMatchData ["match_type"] + "";
				matchTypeLabel.text = MatchTypeString (nextMatchData ["match_type"] + "");
			}
			btnKickoff.labelText.text = ScriptLocalization.Get("Matches/NextMatch/NextMatch");
			matchCountdown.text = ScriptLocalization.Get("Matches/homematch_playbefore_countdown");
			if(JsonUtilityFunctions.CheckIfJTokenExists(nextMatchData["opponent_info"]))
			{
				if(JsonUtilityFunctions.CheckIfJTokenExists(nextMatchData["opponent_info"]["kit"]))
				{
					nextMatchShirt.SetTexture(ClubKit.FromJToken(nextMatchData["opponent_info"]["kit"]), true);
				}
				matchOpponent.text = nextMatchData["opponent_info"]["name"] + "";
				matchOpponentUser.text = "<sprite=10> " + nextMatchData["opponent_info"]["manager_name"] + "";
			}

			if(JsonUtilityFunctions.CheckIfJTokenExists(nextMatchData["match_id"]))
			{
				matchID = nextMatchData["match_id"].ToObject<long>();
			}
			// play_before wins over play_in. For example, play_before 0 with play_in 300 gives a
			// 300-second countdown. If both are 0 or less, the previous value stays.
			if(playBefore > 0)
			{
				matchTimeCountdownValue = playBefore;
			}
			else if(playIn > 0)
			{
				matchTimeCountdownValue = playIn;
			}
			// A live match shows the live text and stops the countdown from starting.
			if (isLive) {
				matchCountdown.text = ScriptLocalization.Get ("Matches/Live");
				nextMatchCounter = false;
			}
			else
			{
				nextMatchCounter = true;
			}
				
		}
		else if (JsonUtilityFunctions.CheckIfJTokenExists (savedData ["data"] ["fake_match"])) {
			// The fake match shows the away club of the fake fixture, is labelled as a league
			// match ("l"), and has no countdown.
			JToken fakeMatchData = savedData ["data"] ["fake_match"] ["match"] ["clubs"];
			btnKickoff.gameObject.SetActive (true);
			nextMatchShirt.SetTexture (ClubKit.FromJToken (fakeMatchData ["away"] ["kit"]), true);
			matchOpponent.text = fakeMatchData ["away"] ["name"] + "";
			matchOpponentUser.text = "<sprite=10> " + fakeMatchData ["away"] ["manager_name"] + "";
			matchTypeLabel.text = MatchTypeString ("l");
			matchCountdown.text = "";
			nextMatchCounter = false;
		}
		else
		{
			// With no match left, the label is shown and every next-match element is hidden.
			noMoreMatchesSeasonLabel.gameObject.SetActive(true);
			noMoreMatchesSeasonLabel.text = ScriptLocalization.Get("Matches/NextMatch/No More Matches This Season") + "<br>" + ScriptLocalization.Get("Matches/NextMatch/New Season Starts Monday");
			nextMatchCounter = false;
			btnKickoff.gameObject.SetActive(false);
			matchCountdown.gameObject.SetActive(false);
			nextMatchShirt.gameObject.SetActive(false);
			matchOpponent.gameObject.SetActive(false);
			matchOpponentUser.gameObject.SetActive(false);
			matchTypeLabel.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Shows the manager panel only when manager_info exists and neither the Facebook nor the
	/// achievement panel is shown. OnDataSuccess calls it, and so does the Facebook login hook.
	/// </summary>
	private void renderManagerInfo()
	{
		if(JsonUtilityFunctions.CheckIfJTokenExists(savedData["data"]["manager_info"]) && !showFacebookElement && !showAchievementPanel)
		{
			JToken managerData = savedData["data"]["manager_info"];

			managerInfoObj.SetActive(true);
			managerName.text = DataManager.Instance.Club.managerName;
			managerProgressLabel.text = managerData["xp"] + " / " + managerData["next"]["xp"] + "";
			managerXPLabel.text = ScriptLocalization.Get("Clubs/Experience Level") + " " + managerData["current"]["level"] + "";
			// Maps percent onto a 325-unit-wide fill. For example, 60 gives 195.
			float fBarValue = (managerData["percent"].ToObject<float>()/100) * 325;
			managerProgressFill.GetComponent<RectTransform>().sizeDelta = new Vector2(fBarValue, 35.8f);
			// manager levelUP
			if(managerData["available_boosters"].ToObject<int>() > 0)
			{
				levelUpEffect.SetActive(true);
				managerProgressBar.SetActive(false);
				managerInfoBtn.ButtonColor = MainButton.ButtonColors.Orange;
				managerInfoBtn.SetLabel("");
			}
			else
			{
				levelUpEffect.SetActive(false);
				managerProgressBar.SetActive(true);
				managerInfoBtn.ButtonColor = MainButton.ButtonColors.Blue;
				managerInfoBtn.SetLabel(ScriptLocalization.Get("Misc/Buttons/Show More"));
			}
			// The logo loads asynchronously by user id. The icon is enabled only if a non-null
			// sprite comes back.
			LogoHelper.Instance.GetLogoFromServer(DataManager.Instance.Club.userId + "", (sprite, str) =>
			{
				if (sprite != null)
				{
					managerIcon.gameObject.SetActive(true);
					managerIcon.sprite = sprite;
				}
			});
	}
}

	/// <summary>
	/// Assumes "quests" exists in the response. Every entry is spawned and configured first, so
	/// DailyQuest can resolve its type, and is then kept or destroyed.
	/// </summary>
	private void renderQuests()
	{
		var questsToken = savedData["data"]["quests"].ToObject<JArray>();
		foreach (var iter in questsToken)
		{
			var obj = Instantiate(dailyQuestPrefab, dailyQuestsHolder.transform);
			obj.GetComponent<DailyQuest>().SetValues(this, iter, pro11ScrollRect);
			if(obj.GetComponent<DailyQuest>().questTypeEnum != Pro11Helper.I2LConversionTypes.non_existing)
			{
				dailyObjects.Add(obj);
			}
			else
			{
				Destroy(obj);
			}
			currentDailyQuestAmount++;
		}
		
		// Tops the list up to three slots. For example, one quest gives two placeholders, at
		// placements 0 and 1 when placement starts at 0; three or more quests give none.
		for (int i = 0; i < 3 - currentDailyQuestAmount; i++)
		{
			GameObject obj = Instantiate(dailyQuestPrefab, dailyQuestsHolder.transform);
			obj.GetComponent<DailyQuest>().SetValues(this, savedData, pro11ScrollRect, true, placement);
			obj.transform.SetAsLastSibling();
			placement++;
			firstEmptyHasSpawned = true;
		}
	}

	/// <summary>
	/// Runs once per second. The countdown is decremented before drawing, so the first tick already
	/// shows the value minus one. The text template is chosen from the match type and the play
	/// flags, and its "[countdown]" token is then replaced with the formatted seconds.
	/// </summary>
	private void UpdateCounters()
	{
		matchTimeCountdownValue--;
		if (playNow == true)
		{
			// This text is overwritten by the match-type branches below, except for a "cl" match
			// while isLive is true.
			if (playBefore > 0)
			{
				matchCountdown.text = ScriptLocalization.Get("Matches/homematch_playbefore_countdown");
			}
		}
		if (matchType == "c") {
			// A cup match that has not kicked off, with playBefore at -1 and playIn above 0, shows
			// the wait-for-home-team text. For example, playIn 120 with playNow false.
			if (playNow == false && isLive == false && playBefore == -1 && playIn > 0) {
				matchCountdown.text = ScriptLocalization.Get ("Matches/NextMatch/Waitingfor_HomeTeam_KickOff");
			} else if (playNow == true && isLive == false && playIn == 0 && playBefore > 0) {
				matchCountdown.text = ScriptLocalization.Get ("Matches/homematch_playbefore_countdown");
			} else {
				matchCountdown.text = ScriptLocalization.Get ("Matches/NextMatch/ReadyforKickoff_in");
			}
				
		} else if (matchType == "l") {
			if (playNow == true && isLive == false && playIn == 0 && playBefore > 0) {
				matchCountdown.text = ScriptLocalization.Get ("Matches/homematch_playbefore_countdown");
			} else if (playNow == true && isLive == false && playIn == 0 && playBefore == -1) {
				matchCountdown.text = ScriptLocalization.Get ("Matches/bothmanagers_cankickoff");
			} else if (playNow == false && isLive == false && playBefore == -1 && playIn > 0 && nextHomeMatch != -1) {
				matchCountdown.text = ScriptLocalization.Get ("Matches/NextMatch/ReadyforKickoff_in");
			} else {
				matchCountdown.text = ScriptLocalization.Get ("Matches/NextMatch/Waitingfor_HomeTeam_KickOff");
			}
		} else if (matchType == "cl") {
			if (isLive == false) {
				matchCountdown.text = ScriptLocalization.Get ("Matches/NextMatch/Kicks off in");
			}
		} else {
			matchCountdown.text = ScriptLocalization.Get ("Matches/homematch_playbefore_countdown");
		}
		matchCountdown.text = matchCountdown.text.Replace("[countdown]", Pro11Helper.SecondsToHours(matchTimeCountdownValue));
		
	}
	
	/// <summary>
	/// Spawns one placeholder quest at the end of the holder. The first placeholder ever spawned
	/// uses placement 0 whatever argument is passed; later ones use the argument.
	/// </summary>
	public void SpawnEmptyQuest(int placement = 0)
	{
		var obj = Instantiate(dailyQuestPrefab, dailyQuestsHolder.transform);
		if (firstEmptyHasSpawned)
		{
			obj.GetComponent<DailyQuest>().SetValues(this, savedData, pro11ScrollRect, true,placement);
		}
		else
		{
			obj.GetComponent<DailyQuest>().SetValues(this, savedData, pro11ScrollRect, true,0);
			firstEmptyHasSpawned = true;
		}
		obj.transform.SetAsLastSibling();
	}

	/// <summary>
	/// Turns a match type code into its localized tournament name. Unknown codes return "xx".
	/// </summary>
	public String MatchTypeString(String str)
	{
		switch (str)
		{
			case "l":
				str = ScriptLocalization.Get ("Tournaments/TourneyNames/League");
				break;
			case "c":
				str = ScriptLocalization.Get ("Tournaments/TourneyNames/Cup");
				break;
			case "cl":
				str = ScriptLocalization.Get ("Tournaments/TourneyNames/Champions League");
				break;
			case "fl":
				str = ScriptLocalization.Get ("Tournaments/TourneyNames/Fan League");
				break;
			case "f":
				str = ScriptLocalization.Get ("Tournaments/TourneyNames/Friendly");
				break;
			default:
				str = "xx";
				break;
		}
		return str;
	}

	/// <summary>
	/// Applies a retention gift. An active countdown starts the reward timer and picks a card or
	/// gift visual. Each gift type then decides whether to open its reward modal, using tutorial
	/// events to show some modals only once. RewardTimer calls it again once timeLeft drops below
	/// zero, so the expired branches then fire.
	/// </summary>
	private void SetGiftMode(Gift giftToUse)
	{
		if(giftToUse.hasCountdown && giftToUse.timeLeft > 0)
		{
			timeLeftReward = giftToUse.timeLeft;
			StartRewardCounter();
			timeLeftRewardLabel.gameObject.SetActive(true);
			// DAY_1, DAY_4 and DAY_11 show the card visual; every other type shows the gift box.
			if(giftToUse.type.Equals("DAY_1") || giftToUse.type.Equals("DAY_11") || giftToUse.type.Equals("DAY_4"))
			{
				rewardGiftObj.SetActive(false);
				rewardCardObj.SetActive(true);

			}
			else
			{				
				rewardCardObj.SetActive(false);
				rewardGiftObj.SetActive(true);
			}
		}
		if(giftToUse.type.Equals("DAY_1"))
		{
			rewardCardObj.GetComponent<Image>().sprite = ConfigManager.Instance.playerCardConfig.unknownRarityCardTier[1];
			// The intro modal appears only while the countdown runs and NEXTMATCH_REWARD_CHECK is
			// not done. An expired countdown opens the reward modal instead. The event is marked
			// in both cases.
			if(giftToUse.hasCountdown && giftToUse.timeLeft > 0 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_CHECK))
			{
				ConfigManager.Instance.modalConfig.PopRetentionRewardModal();
			}
			else if(giftToUse.hasCountdown && giftToUse.timeLeft <= 0)
			{
				PopReward(giftToUse.type);
			}
			TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_CHECK);		
		}
		else if(giftToUse.type.Equals("DAY_2") || giftToUse.type.Equals("DAY_3") || giftToUse.type.Equals("DAY_4"))
		{
			rewardCardObj.GetComponent<Image>().sprite = ConfigManager.Instance.playerCardConfig.unknownRarityCardTier[2];
			// && binds tighter than ||, so the modal opens either when the countdown has expired
			// or when NEXTMATCH_REWARD_DAY2_CHECK has not been completed yet.
			if(giftToUse.hasCountdown && giftToUse.timeLeft <= 0 || !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY2_CHECK))
			{
				if(giftToUse.type.Equals("DAY_2"))
				{
					PopRewardDay2to4(giftToUse.type, 2, giftToUse.timeLeft);
				}
				else if(giftToUse.type.Equals("DAY_3"))
				{
					PopRewardDay2to4(giftToUse.type, 3, giftToUse.timeLeft);
				}
				else if(giftToUse.type.Equals("DAY_4"))
				{
					PopRewardDay2to4(giftToUse.type, 4, giftToUse.timeLeft);
				}
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY2_CHECK);		
			}	
		}
		else if(giftToUse.type.Equals("DAY_11")) 
		{
			rewardCardObj.GetComponent<Image>().sprite = ConfigManager.Instance.playerCardConfig.unknownRarityCardTier[3];
			// A day-based gift without a countdown shows the days left as 7 - day. For example,
			// day 3 shows 4 days.
			if(giftToUse.hasDays && !giftToUse.hasCountdown)
			{
				rewardCardObj.SetActive(true);
				rewardTimerObj.SetActive(true);
				timeLeftRewardLabel.gameObject.SetActive(true);
				timeLeftRewardLabel.color = ColorSwatches.TextOrange;
				timeLeftRewardLabel.text = (7 - giftToUse.day) + " " + ScriptLocalization.Get ("Misc/Time/days");
			}
			show5to11 = false;
			// The DAY5 check makes show5to11 true the first time it is seen. The else-if chain
			// below marks at most one day-specific event per call, the one matching giftToUse.day
			// from 1 to 7.
			if(!TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY5_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY5_CHECK);
			}
			if(giftToUse.day == 1 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY6_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY6_CHECK);
			}
			else if(giftToUse.day == 2 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY7_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY7_CHECK);
			}
			else if(giftToUse.day == 3 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY8_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY8_CHECK);
			}
			else if(giftToUse.day == 4 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY9_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY9_CHECK);
			}
			else if(giftToUse.day == 5 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY10_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY10_CHECK);
			}
			else if(giftToUse.day == 6 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY11_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY11_CHECK);
			}
			else if(giftToUse.day == 7 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY12_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY12_CHECK);
			}
			
			if(giftToUse.hasCountdown && giftToUse.timeLeft <= 0 || show5to11)
			{
				PopRewardDay5to11(giftToUse.type, giftToUse.day, giftToUse.hasCountdown, giftToUse.timeLeft);
			}
		}
	}	

	/// <summary>
	/// The first tick runs immediately. RewardTimer counts down giftForPlayer.timeLeft, not
	/// timeLeftReward.
	/// </summary>
	private void StartRewardCounter()
	{
		rewardTimerObj.SetActive(true);
		timeLeftRewardLabel.color = ColorSwatches.TextOrange;
		InvokeRepeating("RewardTimer", 0, 1);
	}

	/// <summary>
	/// OnHide is set before the modal is shown. If the modal returns data, the claimed rewards are
	/// shown after a 0.2 s delay. The timer restarts with the modal's saved time as a gift on day 2
	/// or as a card on day 3; day 4 gets no restart.
	/// </summary>
	public void PopRewardDay2to4(string rewardStringType, int whichDay, long timeLeftRewardModal)
	{
		LoginReward2t4_ModalContent modal = Instantiate(ConfigManager.Instance.modalConfig.loginRewardModalDay2To4);
		Modal.Instance.OnHide = () => 
		{ 
			if(modal.savedData != null)
			{
				savedRewardData = modal.savedData;
				Invoke("InvokedRewardModal", 0.2f);
				if(whichDay == 2)
				{
					StartRewardCounterIsGift(modal.savedTimer);
				}
				else if(whichDay == 3)
				{
					StartRewardCounterIsCard(modal.savedTimer);
				}
			}
		}; 
		Modal.Instance.SetContent (modal.gameObject).Show (false);
		modal.SetData(rewardStringType, whichDay, timeLeftRewardModal);
		PageManager.Instance.GetTopBar().imageBlocker.SetActive (false);
	}

	/// <summary>
	/// Same flow as the day 2 to 4 modal, but it restarts no timer after the claim.
	/// </summary>
	public void PopRewardDay5to11(string rewardStringType, int whichDay, bool hasTimer, long timeLeftRewardModel)
	{
		LoginReward5t11_ModalContent modal = Instantiate(ConfigManager.Instance.modalConfig.loginRewardModalDay5to11);
		Modal.Instance.OnHide = () => { if(modal.rewardedData != null)
			{
				savedRewardData = modal.rewardedData;
				Invoke("InvokedRewardModal", 0.2f);
			}
		}; 
		Modal.Instance.SetContent (modal.gameObject).Show (false);
		modal.SetData(rewardStringType, whichDay, hasTimer, timeLeftRewardModel);
		PageManager.Instance.GetTopBar().imageBlocker.SetActive (false);
	}

	/// <summary>
	/// The reward type is set before showing, and the claim is handled through the same delayed
	/// InvokedRewardModal.
	/// </summary>
	private void PopReward(string rewardStringType)
	{
		LoginReward_ModalContent modal = Instantiate (ConfigManager.Instance.modalConfig.loginRewardModal);
		modal.SetRewardType(rewardStringType);
		Modal.Instance.OnHide = () => { if(modal.rewardData != null)
			{
				savedRewardData = modal.rewardData;
				Invoke("InvokedRewardModal", 0.2f);
			}
			}; 
		Modal.Instance.SetContent (modal.gameObject).Show (false);
		PageManager.Instance.GetTopBar().imageBlocker.SetActive (false);
	}
		
	/// <summary>
	/// Called through Invoke after a reward modal hides. It marks RETENTION_DAY1_ISON and shows any
	/// claimed packs from savedRewardData.
	/// </summary>
	private void InvokedRewardModal()
	{
		TutorialProgress.MarkEventAsCompleted(TutorialEvent.RETENTION_DAY1_ISON);
		PageManager.Instance.GetTopBar().imageBlocker.SetActive (false);
		if(JsonUtilityFunctions.CheckIfJTokenExists(savedRewardData["data"]["claimed"]))
		{
			ConfigManager.Instance.modalConfig.PopBonusPacksClaimed(savedRewardData["data"]["claimed"], true);
		}
	}

	/// <summary>
	/// Swaps to the gift visual with a new time. The old RewardTimer invoke is cancelled first so
	/// that only one loop lowers timeLeft.
	/// </summary>
	public void StartRewardCounterIsGift(long timeLeftForReward)
	{
		giftForPlayer.timeLeft = timeLeftForReward;
		rewardCardObj.SetActive(false);
		rewardGiftObj.SetActive(true);
		rewardTimerObj.SetActive(true);
		timeLeftRewardLabel.gameObject.SetActive(true);
		timeLeftRewardLabel.color = ColorSwatches.TextOrange;
		CancelInvoke("RewardTimer");
		InvokeRepeating("RewardTimer", 0, 1);
	}
	/// <summary>
	/// Same as StartRewardCounterIsGift but shows the card visual instead of the gift box.
	/// </summary>
	public void StartRewardCounterIsCard(long timeLeftForReward)
	{
		giftForPlayer.timeLeft = timeLeftForReward;
		rewardCardObj.SetActive(true);
		rewardGiftObj.SetActive(false);
		rewardTimerObj.SetActive(true);
		timeLeftRewardLabel.gameObject.SetActive(true);
		timeLeftRewardLabel.color = ColorSwatches.TextOrange;
		CancelInvoke("RewardTimer");
		InvokeRepeating("RewardTimer", 0, 1);
	}

	/// <summary>
	/// Decrements, then formats as h:mm:ss, dropping the hours part under an hour. For example,
	/// 3725 gives "1:02:05" and 125 gives "2:05".
	/// </summary>
	private void RewardTimer()
	{ 
		giftForPlayer.timeLeft--;
		if(giftForPlayer.timeLeft >= 0)
		{
			hoursTimerReward = giftForPlayer.timeLeft / 3600;
			minutesTimerReward = (giftForPlayer.timeLeft % 3600) / 60;
			secondsTimerReward = giftForPlayer.timeLeft % 60;

			if(hoursTimerReward > 0)
			{
			   stringHoursReward = hoursTimerReward + ":";
			}
			else
			{
			   stringHoursReward = "";
			}
			if(hoursTimerReward > 0 && minutesTimerReward < 10)
			{
			   stringMinutesReward = "0" + minutesTimerReward + ":";
			}
			else
			{
				stringMinutesReward = minutesTimerReward + ":";
			}		
			if(secondsTimerReward < 10)
			{
				stringSecondsReward = "0" + secondsTimerReward +"";
			}
			else
			{
				stringSecondsReward = secondsTimerReward + "";
			}
			timeLeftRewardLabel.text = stringHoursReward + stringMinutesReward + stringSecondsReward;
		}
		else
		{
			// After expiry it waits, retrying each tick, until neither modal is visible. It then
			// stops the loop and calls SetGiftMode again so that the expired-gift branch can open
			// the reward.
			if(!Modal.Instance.IsVisible && !Modal_Staff.Instance.IsVisible)
			{
				CancelInvoke("RewardTimer");
				SetGiftMode(giftForPlayer);
				rewardTimerObj.SetActive(false);
			}
		}
		
	}
	
}
