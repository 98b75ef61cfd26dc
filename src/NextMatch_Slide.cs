/*
 * Fetches the player's next-match data from the server and turns it into the panels for four tabs:
 * league, cup, Champions League and a challenges tab. OnEnable wires the buttons, hides the GUI
 * and calls LoadData. LoadData posts either the tutorial fake-match request or the regular
 * next-match request. The success handlers parse the JSON into per-competition fields, pick a tab
 * through LeagueSelection, then Render animates the frame and buttons in. LeagueSelection maps
 * status strings and play_info values to panel states and sets timeLeftBeforeMatch, which Update
 * counts down every frame before reloading. A separate once-a-second gift countdown shows login
 * rewards and pops their modals.
 */
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// All screen state lives in this component's fields. The JSON objects from the last response are
/// kept, so switching tabs redraws from memory without sending a new request.
/// </summary>
public class NextMatch_Slide : Slide
{
	[HeaderAttribute("Variables")]
	public float homeShirtStartXValue = -755f;

	public float awayShirtStartXValue = 755f;

	public float delayKickOff = 0.7f;

	public float delayFrame = 0.1f;

	public MainButton buttonSelectionLeague;

	public MainButton buttonSelectionCup;

	public MainButton buttonSelectionCL;

	public MainButton buttonSelectionFanLeague;

	public MainButton openCupTournament;

	public MainButton openLeague;

	public MainButton openCLTournament;

	public MainButton buttonWaitingForDraw;

	public MainButton buttonRelegated;

	public MainButton matchReadyButton;

	public MainButton matchLiveButton;

	public MainButton waitingPrepareTacticsButton;

	public MainButton tomorrowPrepareTacticsButton;

	public MainButton finalPrepare;

	public MainButton finalPrepared;

	/// <summary>
	/// Its sprite and size are swapped between the whistle icon at 70x50 and the ball icon at
	/// 50x50, depending on whether the button kicks off or only goes to the match.
	/// </summary>
	public Image kickOffBtnImage;

	public Sprite iconWhistle;

	public Sprite iconBall;

	public MainButton winnerGoToTournament;

	public MainButton runnerUpGoToTournament;

	public MainButton waitingGoTournamentCL;

	public MainButton waitingGoTournamentCup;

	/// <summary>
	/// Overlay shown while the selected competition is in a season update. ChangeStatus and
	/// UpdateMatchInfo both hide it before drawing anything else, so it shows only when a
	/// season-update path turns it on again.
	/// </summary>
	[HeaderAttribute("SeasonUpdate")]
	public GameObject seasonUpdateObj;

	/// <summary>
	/// Set only when league, cup and Champions League all report a season update at once. The
	/// selection handlers that OnEnable installs test it before they switch tabs.
	/// </summary>
	private bool seasonUpdateOn;

	/// <summary>
	/// Set by OnDataSuccess when the matching entry has season_update true. LeagueSelection then
	/// shows the season-update overlay instead of match info, and UpdateLeagueStatus keeps that
	/// tab's button blue.
	/// </summary>
	private bool seasonUpdateLeague;

	private bool seasonUpdateCup;

	private bool seasonUpdateCL;

	public GameObject seasonUpdateBackground;

	[HeaderAttribute("Blue Backdrop thing upper")]
	public RectTransform backdropHeader;

	public RectTransform backdropFrame;

	[HeaderAttribute("Blue Backdrop thing lower")]
	public RectTransform backdropHeaderBottom;

	public RectTransform backdropFrameBottom;

	[HeaderAttribute("Shirts")]
	public AnimationCurve shirtAnimationCurve;

	[HeaderAttribute("Labels")]
	public RectTransform noMatchLabel;

	[HeaderAttribute("Kick-Off")]
	public AnimationCurve kickoffAnimationCurve;

	/// <summary>
	/// HideGUI scales the tab buttons down to this vector, and ShowButtons tweens them back up to
	/// oneVector, which gives the pop-in effect.
	/// </summary>
	private Vector3 zeroVector = new Vector3(0f, 0f, 0f);

	private Vector3 oneVector = new Vector3(1f, 1f, 1f);

	/// <summary>
	/// Indices 0 to 3 belong to tab ids 1 to 4 (league, cup, Champions League, challenges).
	/// LeagueSelection colours leagueButtons[leagueID - 1], and UpdateLeagueStatus writes to
	/// indices 0 to 3, so the array needs at least four entries.
	/// </summary>
	[HeaderAttribute("Toggle Row")]
	public MainButton[] leagueButtons;

	/// <summary>
	/// Id of the tab that LeagueSelection last drew; 0 means no tab has been drawn yet.
	/// LeagueSelection returns early when the same non-zero id is requested again, so OnDataSuccess
	/// resets this to 0 to force a redraw with fresh data.
	/// </summary>
	[HeaderAttribute("Toggle Stuff")]
	private long currentID;

	/// <summary>
	/// True when the response has the competition's key and its play_info fields could be read. It
	/// is cleared when reading them throws, and the tab then falls back to its status-based panels.
	/// </summary>
	private bool leagueMatchAvailable;

	private bool cupMatchAvailable;

	private bool championsLeagueMatchAvailable;

	private Vector3 skillCirlceStartSize;

	private JObject dataAboutMatch;

	/// <summary>
	/// The match_status object from the response. LeagueSelection and UpdateLeagueStatus read its
	/// "l", "c", "cl" and "match_tab" values, which are either status words such as "waiting" or
	/// "knocked_out", or numbers.
	/// </summary>
	private JObject matchStatusData;

	private JObject leagueMatchData;

	private JObject cupMatchData;

	private JObject championsLeagueMatchData;

	/// <summary>
	/// The competition entry for the tab being shown. TeamInfoFadeIn reads it to copy the user's
	/// group and division into DataManager.
	/// </summary>
	private JObject currentSelectedMatchData;

	private string matchLoading;

	[HeaderAttribute("MatchStatus")]
	public int matchStatus;

	public TextMeshProUGUI kickOffButtonLabel;

	public GameObject mainActionButton;

	public GameObject wonChampionsLeague;

	public GameObject wonCup;

	public GameObject runnerUps;

	public GameObject buttomButtonsHolder;

	[HeaderAttribute("MatchPages")]
	public GameObject currentStatus;

	public GameObject matchReady;

	public GameObject matchLive;

	public GameObject waitingForAway;

	public GameObject matchTomorrow;

	public GameObject matchTomorrowKickBtn;

	public GameObject noMoreMatches;

	public GameObject notQualified;

	public GameObject knockedOut;

	public GameObject winner;

	public GameObject runnerUp;

	public GameObject waitingForDraw;

	public GameObject PreparingForFinale;

	public GameObject FinaleIsPrepared;

	public GameObject waitingCL;

	public GameObject waitingCup;

	/// <summary>
	/// Panels indexed by the state number that ChangeStatus receives. Index 0 is the match panel
	/// that UpdateMatchInfo fills. Going by the calls in LeagueSelection, 1 is runner-up, 2 not
	/// qualified, 3 knocked out, 4 winner, 5 no more matches, 6 waiting for the draw and 7 waiting.
	/// </summary>
	public GameObject[] matchStatusObj;

	public GameObject cupKnockedOut;

	public GameObject championsKnockedOut;

	public GameObject cupDNQ;

	public GameObject championsDNQ;

	public GameObject winnerCup;

	public GameObject winnerCL;

	public SettingsChangeClub_ModalContent modalChangeClub;

	private bool leaguePlayNow;

	private bool cupPlayNow;

	private bool championsPlayNow;

	/// <summary>
	/// The play_in value in seconds. A positive value or -1 is split by whether the user's club
	/// plays at home; any other value counts as waiting.
	/// </summary>
	private int leaguePlayIn;

	private int cupPlayIn;

	private int championsPlayIn;

	/// <summary>
	/// Match id passed to the match redirect page by the kick-off, watch, tactics and finale
	/// buttons. It is 0 when the selected entry has no match_id, and on the challenges tab a 0
	/// stops the kick-off and watch buttons.
	/// </summary>
	private long currentMatchID;

	private bool leaguePlayIsLive;

	private bool cupPlayIsLive;

	private bool championsPlayIsLive;

	/// <summary>
	/// These four flags choose which label MatchCountdownTick writes to. UpdateMatchInfo clears all
	/// of them, then sets at most one for the state it draws.
	/// </summary>
	private bool isWaitingForHome;

	private bool isPreparingFinals;

	private bool isReadyForFinals;

	private bool isMatchReady;

	[HeaderAttribute("Challenges")]
	public GameObject challengesObj;

	public GameObject worldTourBothHolder;

	public GameObject ladderBothHolder;

	public MainButton worldTourButton;

	public MainButton fanLadderButton;

	public GameObject worldTourButtonLive;

	public GameObject fanLadderButtonLive;

	public GameObject fanLadderLockObj;

	public CanvasGroup splitterAlpha;

	private bool hasLiveWorldTourMatch;

	private bool hasLiveFanLadderMatch;

	private bool fanLadderEnabled;

	private bool worldTourSeasonUpdate;

	private bool fanLadderSeasonUpdate;

	private long liveWorldTourMatchId;

	private long liveFanLadderMatchId;

	private long timeUntilNextWorldTourMatch;

	public GameObject changeFranchiseObj;

	public MainButton changeFranchiseBtn;

	public TextMeshProUGUI changeFranchiseText;

	[HeaderAttribute("Labels")]
	public TextMeshProUGUI homeTeamName;

	[HeaderAttribute("Labels")]
	public TextMeshProUGUI homeTeamManagerName;

	public TextMeshProUGUI awayTeamName;

	public TextMeshProUGUI awayTeamManagerName;

	public TextMeshProUGUI readyForKickoffInLabel;

	public TextMeshProUGUI preparingFinaleTimeLabel;

	public TextMeshProUGUI finalPreparedTimeLabel;

	public TextMeshProUGUI waitingHomeTimerLabel;

	public TextMeshProUGUI relegatedLabel;

	public TextMeshProUGUI matchReadyLabel;

	public TextMeshProUGUI CL2ndLegLabel;

	/// <summary>
	/// The last countdown string formatted by MatchCountdownTick. It is overwritten on every tick.
	/// </summary>
	[HeaderAttribute("Timer")]
	public string timeLeftText;

	public GameObject timerObject;

	public GameObject timerButtonObject;

	private bool timerHasBeenSet;

	/// <summary>
	/// Seconds until the next match event on the selected tab. UpdateMatchInfo sets it, Update
	/// reduces it by the frame time, and OnApplicationFocus subtracts the time spent away on
	/// resume.
	/// </summary>
	private double timeLeftBeforeMatch;

	private long hours;

	private long minutes;

	private long seconds;

	private string stringHours;

	private string stringMinutes;

	private string stringSeconds;

	[HeaderAttribute("Models For Match")]
	public PlayerModelForMatch playerForMatchSystem;

	/// <summary>
	/// The tab most recently requested through LeagueSelection: 1 league, 2 cup, 3 Champions
	/// League, 4 challenges. It is assigned before the same-tab early return, so it always holds
	/// the latest click. OpenTournament and UpdateMatchInfo branch on it.
	/// </summary>
	private int leagueIdType;

	private bool isPaused;

	/// <summary>
	/// Real time since startup, recorded when the app loses focus. OnApplicationFocus subtracts it
	/// when focus returns.
	/// </summary>
	private float savedTime;

	/// <summary>
	/// Real time since startup when the next-match response arrived. UpdateMatchInfo subtracts the
	/// time since then from server durations, so a tab opened later still starts at the right
	/// value. Example: play_in is 600 and the tab is opened 15 seconds after the response, so the
	/// countdown starts at 585.
	/// </summary>
	private float timeOfData;

	/// <summary>
	/// Hours, minutes and seconds split out of giftForPlayer.timeLeft by RewardTimer, with the
	/// matching string fields below used to build the reward label.
	/// </summary>
	[HeaderAttribute("Retention Reward")]
	private long hoursTimerReward;

	[HeaderAttribute("Retention Reward")]
	private long minutesTimerReward;

	[HeaderAttribute("Retention Reward")]
	private long secondsTimerReward;

	private string stringHoursReward;

	private string stringMinutesReward;

	private string stringSecondsReward;

	public TextMeshProUGUI timeLeftRewardLabel;

	/// <summary>
	/// SetGiftMode copies the gift's remaining seconds into this field when a countdown is running.
	/// </summary>
	public long timeLeftReward;

	public int daysLeftReward;

	public GameObject rewardTimerObj;

	public GameObject rewardCardObj;

	public GameObject rewardGiftObj;

	public GameObject rewardSeperatorObj;

	/// <summary>
	/// The whole next-match response. FirstRunCheck reads its gifts, and UpdateLeagueStatus reads
	/// its season_day. Only OnDataSuccess assigns it; the tutorial path does not.
	/// </summary>
	private JObject dataForRewards;

	/// <summary>
	/// Response data handed back by a reward modal. InvokedRewardModal reads it 0.2 seconds after
	/// the modal hides.
	/// </summary>
	private JObject savedRewardData;

	/// <summary>
	/// Set in the DAY_11 branch of SetGiftMode when a once-only day check has not been marked yet.
	/// It forces the day 5 to 11 modal to open even while a countdown is still running.
	/// </summary>
	private bool show5to11;

	/// <summary>
	/// The gift parsed from data.gifts. It stays null until FirstRunCheck finds a non-empty gifts
	/// entry and keeps its old value on loads without one. RewardTimer and OnApplicationFocus
	/// change its timeLeft directly.
	/// </summary>
	private Gift giftForPlayer;

	[HeaderAttribute("Tutorial")]
	public GameObject labelForTutorialMatch;

	private Match tutorialMatch;

	public GameObject kickOffTutorialArrow;

	/// <summary>
	/// The change-club modal instance that ChangeClub creates. OnClubChangeBtnPressSuccess fills it
	/// when the settings request returns.
	/// </summary>
	private SettingsChangeClub_ModalContent spawnedChangeClubModal;

	/// <summary>
	/// On losing focus this records the real time. On regaining focus it subtracts the time away
	/// from the match countdown and, while the reward timer is showing, from the gift's seconds, so
	/// both keep to wall time. Example: focus is lost at 100.0 and regained at 160.5, so the match
	/// countdown drops by 60.5 and the gift drops by 60, because the cast truncates. giftForPlayer
	/// must be set whenever rewardTimerObj is active.
	/// </summary>
	private void OnApplicationFocus(bool hasFocus)
	{
		isPaused = !hasFocus;
		if (isPaused)
		{
			savedTime = Time.realtimeSinceStartup;
			return;
		}
		timeLeftBeforeMatch -= Time.realtimeSinceStartup - savedTime;
		if (rewardTimerObj.activeSelf)
		{
			giftForPlayer.timeLeft -= (long)(Time.realtimeSinceStartup - savedTime);
		}
	}

	/// <summary>
	/// The header title comes from a localisation key, so it follows the current language.
	/// </summary>
	public override string GetSlideName()
	{
		return ScriptLocalization.Get("Page Headers/Next Match");
	}

	protected override void OnEnable()
	{
		// A zero-second tween places the bottom button row at y -600, off screen, straight away.
		// ShowButtons later slides it up to -360 once the data has arrived.
		LeanTween.moveLocalY(buttomButtonsHolder, -600f, 0f).setEase(LeanTweenType.easeInCubic);
		if (Config.DEBUG)
		{
			AlreRix.Log("AppManager FirstTimeNextMatch: " + TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_ARROW));
		}
		// If the day-1 retention flow is done but the first-match check is not, or if the user
		// already has retention rewards or has started the tutorial flow, all three first-match
		// events are marked complete. This skips the tutorial fake match.
		if ((!TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_CHECK) && TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISDONE)) || DataManager.Instance.HasGottenRetetionRewards || DataManager.Instance.HasStartedTutorialFlow)
		{
			TutorialProgress.MarkEventAsCompleted(TutorialEvent.FIRST_MATCH_CHECK);
			TutorialProgress.MarkEventAsCompleted(TutorialEvent.FIRST_MATCH_UNDERWAY_CHECK);
			TutorialProgress.MarkEventAsCompleted(TutorialEvent.FIRST_MATCH_DONE);
		}
		// The condition holds when either FIRST_MATCH_CHECK or FIRST_MATCH_DONE is still open.
		// Marking FIRST_MATCH_CHECK here means LoadData then takes its tutorial branch whenever
		// FIRST_MATCH_DONE is still open. The competition tabs are hidden so only the tutorial
		// match can be used.
		if (!TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_CHECK) || (TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_CHECK) && !TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_DONE)))
		{
			TutorialProgress.MarkEventAsCompleted(TutorialEvent.FIRST_MATCH_CHECK);
			buttonSelectionLeague.gameObject.SetActive(false);
			buttonSelectionCup.gameObject.SetActive(false);
			buttonSelectionCL.gameObject.SetActive(false);
			buttonSelectionFanLeague.gameObject.SetActive(false);
			labelForTutorialMatch.SetActive(true);
		}
		// These handlers are assigned with '=' and so replace any earlier handler. They are not
		// removed in OnDisable; OnDataSuccess and UpdateLeagueStatus replace them again after data
		// arrives. The challenges tab handler does not test seasonUpdateOn.
		buttonWaitingForDraw.ButtonClick = delegate
		{
			OpenTournament();
		};
		buttonSelectionLeague.ButtonClick = delegate
		{
			if (!seasonUpdateOn)
			{
				LeagueSelection(1);
			}
		};
		buttonSelectionCup.ButtonClick = delegate
		{
			if (!seasonUpdateOn)
			{
				LeagueSelection(2);
			}
		};
		buttonSelectionCL.ButtonClick = delegate
		{
			if (!seasonUpdateOn)
			{
				LeagueSelection(3);
			}
		};
		buttonSelectionFanLeague.ButtonClick = delegate
		{
			LeagueSelection(4);
		};
		// Each '+=' here is paired with a '-=' in OnDisable. Adding a subscription without its
		// removal would stack duplicate handlers every time the slide is enabled again.
		tomorrowPrepareTacticsButton.ButtonClick += OpenTactics;
		waitingPrepareTacticsButton.ButtonClick += OpenTactics;
		openCLTournament.ButtonClick += OpenTournament;
		openCupTournament.ButtonClick += OpenTournament;
		matchReadyButton.ButtonClick += MatchKickOffGo;
		matchLiveButton.ButtonClick += WatchMatchGo;
		finalPrepare.ButtonClick += GoToPreparationFinaleMatch;
		finalPrepared.ButtonClick += GoToPreparedFinaleMatch;
		openLeague.ButtonClick += OpenLeague;
		winnerGoToTournament.ButtonClick += OpenTournament;
		runnerUpGoToTournament.ButtonClick += OpenTournament;
		waitingGoTournamentCL.ButtonClick += OpenTournament;
		waitingGoTournamentCup.ButtonClick += OpenTournament;
		buttonRelegated.ButtonClick += ChangeClub;
		// HideGUI has to run before LoadData, so the tab buttons sit at zero scale and the lower
		// frame is collapsed before Render animates them in.
		HideGUI();
		LoadData();
	}

	/// <summary>
	/// Removes the subscriptions that OnEnable added and stops pending invokes and header tweens,
	/// so nothing keeps acting on the slide while it is hidden.
	/// </summary>
	protected override void OnDisable()
	{
		tomorrowPrepareTacticsButton.ButtonClick -= OpenTactics;
		waitingPrepareTacticsButton.ButtonClick -= OpenTactics;
		openCLTournament.ButtonClick -= OpenTournament;
		openCupTournament.ButtonClick -= OpenTournament;
		matchReadyButton.ButtonClick -= MatchKickOffGo;
		matchLiveButton.ButtonClick -= WatchMatchGo;
		finalPrepare.ButtonClick -= GoToPreparationFinaleMatch;
		finalPrepared.ButtonClick -= GoToPreparedFinaleMatch;
		openLeague.ButtonClick -= OpenLeague;
		winnerGoToTournament.ButtonClick -= OpenTournament;
		runnerUpGoToTournament.ButtonClick -= OpenTournament;
		waitingGoTournamentCL.ButtonClick -= OpenTournament;
		waitingGoTournamentCup.ButtonClick -= OpenTournament;
		buttonRelegated.ButtonClick -= ChangeClub;
		// With no arguments, CancelInvoke stops every Invoke and InvokeRepeating on this
		// component. That includes the RewardTimer repeat and any pending InvokedRewardModal call.
		CancelInvoke();
		if (backdropHeader != null)
		{
			Pro11Helper.CancelTweens(backdropHeader.gameObject);
		}
	}

	/// <summary>
	/// Shows the loading overlay and posts one of two requests, both with empty arguments. On
	/// success the overlay is hidden by Render or by the tutorial handler. MatchCountdownTick also
	/// calls this when a countdown runs out, so every expiry is followed by a fresh load.
	/// </summary>
	private void LoadData()
	{
		ShowLoadingOverlay(true);
		TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_ARROW);
		// The tutorial request is used only while FIRST_MATCH_CHECK is set and FIRST_MATCH_DONE is
		// still open, which is the state OnEnable leaves for a first-time user.
		if (TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_CHECK) && !TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_DONE))
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			APICallManager.Instance.Post(args, "tutorial/get-fake-match", OnDataSuccessTutorial);
		}
		else
		{
			Dictionary<string, string> args2 = new Dictionary<string, string>();
			APICallManager.Instance.Post(args2, "match/get-next-match", OnDataSuccess);
		}
	}

	/// <summary>
	/// Builds the fake tutorial match on panel 0. It shows either the live panel, once the underway
	/// event is done, or the ready panel with a kick-off button. Both buttons open the match center
	/// with isTutorial set to 1 and the raw response. Nothing on screen changes when data is null
	/// or carries an error.
	/// </summary>
	private void OnDataSuccessTutorial(JObject data)
	{
		if (Config.DEBUG)
		{
			Debug.Log("NEXT MATCH DATA: " + data);
		}
		if (data != null && !JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
		{
			HideLoadingOverlay();
			// The normal kick-off and watch handlers are taken off and the buttons are given
			// direct assignments, so in the tutorial they lead only to the tutorial match center.
			matchReadyButton.ButtonClick -= MatchKickOffGo;
			matchLiveButton.ButtonClick -= WatchMatchGo;
			// Clearing firstRun before activating the panel changes how its EntryAnimation behaves
			// on this activation.
			matchStatusObj[0].GetComponent<EntryAnimation>().firstRun = false;
			matchStatusObj[0].SetActive(true);
			tutorialMatch = new Match(data["data"]["match"]);
			if (TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_UNDERWAY_CHECK))
			{
				matchLive.SetActive(true);
				matchLiveButton.ButtonClick = delegate
				{
					PageManager.Instance.ShowPage(PageState.Page_MatchCenter, PageOptions.GetInstance("isTutorial", 1).SetData(data));
				};
			}
			else
			{
				matchReady.SetActive(true);
				mainActionButton.GetComponent<MainButton>().SetLabel(ScriptLocalization.Get("Matches/Kick-off"));
				kickOffBtnImage.GetComponent<RectTransform>().sizeDelta = new Vector2(70f, 50f);
				kickOffBtnImage.sprite = iconWhistle;
				// Kick-off marks FIRST_MATCH_UNDERWAY_CHECK before leaving, so the next visit to
				// this slide takes the live-panel branch above.
				matchReadyButton.ButtonClick = delegate
				{
					TutorialProgress.MarkEventAsCompleted(TutorialEvent.FIRST_MATCH_UNDERWAY_CHECK);
					PageManager.Instance.ShowPage(PageState.Page_MatchCenter, PageOptions.GetInstance("isTutorial", 1).SetData(data));
					DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 1, 10, 2);
				};
			}
			homeTeamName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
			homeTeamManagerName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
			awayTeamName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
			awayTeamManagerName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
			// The flag goes before the home name and after the away name, so the two sides mirror
			// each other. Only the home manager gets the sprite prefix in the tutorial.
			homeTeamName.text = InlineFlags.getFlag(tutorialMatch.clubs.home.country) + " " + tutorialMatch.clubs.home.nameMed;
			homeTeamManagerName.text = "<sprite=10> " + tutorialMatch.clubs.home.managerName;
			awayTeamName.text = tutorialMatch.clubs.away.nameMed + InlineFlags.getFlag(tutorialMatch.clubs.away.country);
			awayTeamManagerName.text = tutorialMatch.clubs.away.managerName;
			if (!TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_MATCH_UNDERWAY_CHECK))
			{
				// Loop count -1 makes the arrow bob up and down without end. The arrow fades in
				// over 0.5 seconds, and only before the tutorial match has been started.
				LeanTween.moveLocalY(kickOffTutorialArrow, 375f, 1.5f).setLoopPingPong(-1);
				LeanTween.alphaCanvas(kickOffTutorialArrow.GetComponent<CanvasGroup>(), 1f, 0.5f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.1f);
			}
			List<Player> homePreviewPlayers = new List<Player>();
			List<Player> awayPreviewPlayers = new List<Player>();
			// Picks three random outfield players per side for the preview models. Each pick is
			// independent, so the same player can appear twice. Random.Range with int arguments
			// excludes its upper bound, so every index is valid. Each squad must contain at least
			// one player who is not a goalkeeper, or the retry loop cannot end.
			for (int i = 0; i < 3; i++)
			{
				Player player = tutorialMatch.clubs.home.players[Random.Range(0, tutorialMatch.clubs.home.players.Count)];
				while (player.type_simplified == Player.PlayerTypeSimplified.goalkeeper)
				{
					player = tutorialMatch.clubs.home.players[Random.Range(0, tutorialMatch.clubs.home.players.Count)];
				}
				homePreviewPlayers.Add(player);
				player = tutorialMatch.clubs.away.players[Random.Range(0, tutorialMatch.clubs.away.players.Count)];
				while (player.type_simplified == Player.PlayerTypeSimplified.goalkeeper)
				{
					player = tutorialMatch.clubs.away.players[Random.Range(0, tutorialMatch.clubs.away.players.Count)];
				}
				awayPreviewPlayers.Add(player);
			}
			playerForMatchSystem.SetModelsForMatch(homePreviewPlayers, awayPreviewPlayers);
			Render(true);
		}
	}

	/// <summary>
	/// Stores the response and its arrival time, then parses the world tour, ladder, league, cup
	/// and Champions League entries into fields. LeagueSelection then opens the tab named by
	/// match_tab. The all-three-season-update case is handled next, then live tabs are greyed and
	/// the buttons rendered. When there is an error or no match, only Render(false) and
	/// FirstRunCheck run.
	/// </summary>
	private void OnDataSuccess(JObject data)
	{
		if (Config.DEBUG)
		{
			Debug.Log("NEXT MATCH DATA: " + data);
		}
		dataForRewards = data;
		timeOfData = Time.realtimeSinceStartup;
		// Without this reset, a reload while the same tab was showing would hit LeagueSelection's
		// same-tab shortcut and keep the old panels.
		currentID = 0L;
		if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["match"]))
		{
			matchStatusData = data["data"]["match"]["match_status"].ToObject<JObject>();
			if (Config.DEBUG)
			{
				AlreRix.Log("HOME: " + data);
			}
			if (Config.DEBUG)
			{
				Debug.Log(string.Concat(dataForRewards["data"]["gifts"], " ", TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_REWARD_CHECK)));
			}
			// A non-empty gifts entry, earlier retention rewards or a completed tutorial clear
			// RETENTION_REWARD_CHECK. The start-tutorial-retention request below therefore goes
			// out only when the flag was already set and none of these hold.
			if ((JsonUtilityFunctions.CheckIfJTokenExists(dataForRewards["data"]["gifts"]) && dataForRewards["data"]["gifts"].HasValues) || DataManager.Instance.HasGottenRetetionRewards || DataManager.Instance.TutorialHasBeenCompleted)
			{
				TutorialProgress.MarkEventAsUncompleted(TutorialEvent.RETENTION_REWARD_CHECK);
			}
			if (TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_REWARD_CHECK))
			{
				Dictionary<string, string> args = new Dictionary<string, string>();
				// The request is sent silently, and its callback only changes the
				// RETENTION_REWARD_CHECK flag; nothing on the screen depends on it.
				APICallManager.Instance.PostSilent(args, "tutorial/start-tutorial-retention", delegate(JObject dataRet)
				{
					if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
					{
						TutorialProgress.MarkEventAsCompleted(TutorialEvent.RETENTION_REWARD_CHECK);
					}
					else
					{
						TutorialProgress.MarkEventAsUncompleted(TutorialEvent.RETENTION_REWARD_CHECK);
					}
				});
			}
			// The match entry must also not be a literal false. Concatenating it with an empty
			// string gives the token's text, and ToLower turns a JSON false, whose text is
			// "False", into "false", so that case skips the block.
			if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["match"]) && !"false".Equals(string.Concat(data["data"]["match"], string.Empty).ToLower()))
			{
				JToken jToken = data["data"]["match"];
				// For world tour, next_match_in is stored when present. A true season_update wins
				// over match_id and clears the live state. If "wt" exists but has neither key, the
				// live flag and id keep their values from the previous load.
				if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["wt"]))
				{
					if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["wt"]["next_match_in"]))
					{
						timeUntilNextWorldTourMatch = jToken["wt"]["next_match_in"].ToObject<long>();
					}
					worldTourSeasonUpdate = false;
					if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["wt"]["season_update"]) && jToken["wt"]["season_update"].ToObject<bool>())
					{
						worldTourSeasonUpdate = true;
						hasLiveWorldTourMatch = false;
						liveWorldTourMatchId = 0L;
					}
					else if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["wt"]["match_id"]))
					{
						hasLiveWorldTourMatch = true;
						liveWorldTourMatchId = jToken["wt"]["match_id"].ToObject<long>();
					}
				}
				else
				{
					worldTourSeasonUpdate = false;
					hasLiveWorldTourMatch = false;
					liveWorldTourMatchId = 0L;
				}
				// For the ladder, a season update disables it. Otherwise show=true enables it and
				// records whether a live match id is present. If "ld" exists with neither a season
				// update nor show=true, the enabled and live values from the previous load remain.
				if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["ld"]))
				{
					fanLadderSeasonUpdate = false;
					if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["ld"]["season_update"]) && jToken["ld"]["season_update"].ToObject<bool>())
					{
						fanLadderSeasonUpdate = true;
						fanLadderEnabled = false;
						hasLiveFanLadderMatch = false;
						liveFanLadderMatchId = 0L;
					}
					else if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["ld"]["show"]) && jToken["ld"]["show"].ToObject<bool>())
					{
						fanLadderEnabled = true;
						if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["ld"]["match_id"]))
						{
							hasLiveFanLadderMatch = true;
							liveFanLadderMatchId = jToken["ld"]["match_id"].ToObject<long>();
						}
						else
						{
							hasLiveFanLadderMatch = false;
							liveFanLadderMatchId = 0L;
						}
					}
				}
				else
				{
					fanLadderSeasonUpdate = false;
					fanLadderEnabled = false;
					hasLiveFanLadderMatch = false;
					liveFanLadderMatchId = 0L;
				}
				// Availability only means the key exists here. The season-update check below keeps
				// it true, and a failed play_info read sets it back to false.
				leagueMatchAvailable = JsonUtilityFunctions.CheckIfJTokenExists(jToken["l"]);
				cupMatchAvailable = JsonUtilityFunctions.CheckIfJTokenExists(jToken["c"]);
				championsLeagueMatchAvailable = JsonUtilityFunctions.CheckIfJTokenExists(jToken["cl"]);
				// The season flags are reset on every load, so a season update from an earlier
				// response does not linger.
				seasonUpdateLeague = false;
				seasonUpdateCup = false;
				seasonUpdateCL = false;
				seasonUpdateOn = false;
				if (leagueMatchAvailable)
				{
					// A season update turns the button blue with a Pending line and skips
					// play_info. LeagueSelection then shows the season-update overlay and never
					// reads the match fields for this competition.
					if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["l"]["season_update"]) && jToken["l"]["season_update"].ToObject<bool>())
					{
						seasonUpdateLeague = true;
						leagueButtons[0].ButtonColor = MainButton.ButtonColors.Blue;
						leagueButtons[0].labelText.text = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/League") + "</uppercase>\n<size=20><Aabb>" + ScriptLocalization.Get("Matches/Pending") + "</Aabb></size>";
					}
					else
					{
						// All three play_info values must be present and convertible. Any
						// exception, for example a missing play_info, makes the league count as
						// unavailable, while leagueMatchData keeps the entry that was already
						// assigned.
						try
						{
							leagueMatchData = jToken["l"].ToObject<JObject>();
							leaguePlayNow = leagueMatchData["play_info"]["play_now"].ToObject<bool>();
							leaguePlayIsLive = leagueMatchData["play_info"]["is_live"].ToObject<bool>();
							leaguePlayIn = leagueMatchData["play_info"]["play_in"].ToObject<int>();
						}
						catch (System.Exception ex3)
						{
							if (Config.DEBUG)
							{
								AlreRix.Log("LEAGUE missing (Lazy data check)", ex3.StackTrace, jToken["l"]);
							}
							leagueMatchAvailable = false;
						}
					}
				}
				// Same pattern as the league for the cup, writing to leagueButtons[1] and the cup
				// fields.
				if (cupMatchAvailable)
				{
					if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["c"]["season_update"]) && jToken["c"]["season_update"].ToObject<bool>())
					{
						seasonUpdateCup = true;
						leagueButtons[1].ButtonColor = MainButton.ButtonColors.Blue;
						leagueButtons[1].labelText.text = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Cup") + "</uppercase>\n<size=20><Aabb>" + ScriptLocalization.Get("Matches/Pending") + "</Aabb></size>";
					}
					else
					{
						try
						{
							cupMatchData = jToken["c"].ToObject<JObject>();
							cupPlayNow = cupMatchData["play_info"]["play_now"].ToObject<bool>();
							cupPlayIsLive = cupMatchData["play_info"]["is_live"].ToObject<bool>();
							cupPlayIn = cupMatchData["play_info"]["play_in"].ToObject<int>();
						}
						catch (System.Exception ex2)
						{
							if (Config.DEBUG)
							{
								AlreRix.Log("CUP missing (Lazy data check)", ex2.StackTrace, jToken["c"]);
							}
							cupMatchAvailable = false;
						}
					}
				}
				// Same pattern again for the Champions League, writing to leagueButtons[2] and the
				// Champions League fields.
				if (championsLeagueMatchAvailable)
				{
					if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["cl"]["season_update"]) && jToken["cl"]["season_update"].ToObject<bool>())
					{
						seasonUpdateCL = true;
						leagueButtons[2].ButtonColor = MainButton.ButtonColors.Blue;
						leagueButtons[2].labelText.text = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Champions League") + "</uppercase>\n<size=20><Aabb>" + ScriptLocalization.Get("Matches/Pending") + "</Aabb></size>";
					}
					else
					{
						try
						{
							championsLeagueMatchData = jToken["cl"].ToObject<JObject>();
							championsPlayNow = championsLeagueMatchData["play_info"]["play_now"].ToObject<bool>();
							championsPlayIsLive = championsLeagueMatchData["play_info"]["is_live"].ToObject<bool>();
							championsPlayIn = championsLeagueMatchData["play_info"]["play_in"].ToObject<int>();
						}
						catch (System.Exception ex)
						{
							if (Config.DEBUG)
							{
								AlreRix.Log("CL missing (Lazy data check)", ex.StackTrace, jToken["cl"]);
							}
							championsLeagueMatchAvailable = false;
						}
					}
				}
			}
			// match_tab picks the opening tab: "l" gives 1, "c" gives 2, "cl" gives 3 and "ch"
			// gives 4. Any other value opens the league.
			if (matchStatusData["match_tab"].ToObject<string>().Equals("l"))
			{
				LeagueSelection(1);
			}
			else if (matchStatusData["match_tab"].ToObject<string>().Equals("c"))
			{
				LeagueSelection(2);
			}
			else if (matchStatusData["match_tab"].ToObject<string>().Equals("cl"))
			{
				LeagueSelection(3);
			}
			else if (matchStatusData["match_tab"].ToObject<string>().Equals("ch"))
			{
				LeagueSelection(4);
			}
			else
			{
				LeagueSelection(1);
			}
			// When all three competitions are in a season update, the overlay replaces everything,
			// all three buttons read Pending in blue, and the method returns after Render and
			// FirstRunCheck. It skips the greying and handler setup below, which LeagueSelection
			// has already done through UpdateLeagueStatus.
			if (seasonUpdateLeague && seasonUpdateCup && seasonUpdateCL)
			{
				seasonUpdateOn = true;
				seasonUpdateObj.SetActive(true);
				seasonUpdateBackground.SetActive(true);
				leagueButtons[0].labelText.text = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/League") + "</uppercase>\n<size=20><Aabb>" + ScriptLocalization.Get("Matches/Pending") + "</Aabb></size>";
				leagueButtons[1].labelText.text = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Cup") + "</uppercase>\n<size=20><Aabb>" + ScriptLocalization.Get("Matches/Pending") + "</Aabb></size>";
				leagueButtons[2].labelText.text = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Champions League") + "</uppercase>\n<size=20><Aabb>" + ScriptLocalization.Get("Matches/Pending") + "</Aabb></size>";
				for (int i = 0; i < 3; i++)
				{
					leagueButtons[i].ButtonColor = MainButton.ButtonColors.Blue;
				}
				Render(true);
				FirstRunCheck();
				return;
			}
			// While one competition's match is live, the other two tabs that have matches turn
			// grey. A tab with no match keeps its colour.
			if (leaguePlayIsLive)
			{
				if (cupMatchAvailable)
				{
					leagueButtons[1].ButtonColor = MainButton.ButtonColors.Grey;
				}
				if (championsLeagueMatchAvailable)
				{
					leagueButtons[2].ButtonColor = MainButton.ButtonColors.Grey;
				}
			}
			if (cupPlayIsLive)
			{
				if (leagueMatchAvailable)
				{
					leagueButtons[0].ButtonColor = MainButton.ButtonColors.Grey;
				}
				if (championsLeagueMatchAvailable)
				{
					leagueButtons[2].ButtonColor = MainButton.ButtonColors.Grey;
				}
			}
			if (championsPlayIsLive)
			{
				if (leagueMatchAvailable)
				{
					leagueButtons[0].ButtonColor = MainButton.ButtonColors.Grey;
				}
				if (cupMatchAvailable)
				{
					leagueButtons[1].ButtonColor = MainButton.ButtonColors.Grey;
				}
			}
			// Example: the league is live and the cup has a match. In the cup handler, the first
			// clause fails because of leaguePlayIsLive, cupPlayIsLive is false, and
			// !cupMatchAvailable is false, so the click is ignored. A tab without a match stays
			// clickable through the last clause.
			buttonSelectionLeague.ButtonClick = delegate
			{
				if ((leagueMatchAvailable && !cupPlayIsLive && !championsPlayIsLive) || leaguePlayIsLive || !leagueMatchAvailable)
				{
					LeagueSelection(1);
				}
			};
			buttonSelectionCup.ButtonClick = delegate
			{
				if ((cupMatchAvailable && !leaguePlayIsLive && !championsPlayIsLive) || cupPlayIsLive || !cupMatchAvailable)
				{
					LeagueSelection(2);
				}
			};
			buttonSelectionCL.ButtonClick = delegate
			{
				if ((championsLeagueMatchAvailable && !leaguePlayIsLive && !cupPlayIsLive) || championsPlayIsLive || !championsLeagueMatchAvailable)
				{
					LeagueSelection(3);
				}
			};
			Render(true);
		}
		else
		{
			// Render does not use its argument, so the frame and buttons animate in the same way
			// with or without a match.
			Render(false);
		}
		FirstRunCheck();
	}

	/// <summary>
	/// Runs after every regular load. It first parses and applies a gift when the response has a
	/// non-empty gifts entry. It then marks the next-match arrow tutorial events, and finally
	/// closes the day-1 retention flow.
	/// </summary>
	private void FirstRunCheck()
	{
		if (!JsonUtilityFunctions.CheckIfJTokenExists(dataForRewards["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(dataForRewards["data"]["gifts"]) && dataForRewards["data"]["gifts"].HasValues)
		{
			if (Config.DEBUG)
			{
				AlreRix.Log(dataForRewards["data"]["gifts"]);
			}
			giftForPlayer = Gift.GiftFromToken(dataForRewards["data"]["gifts"]);
			SetGiftMode(giftForPlayer);
		}
		// True only while NEXTMATCH_ARROW is open and the gift still allows waiting: there is no
		// gift, no countdown, a running countdown without days, or a day-based gift before day 7.
		// Example: a day-based gift on day 7 with a countdown makes it false.
		bool waitingForArrow = !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_ARROW) && (giftForPlayer == null || !giftForPlayer.hasCountdown || (!giftForPlayer.hasDays && giftForPlayer.timeLeft > 0) || (giftForPlayer.hasDays && giftForPlayer.day < 7));
		if (!waitingForArrow)
		{
			// The first arrow event is marked first. The second is marked only on a later run,
			// either when the creation-date difference is positive and the gift conditions allow
			// it, or when no modal is open.
			if (!TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_ARROW))
			{
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_ARROW);
			}
			else if (!TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMACH_ARROW2) && Pro11Helper.TimeDifferenceTwoDates(DataManager.Instance.CREATED_DATE, true) > 0 && (giftForPlayer == null || !giftForPlayer.hasCountdown || (!Modal.Instance.IsVisible && !Modal_Staff.Instance.IsVisible && !giftForPlayer.hasDays && giftForPlayer.timeLeft > 0) || (giftForPlayer.hasDays && giftForPlayer.day < 7)))
			{
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMACH_ARROW2);
			}
			else if (!Modal.Instance.IsVisible && !Modal_Staff.Instance.IsVisible && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMACH_ARROW2))
			{
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMACH_ARROW2);
			}
		}
		// InvokedRewardModal marks RETENTION_DAY1_ISON after a reward modal closes. The next run
		// here marks it done and sets HasGottenRetetionRewards, which OnEnable then uses to skip
		// the tutorial match.
		if (TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISON) && !TutorialProgress.IsEventCompleted(TutorialEvent.RETENTION_DAY1_ISDONE))
		{
			TutorialProgress.MarkEventAsCompleted(TutorialEvent.RETENTION_DAY1_ISDONE);
			DataManager.Instance.HasGottenRetetionRewards = true;
		}
	}

	/// <summary>
	/// First shows the countdown widget when the gift has time left, then pops the modal that fits
	/// the gift type. RewardTimer calls this again once the countdown passes zero. That second call
	/// takes the expired branches, and the widget block is skipped because timeLeft is no longer
	/// positive.
	/// </summary>
	private void SetGiftMode(Gift giftToUse)
	{
		if (giftToUse.hasCountdown && giftToUse.timeLeft > 0)
		{
			timeLeftReward = giftToUse.timeLeft;
			StartRewardCounter();
			rewardSeperatorObj.SetActive(true);
			timeLeftRewardLabel.gameObject.SetActive(true);
			// DAY_1, DAY_4 and DAY_11 show a card icon, and every other type shows a gift box. The
			// separator is moved to suit the height of each icon.
			if (giftToUse.type.Equals("DAY_1") || giftToUse.type.Equals("DAY_11") || giftToUse.type.Equals("DAY_4"))
			{
				rewardGiftObj.SetActive(false);
				rewardCardObj.SetActive(true);
				rewardSeperatorObj.transform.localPosition = new Vector3(640.1f, 205f, 0f);
			}
			else
			{
				rewardCardObj.SetActive(false);
				rewardGiftObj.SetActive(true);
				rewardSeperatorObj.transform.localPosition = new Vector3(640.1f, 213.6f, 0f);
			}
		}
		// DAY_1 uses the tier-1 unknown card sprite. With time still left and the reward check
		// unmarked, the retention modal pops once. With the countdown expired, the reward modal
		// pops instead. The check is marked in both cases, so the retention modal is only ever
		// shown on the first visit.
		if (giftToUse.type.Equals("DAY_1"))
		{
			rewardCardObj.GetComponent<Image>().sprite = ConfigManager.Instance.playerCardConfig.unknownRarityCardTier[1];
			if (giftToUse.hasCountdown && giftToUse.timeLeft > 0 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_CHECK))
			{
				ConfigManager.Instance.modalConfig.PopRetentionRewardModal();
				DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 12, 10, 2);
			}
			else if (giftToUse.hasCountdown && giftToUse.timeLeft <= 0)
			{
				PopReward(giftToUse.type);
			}
			TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_CHECK);
		}
		else if (giftToUse.type.Equals("DAY_2") || giftToUse.type.Equals("DAY_3") || giftToUse.type.Equals("DAY_4"))
		{
			rewardCardObj.GetComponent<Image>().sprite = ConfigManager.Instance.playerCardConfig.unknownRarityCardTier[2];
			if ((giftToUse.hasCountdown && giftToUse.timeLeft <= 0) || !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY2_CHECK))
			{
				if (giftToUse.type.Equals("DAY_2"))
				{
					PopRewardDay2to4(giftToUse.type, 2, giftToUse.timeLeft);
				}
				else if (giftToUse.type.Equals("DAY_3"))
				{
					PopRewardDay2to4(giftToUse.type, 3, giftToUse.timeLeft);
				}
				else if (giftToUse.type.Equals("DAY_4"))
				{
					PopRewardDay2to4(giftToUse.type, 4, giftToUse.timeLeft);
				}
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY2_CHECK);
			}
		}
		else if (giftToUse.type.Equals("DAY_11"))
		{
			rewardCardObj.GetComponent<Image>().sprite = ConfigManager.Instance.playerCardConfig.unknownRarityCardTier[3];
			if (giftToUse.hasDays && !giftToUse.hasCountdown)
			{
				rewardSeperatorObj.SetActive(true);
				rewardSeperatorObj.transform.localPosition = new Vector3(640.1f, 205f, 0f);
				rewardCardObj.SetActive(true);
				rewardTimerObj.SetActive(true);
				timeLeftRewardLabel.gameObject.SetActive(true);
				timeLeftRewardLabel.color = ColorSwatches.TextOrange;
				timeLeftRewardLabel.text = 7 - giftToUse.day + " " + ScriptLocalization.Get("Misc/Time/days");
			}
			// DAY5_CHECK makes the modal pop once. After that, each day value from 1 to 7 has its
			// own check, so the modal pops at most once per day. It also pops whenever the
			// countdown has expired.
			show5to11 = false;
			if (!TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY5_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY5_CHECK);
			}
			if (giftToUse.day == 1 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY6_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY6_CHECK);
			}
			else if (giftToUse.day == 2 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY7_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY7_CHECK);
			}
			else if (giftToUse.day == 3 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY8_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY8_CHECK);
			}
			else if (giftToUse.day == 4 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY9_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY9_CHECK);
			}
			else if (giftToUse.day == 5 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY10_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY10_CHECK);
			}
			else if (giftToUse.day == 6 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY11_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY11_CHECK);
			}
			else if (giftToUse.day == 7 && !TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY12_CHECK))
			{
				show5to11 = true;
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.NEXTMATCH_REWARD_DAY12_CHECK);
			}
			if ((giftToUse.hasCountdown && giftToUse.timeLeft <= 0) || show5to11)
			{
				PopRewardDay5to11(giftToUse.type, giftToUse.day, giftToUse.hasCountdown, giftToUse.timeLeft);
			}
		}
	}

	/// <summary>
	/// The modal is created from the config prefab, and OnHide is assigned before Show. OnHide is a
	/// single delegate, so only the most recent pop's callback runs. When the modal returns data,
	/// InvokedRewardModal is scheduled 0.2 seconds later and the countdown restarts with
	/// modal.savedTimer: as a gift for day 2, as a card for day 3, and not at all for day 4.
	/// </summary>
	public void PopRewardDay2to4(string rewardStringType, int whichDay, long timeLeftRewardModal)
	{
		LoginReward2t4_ModalContent modal = Object.Instantiate(ConfigManager.Instance.modalConfig.loginRewardModalDay2To4);
		Modal.Instance.OnHide = delegate
		{
			if (modal.savedData != null)
			{
				savedRewardData = modal.savedData;
				Invoke("InvokedRewardModal", 0.2f);
				if (whichDay == 2)
				{
					StartRewardCounterIsGift(modal.savedTimer);
				}
				else if (whichDay == 3)
				{
					StartRewardCounterIsCard(modal.savedTimer);
				}
			}
		};
		// The top bar's image blocker is turned off after the modal opens, which leaves the top
		// bar usable.
		Modal.Instance.SetContent(modal.gameObject).Show(false);
		modal.SetData(rewardStringType, whichDay, timeLeftRewardModal);
		PageManager.Instance.GetTopBar().imageBlocker.SetActive(false);
	}

	/// <summary>
	/// Same pattern as PopRewardDay2to4 but without restarting a countdown. Only rewardedData is
	/// kept for InvokedRewardModal.
	/// </summary>
	public void PopRewardDay5to11(string rewardStringType, int whichDay, bool hasTimer, long timeLeftRewardModel)
	{
		LoginReward5t11_ModalContent modal = Object.Instantiate(ConfigManager.Instance.modalConfig.loginRewardModalDay5to11);
		Modal.Instance.OnHide = delegate
		{
			if (modal.rewardedData != null)
			{
				savedRewardData = modal.rewardedData;
				Invoke("InvokedRewardModal", 0.2f);
			}
		};
		Modal.Instance.SetContent(modal.gameObject).Show(false);
		modal.SetData(rewardStringType, whichDay, hasTimer, timeLeftRewardModel);
		PageManager.Instance.GetTopBar().imageBlocker.SetActive(false);
	}

	/// <summary>
	/// Unlike the other two pop methods, the reward type is set before the modal is shown.
	/// </summary>
	private void PopReward(string rewardStringType)
	{
		LoginReward_ModalContent modal = Object.Instantiate(ConfigManager.Instance.modalConfig.loginRewardModal);
		modal.SetRewardType(rewardStringType);
		Modal.Instance.OnHide = delegate
		{
			if (modal.rewardData != null)
			{
				savedRewardData = modal.rewardData;
				Invoke("InvokedRewardModal", 0.2f);
			}
		};
		Modal.Instance.SetContent(modal.gameObject).Show(false);
		PageManager.Instance.GetTopBar().imageBlocker.SetActive(false);
	}

	/// <summary>
	/// Marks RETENTION_DAY1_ISON so the next FirstRunCheck can close the day-1 flow. If the saved
	/// reward data has a claimed entry, the claimed bonus packs are shown. savedRewardData must
	/// hold a data object when this runs.
	/// </summary>
	private void InvokedRewardModal()
	{
		TutorialProgress.MarkEventAsCompleted(TutorialEvent.RETENTION_DAY1_ISON);
		PageManager.Instance.GetTopBar().imageBlocker.SetActive(false);
		if (JsonUtilityFunctions.CheckIfJTokenExists(savedRewardData["data"]["claimed"]))
		{
			ConfigManager.Instance.modalConfig.PopBonusPacksClaimed(savedRewardData["data"]["claimed"], true);
		}
	}

	/// <summary>
	/// hasMatch is not read. Both outcomes hide the loading overlay, unfold the lower frame and
	/// bring in the buttons.
	/// </summary>
	private void Render(bool hasMatch)
	{
		HideLoadingOverlay();
		FrameActivate();
		ShowButtons();
	}

	/// <summary>
	/// Activates only matchStatusObj[matchStatus] and hides all the others. An index outside the
	/// array hides every panel. Index 0 replays its EntryAnimation each time, index 1 also turns on
	/// runnerUps, and the challenges, second-leg and season-update views are always hidden first.
	/// </summary>
	public void ChangeStatus(int matchStatus)
	{
		challengesObj.SetActive(false);
		CL2ndLegLabel.gameObject.SetActive(false);
		seasonUpdateObj.SetActive(false);
		seasonUpdateBackground.SetActive(false);
		for (int i = 0; i < matchStatusObj.Length; i++)
		{
			if (i == matchStatus)
			{
				matchStatusObj[i].SetActive(true);
				if (i < 1)
				{
					matchStatusObj[i].gameObject.GetComponent<EntryAnimation>().OnEnable();
				}
				if (matchStatus == 1)
				{
					runnerUps.SetActive(true);
				}
			}
			else
			{
				matchStatusObj[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Both finale buttons go through the match redirect page with currentMatchID, which
	/// LeagueSelection set for the cup or Champions League entry.
	/// </summary>
	public void GoToPreparationFinaleMatch()
	{
		PageManager.Instance.ShowPage(PageState.Page_MatchRedirect, PageOptions.GetInstance("matchId", currentMatchID));
	}

	public void GoToPreparedFinaleMatch()
	{
		PageManager.Instance.ShowPage(PageState.Page_MatchRedirect, PageOptions.GetInstance("matchId", currentMatchID));
	}

	/// <summary>
	/// Reads division, league type and group from DataManager. TeamInfoFadeIn refreshes those
	/// values from the selected match before this can be clicked.
	/// </summary>
	public void OpenLeague()
	{
		PageOptions pageOptions = new PageOptions();
		pageOptions.Add("division_num", DataManager.Instance.DIVISION);
		pageOptions.Add("division_type", Privelia.Club.GetLeagueTypeString(DataManager.Instance.LEAGUETYPE));
		pageOptions.Add("group", DataManager.Instance.GROUP);
		PageManager.Instance.ShowPage(PageState.Page_League_Redirect, pageOptions);
	}

	/// <summary>
	/// Tab 4, or any other value, opens nothing.
	/// </summary>
	public void OpenTournament()
	{
		switch (leagueIdType)
		{
		case 1:
			OpenLeague();
			break;
		case 2:
			PageManager.Instance.ShowPage(PageState.Page_Tournaments_Cup);
			break;
		case 3:
			PageManager.Instance.ShowPage(PageState.Page_Tournaments_ChampionsLeagueHub);
			break;
		}
	}

	/// <summary>
	/// On the challenges tab a match id of 0 stops the kick-off. Every other tab goes through even
	/// with an id of 0.
	/// </summary>
	public void MatchKickOffGo()
	{
		if (Config.DEBUG)
		{
			AlreRix.Log("Start match with ID: " + currentMatchID);
		}
		if (leagueIdType != 4 || currentMatchID != 0)
		{
			KickOffInteract();
		}
		if (Config.DEBUG)
		{
			AlreRix.Log("<color=green>KICK OFF Activate</color>");
		}
	}

	public void WatchMatchGo()
	{
		if (Config.DEBUG)
		{
			AlreRix.Log("Watch match with ID: " + currentMatchID);
		}
		if (leagueIdType != 4 || currentMatchID != 0)
		{
			KickOffInteract();
		}
		if (Config.DEBUG)
		{
			AlreRix.Log("<color=green>WATCH MATCH Activate</color>");
		}
	}

	/// <summary>
	/// Opens the tactics page directly, with no match id. The tactics buttons wired in OnEnable use
	/// OpenTactics instead.
	/// </summary>
	public void PrepareTacticsGo()
	{
		if (Config.DEBUG)
		{
			AlreRix.Log("<color=green>PREPARE TACTICS Activate</color>");
		}
		PageManager.Instance.ShowPage(PageState.Page_Tactics);
	}

	/// <summary>
	/// Scales every tab button to zero. It also sets the lower frame's y scale to its own value
	/// minus itself, which is 0, while keeping x and z. Example: (1, 1, 1) becomes (1, 0, 1).
	/// </summary>
	private void HideGUI()
	{
		for (int i = 0; i < leagueButtons.Length; i++)
		{
			leagueButtons[i].transform.localScale = zeroVector;
		}
		backdropFrameBottom.localScale = new Vector3(backdropFrameBottom.transform.localScale.x, backdropFrameBottom.transform.localScale.y - backdropFrameBottom.transform.localScale.y, backdropFrameBottom.transform.localScale.z);
	}

	/// <summary>
	/// The tween to y scale 1 starts after 0.7 seconds, but the scale is also set to one straight
	/// away, so the frame is already at full height when the tween begins.
	/// </summary>
	private void FrameActivate()
	{
		LeanTween.scaleY(backdropFrameBottom.gameObject, 1f, 0.2f).setEase(LeanTweenType.easeOutQuad).setDelay(0.7f);
		backdropFrameBottom.gameObject.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// The button row fades in and slides from -600 to -360 after 0.1 seconds. Each tab button
	/// grows from zero to full size in 0.1 seconds, and easeOutBack gives it a small overshoot.
	/// </summary>
	private void ShowButtons()
	{
		LeanTween.alphaCanvas(buttomButtonsHolder.GetComponent<CanvasGroup>(), 1f, 0.3f).setEase(LeanTweenType.easeOutQuart).setDelay(0.1f);
		LeanTween.moveLocalY(buttomButtonsHolder, -360f, 0.3f).setEase(LeanTweenType.easeOutQuart).setDelay(0.1f);
		for (int i = 0; i < leagueButtons.Length; i++)
		{
			LeanTween.scale(leagueButtons[i].gameObject, oneVector, 0.1f).setEase(LeanTweenType.easeOutBack);
		}
	}

	/// <summary>
	/// Copies the group, division and league type of the user's club into DataManager. It uses the
	/// home team when home_team id equals CLUBID, and the away team otherwise. The league type
	/// conversion reads DIVISION, so SetDivision has to run first. Nothing changes when no match
	/// with a home team is selected.
	/// </summary>
	private void TeamInfoFadeIn()
	{
		if (currentSelectedMatchData != null && currentSelectedMatchData["home_team"] != null)
		{
			if (currentSelectedMatchData["home_team"]["id"].ToObject<long>() == DataManager.Instance.CLUBID)
			{
				DataManager.Instance.SetGroup(currentSelectedMatchData["home_team"]["group"].ToObject<int>());
				DataManager.Instance.SetDivision(currentSelectedMatchData["home_team"]["division"].ToObject<int>());
				DataManager.Instance.SetHasLeagueType(JsonUtilityFunctions.CheckIfJTokenExists(currentSelectedMatchData["home_team"]["league_type"]));
				if (DataManager.Instance.HASLEAGUETYPE)
				{
					DataManager.Instance.SetLeagueType(Privelia.Club.ClubLeagueTypeFromToken(currentSelectedMatchData["home_team"]["league_type"].ToObject<string>(), DataManager.Instance.DIVISION));
				}
			}
			else
			{
				DataManager.Instance.SetGroup(currentSelectedMatchData["away_team"]["group"].ToObject<int>());
				DataManager.Instance.SetDivision(currentSelectedMatchData["away_team"]["division"].ToObject<int>());
				DataManager.Instance.SetHasLeagueType(JsonUtilityFunctions.CheckIfJTokenExists(currentSelectedMatchData["away_team"]["league_type"]));
				if (DataManager.Instance.HASLEAGUETYPE)
				{
					DataManager.Instance.SetLeagueType(Privelia.Club.ClubLeagueTypeFromToken(currentSelectedMatchData["away_team"]["league_type"].ToObject<string>(), DataManager.Instance.DIVISION));
				}
			}
		}
	}

	/// <summary>
	/// Hides every match sub-panel and resets the timer, then draws one state. 1 is ready to play,
	/// 2 live, 3 waiting with an optional home countdown, 4 kick-off later with a play_in
	/// countdown, 5 no more league matches, 6 waiting for the draw, 7 waiting for cup or Champions
	/// League, 8 preparing the final and 9 final prepared. In season-update mode it keeps
	/// currentMatchID, hides all status panels and shows the overlay.
	/// </summary>
	private void UpdateMatchInfo(int i, JObject data, bool updateSeasonMode = false)
	{
		challengesObj.SetActive(false);
		// A value of 0 stops Update's countdown and is not the -1 marker, so no timer shows unless
		// the chosen state sets a new duration.
		timeLeftBeforeMatch = 0.0;
		seasonUpdateObj.SetActive(false);
		seasonUpdateBackground.SetActive(false);
		readyForKickoffInLabel.gameObject.SetActive(false);
		waitingHomeTimerLabel.gameObject.SetActive(false);
		PreparingForFinale.SetActive(false);
		FinaleIsPrepared.SetActive(false);
		matchReadyLabel.gameObject.SetActive(false);
		CL2ndLegLabel.gameObject.SetActive(false);
		if (!updateSeasonMode)
		{
			if (data != null && data["match_id"] != null)
			{
				currentMatchID = data["match_id"].ToObject<long>();
			}
			else
			{
				currentMatchID = 0L;
			}
		}
		isPreparingFinals = false;
		isReadyForFinals = false;
		isWaitingForHome = false;
		isMatchReady = false;
		PreparingForFinale.SetActive(false);
		FinaleIsPrepared.SetActive(false);
		waitingForDraw.SetActive(false);
		matchReady.SetActive(false);
		matchLive.SetActive(false);
		waitingForAway.SetActive(false);
		noMoreMatches.SetActive(false);
		matchTomorrow.SetActive(false);
		matchTomorrowKickBtn.SetActive(false);
		if (updateSeasonMode)
		{
			for (int j = 0; j < matchStatusObj.Length; j++)
			{
				matchStatusObj[j].SetActive(false);
			}
			seasonUpdateObj.SetActive(true);
			seasonUpdateBackground.SetActive(true);
			return;
		}
		// For the Champions League second leg, the previous_match text replaces [match_result] in
		// the localised first-leg line.
		if (leagueIdType == 3 && JsonUtilityFunctions.CheckIfJTokenExists(data["play_info"]["previous_match"]))
		{
			CL2ndLegLabel.gameObject.SetActive(true);
			CL2ndLegLabel.text = ScriptLocalization.Get("Matches/first_leg_result");
			CL2ndLegLabel.text = CL2ndLegLabel.text.Replace("[match_result]", data["play_info"]["previous_match"].ToObject<string>());
		}
		// The cup intro message reuses the same label. Because it runs after the Champions League
		// check and only for leagueIdType 2, the two texts never both apply.
		if (leagueIdType == 2 && JsonUtilityFunctions.CheckIfJTokenExists(data["play_info"]["show_intro"]) && data["play_info"]["show_intro"].ToObject<bool>())
		{
			CL2ndLegLabel.gameObject.SetActive(true);
			CL2ndLegLabel.text = ScriptLocalization.Get("Matches/NextMatch/Cup will begin Thursday");
		}
		if (i == 1)
		{
			matchReady.SetActive(true);
			if (leagueIdType != 4)
			{
				// For tabs 1 to 3, a positive play_before starts a countdown on matchReadyLabel
				// through isMatchReady. Otherwise the label shows the fixed both-managers text and
				// no countdown runs.
				if (JsonUtilityFunctions.CheckIfJTokenExists(data["play_info"]["play_before"]) && data["play_info"]["play_before"].ToObject<double>() > 0.0)
				{
					isMatchReady = true;
					matchReadyLabel.gameObject.SetActive(true);
					timeLeftBeforeMatch = data["play_info"]["play_before"].ToObject<double>();
				}
				else
				{
					matchReadyLabel.gameObject.SetActive(true);
					matchReadyLabel.text = ScriptLocalization.Get("Matches/bothmanagers_cankickoff");
				}
				// Tabs 1 to 3 label the button as going to the match with the 50x50 ball icon. The
				// challenges tab below uses the kick-off label with the 70x50 whistle.
				mainActionButton.GetComponent<MainButton>().SetLabel(ScriptLocalization.Get("Matches/NextMatch/GoToMatch"));
				kickOffBtnImage.GetComponent<RectTransform>().sizeDelta = new Vector2(50f, 50f);
				kickOffBtnImage.sprite = iconBall;
			}
			else
			{
				if (JsonUtilityFunctions.CheckIfJTokenExists(data["play_info"]["play_before"]) && data["play_info"]["play_before"].ToObject<double>() > 0.0)
				{
					isMatchReady = true;
					matchReadyLabel.gameObject.SetActive(true);
					timeLeftBeforeMatch = data["play_info"]["play_before"].ToObject<double>();
					// The time elapsed since the response arrived is taken off the server value
					// here, as it is for states 3, 4, 8 and 9.
					timeLeftBeforeMatch -= Time.realtimeSinceStartup - timeOfData;
				}
				mainActionButton.GetComponent<MainButton>().SetLabel(ScriptLocalization.Get("Matches/Kick-off"));
				kickOffBtnImage.GetComponent<RectTransform>().sizeDelta = new Vector2(70f, 50f);
				kickOffBtnImage.sprite = iconWhistle;
			}
		}
		else if (i == 2)
		{
			matchLive.SetActive(true);
		}
		else if (i == 3)
		{
			// The next_home_match countdown is optional. isWaitingForHome sends the ticks to
			// waitingHomeTimerLabel instead of the kick-off label.
			waitingForAway.SetActive(true);
			if (JsonUtilityFunctions.CheckIfJTokenExists(data["play_info"]["next_home_match"]))
			{
				timeLeftBeforeMatch = data["play_info"]["next_home_match"].ToObject<double>();
				timeLeftBeforeMatch -= Time.realtimeSinceStartup - timeOfData;
				waitingHomeTimerLabel.gameObject.SetActive(true);
				isWaitingForHome = true;
			}
		}
		else if (i == 4)
		{
			// For tabs 1 to 3 this shows the kick button and counts down from play_in. On the
			// challenges tab no duration is set, so the timer stays at 0 and the label keeps its
			// earlier text.
			matchTomorrow.SetActive(true);
			readyForKickoffInLabel.gameObject.SetActive(true);
			if (leagueIdType != 4)
			{
				matchTomorrowKickBtn.SetActive(true);
				timeLeftBeforeMatch = data["play_info"]["play_in"].ToObject<double>();
				timeLeftBeforeMatch -= Time.realtimeSinceStartup - timeOfData;
			}
		}
		else if (i == 5)
		{
			// State 5 shows a panel only for the league. On other tabs it leaves the match panel
			// empty.
			if (leagueIdType == 1)
			{
				noMoreMatches.SetActive(true);
			}
		}
		else if (i == 6)
		{
			waitingForDraw.SetActive(true);
		}
		else if (i == 7)
		{
			if (leagueIdType == 2)
			{
				waitingCup.SetActive(true);
			}
			else
			{
				waitingCL.SetActive(true);
			}
		}
		else if (i == 8)
		{
			// States 8 and 9 both count down from play_in. isPreparingFinals or isReadyForFinals
			// then chooses which finale label MatchCountdownTick writes to.
			timeLeftBeforeMatch = data["play_info"]["play_in"].ToObject<double>();
			timeLeftBeforeMatch -= Time.realtimeSinceStartup - timeOfData;
			isPreparingFinals = true;
			PreparingForFinale.SetActive(true);
		}
		else if (i == 9)
		{
			timeLeftBeforeMatch = data["play_info"]["play_in"].ToObject<double>();
			timeLeftBeforeMatch -= Time.realtimeSinceStartup - timeOfData;
			isReadyForFinals = true;
			FinaleIsPrepared.SetActive(true);
		}
		// No caller passes state 10; every other state rewrites the team names and colours.
		if (i != 10)
		{
			// The colours are reset to white first, so a yellow highlight from the previous
			// selection does not carry over. If both teams are missing, the names keep their old
			// text.
			homeTeamName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
			homeTeamManagerName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
			awayTeamName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
			awayTeamManagerName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
			if (data["home_team"] == null && data["away_team"] == null)
			{
				return;
			}
			Privelia.Club homeClub = Privelia.Club.ClubFromToken(data["home_team"]);
			Privelia.Club awayClub = Privelia.Club.ClubFromToken(data["away_team"]);
			homeTeamName.text = InlineFlags.getFlag(homeClub.country) + " " + homeClub.nameMed;
			homeTeamManagerName.text = "<sprite=10> " + homeClub.managerName;
			awayTeamName.text = awayClub.nameMed + InlineFlags.getFlag(awayClub.country);
			awayTeamManagerName.text = awayClub.managerName + " <sprite=10>";
			// When both clubs share a franchise, the user's own side gets yellow text and a tinted
			// sprite, and the other side's manager loses the sprite. Example: the home userId
			// matches USERID, so the home side turns yellow and the away manager shows only a
			// name. Clubs from different franchises stay white with both sprites kept.
			if (homeClub.franchiseId == awayClub.franchiseId)
			{
				if (Config.DEBUG)
				{
					AlreRix.Log("homeTeam USER ID: " + data["home_team"]["user_id"] + "       datamanager: " + DataManager.Instance.USERID + string.Empty);
				}
				if (homeClub.userId == DataManager.Instance.USERID)
				{
					homeTeamManagerName.text = "<sprite=10 tint=2> " + homeClub.managerName;
					homeTeamName.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
					homeTeamManagerName.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
				}
				else
				{
					homeTeamManagerName.text = homeClub.managerName;
					homeTeamName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
					homeTeamManagerName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
				}
				if (awayClub.userId == DataManager.Instance.USERID)
				{
					awayTeamManagerName.text = awayClub.managerName + " <sprite=10 tint=2>";
					awayTeamName.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
					awayTeamManagerName.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
				}
				else
				{
					awayTeamManagerName.text = awayClub.managerName;
					awayTeamName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
					awayTeamManagerName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
				}
			}
			else
			{
				homeTeamName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
				homeTeamManagerName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
				awayTeamName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
				awayTeamManagerName.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
			}
		}
	}

	/// <summary>
	/// Records the tab, then returns early if it is already showing. Otherwise it refreshes every
	/// tab label through UpdateLeagueStatus, builds the chosen tab, copies team info into
	/// DataManager, stores currentID and colours the chosen button GreenActive. That colour is
	/// applied last, so it overrides the green, blue or grey that UpdateLeagueStatus set.
	/// </summary>
	public void LeagueSelection(int leagueID)
	{
		leagueIdType = leagueID;
		// Example: the league is showing (currentID 1) and is clicked again, so the method returns
		// with only leagueIdType written. OnDataSuccess resets currentID to 0 so a reload still
		// redraws.
		if (leagueID == currentID && currentID != 0)
		{
			return;
		}
		UpdateLeagueStatus();
		switch (leagueID)
		{
		case 1:
			// The season-update path leaves currentMatchID and currentSelectedMatchData as they
			// were. TeamInfoFadeIn after the switch therefore reads the previously selected match.
			if (seasonUpdateLeague)
			{
				UpdateMatchInfo(99, null, true);
				break;
			}
			currentSelectedMatchData = leagueMatchData;
			if (leagueMatchData != null && leagueMatchData["match_id"] != null)
			{
				currentMatchID = leagueMatchData["match_id"].ToObject<long>();
			}
			else
			{
				currentMatchID = 0L;
			}
			// Order of checks: a live match gives 2, play_now gives 1, then a positive or -1
			// play_in gives 4 when the user's club is at home and 3 when it is away. Any other
			// case gives 3. Example: play_now false, play_in 7200 and the home id equal to CLUBID
			// give state 4, counting down from 7200 minus the time elapsed.
			if (leagueMatchAvailable)
			{
				if (JsonUtilityFunctions.CheckIfJTokenExists(currentSelectedMatchData["best_players"]))
				{
					List<Player> homeBestPlayers = Player.PlayersFromToken(currentSelectedMatchData["best_players"]["home_team"]);
					List<Player> awayBestPlayers = Player.PlayersFromToken(currentSelectedMatchData["best_players"]["away_team"]);
					playerForMatchSystem.SetModelsForMatch(homeBestPlayers, awayBestPlayers);
				}
				ChangeStatus(0);
				if (leaguePlayIsLive)
				{
					UpdateMatchInfo(2, currentSelectedMatchData);
				}
				else if (leaguePlayNow)
				{
					UpdateMatchInfo(1, currentSelectedMatchData);
				}
				else if (leaguePlayIn > 0 && currentSelectedMatchData["home_team"]["id"].ToObject<long>() == DataManager.Instance.CLUBID)
				{
					UpdateMatchInfo(4, currentSelectedMatchData);
				}
				else if (leaguePlayIn > 0 && currentSelectedMatchData["home_team"]["id"].ToObject<long>() != DataManager.Instance.CLUBID)
				{
					UpdateMatchInfo(3, currentSelectedMatchData);
				}
				else if (leaguePlayIn == -1 && currentSelectedMatchData["home_team"]["id"].ToObject<long>() == DataManager.Instance.CLUBID)
				{
					UpdateMatchInfo(4, currentSelectedMatchData);
				}
				else if (leaguePlayIn == -1 && currentSelectedMatchData["home_team"]["id"].ToObject<long>() != DataManager.Instance.CLUBID)
				{
					UpdateMatchInfo(3, currentSelectedMatchData);
				}
				else if (!leaguePlayNow)
				{
					UpdateMatchInfo(3, currentSelectedMatchData);
				}
			}
			else if (matchStatusData["l"].ToObject<string>().Equals("waiting"))
			{
				ChangeStatus(7);
			}
			else
			{
				ChangeStatus(5);
			}
			break;
		case 2:
			if (seasonUpdateCup)
			{
				UpdateMatchInfo(99, null, true);
				break;
			}
			currentSelectedMatchData = cupMatchData;
			if (cupMatchData != null && cupMatchData["match_id"] != null)
			{
				currentMatchID = cupMatchData["match_id"].ToObject<long>();
			}
			else
			{
				currentMatchID = 0L;
			}
			// The cup status words are checked before availability: knocked_out gives 3, dnq 2,
			// to_be_drawn 6, winner 4, runner_up 1 and waiting 7. The match itself is used only
			// when none of them match. Each pair of SetActive calls picks the cup child of a
			// shared panel over the Champions League one.
			if (matchStatusData["c"].ToObject<string>() == "knocked_out")
			{
				ChangeStatus(3);
				cupKnockedOut.SetActive(true);
				championsKnockedOut.SetActive(false);
			}
			else if (matchStatusData["c"].ToObject<string>() == "dnq")
			{
				ChangeStatus(2);
				cupDNQ.SetActive(true);
				championsDNQ.SetActive(false);
			}
			else if (matchStatusData["c"].ToObject<string>() == "to_be_drawn")
			{
				ChangeStatus(6);
			}
			else if (matchStatusData["c"].ToObject<string>() == "winner")
			{
				ChangeStatus(4);
				winnerCL.SetActive(false);
				winnerCup.SetActive(true);
			}
			else if (matchStatusData["c"].ToObject<string>() == "runner_up")
			{
				ChangeStatus(1);
			}
			else if (matchStatusData["c"].ToObject<string>().Equals("waiting"))
			{
				ChangeStatus(7);
			}
			else if (cupMatchAvailable)
			{
				if (JsonUtilityFunctions.CheckIfJTokenExists(currentSelectedMatchData["best_players"]))
				{
					List<Player> homeBestPlayers = Player.PlayersFromToken(currentSelectedMatchData["best_players"]["home_team"]);
					List<Player> awayBestPlayers = Player.PlayersFromToken(currentSelectedMatchData["best_players"]["away_team"]);
					playerForMatchSystem.SetModelsForMatch(homeBestPlayers, awayBestPlayers);
				}
				ChangeStatus(0);
				if (cupPlayIsLive)
				{
					UpdateMatchInfo(2, currentSelectedMatchData);
				}
				else if (cupPlayNow)
				{
					UpdateMatchInfo(1, currentSelectedMatchData);
				}
				else if (!cupPlayNow && cupPlayIn > 0)
				{
					if (JsonUtilityFunctions.CheckIfJTokenExists(currentSelectedMatchData["play_info"]["prep_status"]))
					{
						if (currentSelectedMatchData["play_info"]["prep_status"].ToObject<bool>())
						{
							UpdateMatchInfo(9, currentSelectedMatchData);
						}
						else
						{
							UpdateMatchInfo(8, currentSelectedMatchData);
						}
					}
					else if (cupPlayIn > 0 && currentSelectedMatchData["home_team"]["id"].ToObject<long>() == DataManager.Instance.CLUBID)
					{
						UpdateMatchInfo(4, currentSelectedMatchData);
					}
					else if (cupPlayIn > 0 && currentSelectedMatchData["home_team"]["id"].ToObject<long>() != DataManager.Instance.CLUBID)
					{
						UpdateMatchInfo(3, currentSelectedMatchData);
					}
					else if (cupPlayIn == -1 && currentSelectedMatchData["home_team"]["id"].ToObject<long>() == DataManager.Instance.CLUBID)
					{
						UpdateMatchInfo(4, currentSelectedMatchData);
					}
					else if (cupPlayIn == -1 && currentSelectedMatchData["home_team"]["id"].ToObject<long>() != DataManager.Instance.CLUBID)
					{
						UpdateMatchInfo(3, currentSelectedMatchData);
					}
					else
					{
						UpdateMatchInfo(4, currentSelectedMatchData);
					}
				}
				else if ((!cupPlayNow && cupPlayIn == 0) || (!cupPlayNow && cupPlayIn == -1))
				{
					UpdateMatchInfo(3, currentSelectedMatchData);
				}
			}
			else
			{
				ChangeStatus(7);
			}
			break;
		case 3:
			if (seasonUpdateCL)
			{
				UpdateMatchInfo(99, null, true);
				break;
			}
			currentSelectedMatchData = championsLeagueMatchData;
			if (championsLeagueMatchData != null && championsLeagueMatchData["match_id"] != null)
			{
				currentMatchID = championsLeagueMatchData["match_id"].ToObject<long>();
			}
			else
			{
				currentMatchID = 0L;
			}
			// Same status checks as the cup, but each shared panel turns on its Champions League
			// child and turns off the cup one.
			if (matchStatusData["cl"].ToObject<string>() == "knocked_out")
			{
				ChangeStatus(3);
				championsKnockedOut.SetActive(true);
				cupKnockedOut.SetActive(false);
			}
			else if (matchStatusData["cl"].ToObject<string>() == "dnq")
			{
				ChangeStatus(2);
				cupDNQ.SetActive(false);
				championsDNQ.SetActive(true);
			}
			else if (matchStatusData["cl"].ToObject<string>() == "to_be_drawn")
			{
				ChangeStatus(6);
			}
			else if (matchStatusData["cl"].ToObject<string>() == "winner")
			{
				ChangeStatus(4);
				winnerCL.SetActive(true);
				winnerCup.SetActive(false);
			}
			else if (matchStatusData["cl"].ToObject<string>() == "runner_up")
			{
				ChangeStatus(1);
			}
			else if (matchStatusData["cl"].ToObject<string>().Equals("waiting"))
			{
				ChangeStatus(7);
			}
			else if (championsLeagueMatchAvailable)
			{
				if (JsonUtilityFunctions.CheckIfJTokenExists(currentSelectedMatchData["best_players"]))
				{
					List<Player> homeBestPlayers = Player.PlayersFromToken(currentSelectedMatchData["best_players"]["home_team"]);
					List<Player> awayBestPlayers = Player.PlayersFromToken(currentSelectedMatchData["best_players"]["away_team"]);
					playerForMatchSystem.SetModelsForMatch(homeBestPlayers, awayBestPlayers);
				}
				ChangeStatus(0);
				if (championsPlayIsLive)
				{
					UpdateMatchInfo(2, currentSelectedMatchData);
				}
				else if (championsPlayNow)
				{
					UpdateMatchInfo(1, currentSelectedMatchData);
				}
				else if (!championsPlayNow && championsPlayIn > 0)
				{
					if (JsonUtilityFunctions.CheckIfJTokenExists(currentSelectedMatchData["play_info"]["prep_status"]))
					{
						if (currentSelectedMatchData["play_info"]["prep_status"].ToObject<bool>())
						{
							UpdateMatchInfo(9, currentSelectedMatchData);
						}
						else
						{
							UpdateMatchInfo(8, currentSelectedMatchData);
						}
					}
					else if (championsPlayIn > 0 && currentSelectedMatchData["home_team"]["id"].ToObject<long>() == DataManager.Instance.CLUBID)
					{
						UpdateMatchInfo(4, currentSelectedMatchData);
					}
					else
					{
						UpdateMatchInfo(3, currentSelectedMatchData);
					}
				}
				else if (championsPlayIn > 0 && currentSelectedMatchData["home_team"]["id"].ToObject<long>() == DataManager.Instance.CLUBID)
				{
					UpdateMatchInfo(4, currentSelectedMatchData);
				}
				else if (championsPlayIn > 0 && currentSelectedMatchData["home_team"]["id"].ToObject<long>() != DataManager.Instance.CLUBID)
				{
					UpdateMatchInfo(3, currentSelectedMatchData);
				}
				else if (championsPlayIn == -1 && currentSelectedMatchData["home_team"]["id"].ToObject<long>() == DataManager.Instance.CLUBID)
				{
					UpdateMatchInfo(4, currentSelectedMatchData);
				}
				else if (championsPlayIn == -1 && currentSelectedMatchData["home_team"]["id"].ToObject<long>() != DataManager.Instance.CLUBID)
				{
					UpdateMatchInfo(3, currentSelectedMatchData);
				}
				else
				{
					UpdateMatchInfo(3, currentSelectedMatchData);
				}
			}
			else
			{
				ChangeStatus(7);
			}
			break;
		case 4:
			// The challenges tab has no match panel. It sets up the ladder and world tour buttons,
			// and empty delegates replace earlier click handlers so disabled buttons do nothing.
			seasonUpdateBackground.SetActive(false);
			seasonUpdateObj.SetActive(false);
			// Ladder: a season update shows a grey button that does nothing. When enabled, the
			// lock is hidden and the button either watches the live match or opens the ladder
			// match page. Otherwise the lock shows and the button is hidden.
			if (fanLadderSeasonUpdate)
			{
				fanLadderButtonLive.SetActive(false);
				fanLadderButton.gameObject.SetActive(true);
				fanLadderButton.buttonGraphics.GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGrey;
				fanLadderButton.labelText.text = ScriptLocalization.Get("Misc/Season update") + string.Empty;
				fanLadderButton.ButtonClick = delegate
				{
				};
			}
			else if (fanLadderEnabled)
			{
				fanLadderLockObj.SetActive(false);
				if (hasLiveFanLadderMatch)
				{
					fanLadderButtonLive.SetActive(true);
					fanLadderButton.gameObject.SetActive(true);
					fanLadderButton.labelText.text = ScriptLocalization.Get("Matches/NextMatch/Watch") + string.Empty;
					fanLadderButton.buttonGraphics.GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonOrange;
					fanLadderButton.ButtonClick = delegate
					{
						PageManager.Instance.ShowPage(PageState.Page_MatchRedirect, PageOptions.GetInstance("matchId", liveFanLadderMatchId));
					};
				}
				else
				{
					fanLadderButtonLive.SetActive(false);
					fanLadderButton.gameObject.SetActive(true);
					fanLadderButton.buttonGraphics.GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonOrange;
					fanLadderButton.labelText.text = ScriptLocalization.Get("Misc/Play") + string.Empty;
					fanLadderButton.ButtonClick = delegate
					{
						PageManager.Instance.ShowPage(PageState.Page_Ladder_Match);
					};
				}
			}
			else
			{
				fanLadderLockObj.SetActive(true);
				fanLadderButtonLive.SetActive(false);
				fanLadderButton.gameObject.SetActive(false);
				fanLadderButton.ButtonClick = delegate
				{
				};
			}
			// World tour: a season update shows grey with no action, and a live match shows Watch
			// in orange. Otherwise Play is green when a positive wait until the next match was
			// received, and orange when it is 0 or less.
			if (worldTourSeasonUpdate)
			{
				worldTourButtonLive.SetActive(false);
				worldTourButton.buttonGraphics.GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGrey;
				worldTourButton.labelText.text = ScriptLocalization.Get("Misc/Season update") + string.Empty;
				worldTourButton.ButtonClick = delegate
				{
				};
			}
			else if (hasLiveWorldTourMatch)
			{
				worldTourButtonLive.SetActive(true);
				worldTourButton.labelText.text = ScriptLocalization.Get("Matches/NextMatch/Watch") + string.Empty;
				worldTourButton.buttonGraphics.GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonOrange;
				worldTourButton.ButtonClick = delegate
				{
					PageManager.Instance.ShowPage(PageState.Page_MatchRedirect, PageOptions.GetInstance("matchId", liveWorldTourMatchId));
				};
			}
			else
			{
				worldTourButtonLive.SetActive(false);
				if (timeUntilNextWorldTourMatch > 0)
				{
					worldTourButton.buttonGraphics.GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGreen;
				}
				else
				{
					worldTourButton.buttonGraphics.GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonOrange;
				}
				worldTourButton.labelText.text = ScriptLocalization.Get("Misc/Play") + string.Empty;
				worldTourButton.ButtonClick = delegate
				{
					PageManager.Instance.ShowPage(PageState.Page_World_Tour);
				};
			}
			// Both holders start 1050 units off either side and slide to -320 and 330 over 0.5
			// seconds after 0.1 seconds, while the splitter fades in. This replays on every fresh
			// selection of this tab.
			worldTourBothHolder.transform.localPosition = new Vector3(-1050f, 0f, 0f);
			ladderBothHolder.transform.localPosition = new Vector3(1050f, 0f, 0f);
			LeanTween.moveLocalX(worldTourBothHolder, -320f, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.1f);
			LeanTween.moveLocalX(ladderBothHolder, 330f, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.1f);
			LeanTween.alphaCanvas(splitterAlpha, 1f, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.1f);
			SoundManager.Instance.soundConfig.nextMatchChangingTabsTeamsSlideIn.Play();
			challengesObj.SetActive(true);
			// A club with a franchise id of 0 or below gets the franchise prompt, where
			// [franchise_medium] is replaced by the franchise name. Picking a franchise reloads
			// the page through OnFranchiseChange.
			if (DataManager.Instance.CLUBFRANCHISEID <= 0)
			{
				changeFranchiseObj.SetActive(true);
				changeFranchiseBtn.ButtonClick = delegate
				{
					ConfigManager.Instance.modalConfig.PopFranchiseFanModal(OnFranchiseChange);
				};
				string text = ScriptLocalization.Get("Staff/Staff_modals/nofranchise_chosen_txt");
				changeFranchiseText.text = text.Replace("[franchise_medium]", DataManager.Instance.FRANCHISENAMEMED);
			}
			break;
		}
		// The challenges and season-update branches do not change currentSelectedMatchData, so
		// this copies from whichever match was selected before.
		TeamInfoFadeIn();
		currentID = leagueID;
		// Only index leagueID - 1 is recoloured. The other buttons keep the colours
		// UpdateLeagueStatus gave them.
		for (int i = 0; i < leagueButtons.Length; i++)
		{
			if (i == leagueID - 1)
			{
				leagueButtons[leagueID - 1].ButtonColor = MainButton.ButtonColors.GreenActive;
			}
		}
	}

	/// <summary>
	/// The chosen franchise is not read here; the page reload fetches the new state.
	/// </summary>
	private void OnFranchiseChange(Privelia.Franchise fran)
	{
		PageManager.Instance.ReloadPage();
	}

	/// <summary>
	/// Rebuilds the labels and colours of all four tab buttons from matchStatusData and
	/// dataForRewards, then greys out tabs blocked by a live match and reinstalls the selection
	/// handlers. Green is used for an upcoming match, a draw or waiting. Blue is used for a season
	/// update, a finished season, knocked out, not qualified, winner or runner-up.
	/// </summary>
	private void UpdateLeagueStatus()
	{
		if (seasonUpdateLeague)
		{
			leagueButtons[0].ButtonColor = MainButton.ButtonColors.Blue;
		}
		if (leagueMatchAvailable && !seasonUpdateLeague)
		{
			// The league status value fills [match_number] and the total is fixed at 13. Example:
			// an "l" of "5" gives matchday 5 of 13.
			string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/League") + "</uppercase>\n<size=20><Aabb>" + ScriptLocalization.Get("Matches/NextMatch/MatchdayXofY") + "</Aabb></size>";
			label = label.Replace("[match_number]", matchStatusData["l"].ToObject<string>());
			label = label.Replace("[total_rounds]", "13");
			leagueButtons[0].labelText.text = label;
			leagueButtons[0].ButtonColor = MainButton.ButtonColors.Green;
		}
		else if (!seasonUpdateLeague)
		{
			if (matchStatusData["l"].ToObject<string>().Equals("waiting"))
			{
				string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/League") + "</uppercase>\n<size=20><Aabb>" + ScriptLocalization.Get("Matches/NextMatch/WaitingForDraw") + "</Aabb></size>";
				leagueButtons[0].labelText.text = label;
				leagueButtons[0].ButtonColor = MainButton.ButtonColors.Green;
			}
			else
			{
				string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/League") + "</uppercase>\n<size=20><Aabb>" + ScriptLocalization.Get("Matches/NextMatch/Season Done") + "</Aabb></size>";
				leagueButtons[0].labelText.text = label;
				leagueButtons[0].ButtonColor = MainButton.ButtonColors.Blue;
			}
		}
		int result = 0;
		if (seasonUpdateCup)
		{
			leagueButtons[1].ButtonColor = MainButton.ButtonColors.Blue;
		}
		// A numeric cup status picks the round name: 1 Final, 2 Semi-final, 3 Quarter-final, 4
		// Round of 16, 5 Round of 32, 6 to 9 Round 4 down to Round 1, and any other number a plain
		// Round. Example: "3" gives the Quarter-final label in green.
		if (!seasonUpdateCup && int.TryParse(matchStatusData["c"].ToObject<string>(), out result))
		{
			string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Cup") + "</uppercase>\n";
			if (matchStatusData["c"].ToObject<int>() == 1)
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/Final") + "</Aabb></size>";
			}
			else if (matchStatusData["c"].ToObject<int>() == 2)
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/SemiFinal") + "</Aabb></size>";
			}
			else if (matchStatusData["c"].ToObject<int>() == 3)
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/QuarterFinal") + "</Aabb></size>";
			}
			else if (matchStatusData["c"].ToObject<int>() == 4)
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/Roundof16") + "</Aabb></size>";
			}
			else if (matchStatusData["c"].ToObject<int>() == 5)
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/Roundof32") + "</Aabb></size>";
			}
			else if (matchStatusData["c"].ToObject<int>() == 6)
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/Round") + "</Aabb> 4</size>";
			}
			else if (matchStatusData["c"].ToObject<int>() == 7)
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/Round") + "</Aabb> 3</size>";
			}
			else if (matchStatusData["c"].ToObject<int>() == 8)
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/Round") + "</Aabb> 2</size>";
			}
			else if (matchStatusData["c"].ToObject<int>() == 9)
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/Round") + "</Aabb> 1</size>";
			}
			else
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/Round") + "</Aabb></size>";
			}
			leagueButtons[1].labelText.text = label;
			leagueButtons[1].ButtonColor = MainButton.ButtonColors.Green;
		}
		else if (!seasonUpdateCup && matchStatusData["c"].ToObject<string>() == "dnq")
		{
			string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Cup") + "</uppercase>\n";
			label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Matches/NextMatch/NotQualified_CL") + "</Aabb></size>";
			leagueButtons[1].labelText.text = label;
			leagueButtons[1].ButtonColor = MainButton.ButtonColors.Blue;
		}
		else if (!seasonUpdateCup && matchStatusData["c"].ToObject<string>() == "to_be_drawn")
		{
			string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Cup") + "</uppercase>\n";
			label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Matches/NextMatch/WaitingForDraw") + "</Aabb></size>";
			leagueButtons[1].labelText.text = label;
			leagueButtons[1].ButtonColor = MainButton.ButtonColors.Green;
		}
		else if (!seasonUpdateCup && matchStatusData["c"].ToObject<string>() == "winner")
		{
			string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Cup") + " " + ScriptLocalization.Get("Matches/NextMatch/Winner") + "</uppercase>\n";
			label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/Winner") + "</Aabb></size>";
			leagueButtons[1].labelText.text = label;
			leagueButtons[1].ButtonColor = MainButton.ButtonColors.Blue;
		}
		else if (!seasonUpdateCup && matchStatusData["c"].ToObject<string>() == "runner_up")
		{
			string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Cup") + "</uppercase>\n";
			label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Matches/NextMatch/RunnerUp") + "</Aabb></size>";
			leagueButtons[1].labelText.text = label;
			leagueButtons[1].ButtonColor = MainButton.ButtonColors.Blue;
		}
		else if (!seasonUpdateCup && matchStatusData["c"].ToObject<string>().Equals("waiting"))
		{
			string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Cup") + "</uppercase>\n<size=20><Aabb>" + ScriptLocalization.Get("Matches/NextMatch/WaitingForDraw") + "</Aabb></size>";
			leagueButtons[1].labelText.text = label;
			leagueButtons[1].ButtonColor = MainButton.ButtonColors.Green;
		}
		else if (!seasonUpdateCup)
		{
			string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Cup") + "</uppercase>\n";
			label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Matches/NextMatch/KnockedOut") + "</Aabb></size>";
			leagueButtons[1].labelText.text = label;
			leagueButtons[1].ButtonColor = MainButton.ButtonColors.Blue;
		}
		if (seasonUpdateCL)
		{
			leagueButtons[2].ButtonColor = MainButton.ButtonColors.Blue;
		}
		// Numeric Champions League statuses 1 to 4 map like the cup. 5 and every other number show
		// Group Stage.
		if (!seasonUpdateCL && int.TryParse(matchStatusData["cl"].ToObject<string>(), out result))
		{
			string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Champions League") + "</uppercase>\n";
			if (matchStatusData["cl"].ToObject<int>() == 1)
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/Final") + "</Aabb></size>";
			}
			else if (matchStatusData["cl"].ToObject<int>() == 2)
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/SemiFinal") + "</Aabb></size>";
			}
			else if (matchStatusData["cl"].ToObject<int>() == 3)
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/QuarterFinal") + "</Aabb></size>";
			}
			else if (matchStatusData["cl"].ToObject<int>() == 4)
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/Roundof16") + "</Aabb></size>";
			}
			else if (matchStatusData["cl"].ToObject<int>() == 5)
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/Group Stage") + "</Aabb></size>";
			}
			else
			{
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/RoundNames/Group Stage") + "</Aabb></size>";
			}
			leagueButtons[2].labelText.text = label;
			leagueButtons[2].ButtonColor = MainButton.ButtonColors.Green;
		}
		else if (!seasonUpdateCL)
		{
			if (matchStatusData["cl"].ToObject<string>() == "knocked_out")
			{
				string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Champions League") + "</uppercase>\n";
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Matches/NextMatch/KnockedOut") + "</Aabb></size>";
				leagueButtons[2].labelText.text = label;
				leagueButtons[2].GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Blue;
			}
			else if (matchStatusData["cl"].ToObject<string>() == "dnq")
			{
				string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Champions League") + "</uppercase>\n";
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Matches/NextMatch/NotQualified_CL") + "</Aabb></size>";
				leagueButtons[2].labelText.text = label;
				leagueButtons[2].ButtonColor = MainButton.ButtonColors.Blue;
			}
			else if (matchStatusData["cl"].ToObject<string>() == "winner")
			{
				string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Champions League") + " " + ScriptLocalization.Get("Matches/NextMatch/Winner") + "</uppercase>\n";
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Tournaments/Winner") + "</Aabb></size>";
				leagueButtons[2].labelText.text = label;
				leagueButtons[2].GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Blue;
			}
			else if (matchStatusData["cl"].ToObject<string>() == "runner_up")
			{
				string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Champions League") + "</uppercase>\n";
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Matches/NextMatch/RunnerUp") + "</Aabb></size>";
				leagueButtons[2].labelText.text = label;
				leagueButtons[2].ButtonColor = MainButton.ButtonColors.Blue;
			}
			else if (matchStatusData["cl"].ToObject<string>() == "to_be_drawn")
			{
				string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Champions League") + "</uppercase>\n";
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Matches/NextMatch/WaitingForDraw") + "</Aabb></size>";
				leagueButtons[2].labelText.text = label;
				leagueButtons[2].GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Green;
			}
			else if (matchStatusData["cl"].ToObject<string>().Equals("waiting"))
			{
				string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Champions League") + "</uppercase>\n<size=20><Aabb>" + ScriptLocalization.Get("Matches/NextMatch/WaitingForDraw") + "</Aabb></size>";
				leagueButtons[2].labelText.text = label;
				leagueButtons[2].ButtonColor = MainButton.ButtonColors.Green;
			}
			else
			{
				string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/TourneyNames/Champions League") + "</uppercase>\n";
				label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Matches/NextMatch/NotQualified_CL") + "</Aabb></size>";
				leagueButtons[2].labelText.text = label;
				leagueButtons[2].GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Blue;
			}
		}
		// When season_day is present and not "season_done", the challenges button reads Season day
		// [day] of 14 in green. Otherwise it shows only its title, in green.
		if (JsonUtilityFunctions.CheckIfJTokenExists(dataForRewards["data"]["season_day"]) && !dataForRewards["data"]["season_day"].ToObject<string>().Equals("season_done"))
		{
			string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/Challenges") + "</uppercase>\n";
			label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Misc/Season day X of 14") + "</Aabb></size>";
			label = label.Replace("[day]", dataForRewards["data"]["season_day"].ToObject<string>());
			leagueButtons[3].labelText.text = label;
			leagueButtons[3].ButtonColor = MainButton.ButtonColors.Green;
		}
		else if (JsonUtilityFunctions.CheckIfJTokenExists(dataForRewards["data"]["season_day"]) && !dataForRewards["data"]["season_day"].ToObject<string>().Equals("season_done"))
		{
			string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/Challenges") + "</uppercase>\n";
			label = label + "<size=20><Aabb>" + ScriptLocalization.Get("Matches/NextMatch/Season Done") + "</Aabb></size>";
			leagueButtons[3].labelText.text = label;
			leagueButtons[3].ButtonColor = MainButton.ButtonColors.Blue;
		}
		else
		{
			string label = "<uppercase>" + ScriptLocalization.Get("Tournaments/Challenges") + "</uppercase>\n";
			leagueButtons[3].labelText.text = label;
			leagueButtons[3].ButtonColor = MainButton.ButtonColors.Green;
		}
		// The greying has to come after the labels above, because they reset every colour on each
		// selection and would otherwise overwrite the grey.
		if (leaguePlayIsLive)
		{
			if (cupMatchAvailable)
			{
				leagueButtons[1].ButtonColor = MainButton.ButtonColors.Grey;
			}
			if (championsLeagueMatchAvailable)
			{
				leagueButtons[2].ButtonColor = MainButton.ButtonColors.Grey;
			}
		}
		if (cupPlayIsLive)
		{
			if (leagueMatchAvailable)
			{
				leagueButtons[0].ButtonColor = MainButton.ButtonColors.Grey;
			}
			if (championsLeagueMatchAvailable)
			{
				leagueButtons[2].ButtonColor = MainButton.ButtonColors.Grey;
			}
		}
		if (championsPlayIsLive)
		{
			if (leagueMatchAvailable)
			{
				leagueButtons[0].ButtonColor = MainButton.ButtonColors.Grey;
			}
			if (cupMatchAvailable)
			{
				leagueButtons[1].ButtonColor = MainButton.ButtonColors.Grey;
			}
		}
		// These are the same click rules that OnDataSuccess installs, set again on every selection
		// so the latest live flags are used.
		buttonSelectionLeague.ButtonClick = delegate
		{
			if ((leagueMatchAvailable && !cupPlayIsLive && !championsPlayIsLive) || leaguePlayIsLive || !leagueMatchAvailable)
			{
				LeagueSelection(1);
			}
		};
		buttonSelectionCup.ButtonClick = delegate
		{
			if ((cupMatchAvailable && !leaguePlayIsLive && !championsPlayIsLive) || cupPlayIsLive || !cupMatchAvailable)
			{
				LeagueSelection(2);
			}
		};
		buttonSelectionCL.ButtonClick = delegate
		{
			if ((championsLeagueMatchAvailable && !leaguePlayIsLive && !cupPlayIsLive) || championsPlayIsLive || !championsLeagueMatchAvailable)
			{
				LeagueSelection(3);
			}
		};
	}

	/// <summary>
	/// Sends the user to the match redirect page with currentMatchID. The dictionary is filled with
	/// the id but is not passed to that call.
	/// </summary>
	public void KickOffInteract()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (Config.DEBUG)
		{
			AlreRix.Log("MID " + currentMatchID);
		}
		dictionary["match_id"] = currentMatchID + string.Empty;
		PageManager.Instance.ShowPage(PageState.Page_MatchRedirect, PageOptions.GetInstance("matchId", currentMatchID));
	}

	/// <summary>
	/// Example: i = 2 gives "Match day 2 of 9", and i = 4 gives "Quarter 4 of 9". Any i above 4
	/// gives an empty string.
	/// </summary>
	private string CupStringHandler(int i)
	{
		string result = string.Empty;
		if (i < 4)
		{
			result = "<style=LeagueButton>Cup</style><style=LeagueButtonStatus>\nMatch day " + i + " of 9</style>";
		}
		if (i == 4)
		{
			result = "<style=LeagueButton>Cup</style><style=LeagueButtonStatus>\nQuarter " + i + " of 9</style>";
		}
		return result;
	}

	/// <summary>
	/// Takes the frame time off the countdown. While the countdown stays positive, the truncated
	/// seconds are formatted and written into the one label chosen by the flags: ready label first,
	/// then kick-off, waiting-home, preparing and prepared. Once it reaches zero or less, LoadData
	/// fetches new data. Example: 0.01 left and a frame of 0.016 gives -0.006, so data reloads and
	/// Update stops ticking.
	/// </summary>
	private void MatchCountdownTick()
	{
		timeLeftBeforeMatch -= Time.deltaTime;
		if (timeLeftBeforeMatch > 0.0)
		{
			timeLeftText = Pro11Helper.SecondsToHours((long)timeLeftBeforeMatch);
			if (isMatchReady)
			{
				string text = ScriptLocalization.Get("Matches/homematch_playbefore_countdown");
				matchReadyLabel.text = text.Replace("[countdown]", timeLeftText);
			}
			else if (!isPreparingFinals && !isReadyForFinals && !isWaitingForHome)
			{
				string text2 = ScriptLocalization.Get("Matches/NextMatch/ReadyforKickoff_in");
				readyForKickoffInLabel.text = text2.Replace("[countdown]", timeLeftText);
			}
			else if (!isPreparingFinals && !isReadyForFinals && isWaitingForHome)
			{
				waitingHomeTimerLabel.text = ScriptLocalization.Get("Matches/next_home_countdown");
				waitingHomeTimerLabel.text = waitingHomeTimerLabel.text.Replace("[countdown]", timeLeftText);
			}
			else if (isPreparingFinals && !isReadyForFinals && !isWaitingForHome)
			{
				string text3 = ScriptLocalization.Get("Matches/NextMatch/Kicks off in");
				preparingFinaleTimeLabel.text = text3 + " " + timeLeftText;
			}
			else if (!isPreparingFinals && isReadyForFinals && !isWaitingForHome)
			{
				string text4 = ScriptLocalization.Get("Matches/NextMatch/Kicks off in");
				finalPreparedTimeLabel.text = text4 + " " + timeLeftText;
			}
		}
		else
		{
			LoadData();
		}
	}

	/// <summary>
	/// The match countdown is driven only from here. A positive value ticks through MatchCountdownTick.
	/// Exactly -1 is used as a "no time known" marker that shows a fixed kick-off-soon text. Any
	/// other value of zero or below does nothing.
	/// </summary>
	private void Update()
	{
		if (timeLeftBeforeMatch > 0.0)
		{
			MatchCountdownTick();
		}
		else if (timeLeftBeforeMatch == -1.0)
		{
			// The fixed text has no [countdown] placeholder, so the Replace leaves it unchanged.
			readyForKickoffInLabel.text = "Kick-off soon";
			timeLeftText = string.Empty;
			string text = readyForKickoffInLabel.text;
			readyForKickoffInLabel.text = text.Replace("[countdown]", timeLeftText);
		}
	}

	/// <summary>
	/// Tactics are reached through the match redirect page, so they need the currentMatchID of the
	/// selected match.
	/// </summary>
	private void OpenTactics()
	{
		PageManager.Instance.ShowPage(PageState.Page_MatchRedirect, PageOptions.GetInstance("matchId", currentMatchID));
	}

	/// <summary>
	/// The settings request starts from OnBeforeShow, so it is sent as the modal opens.
	/// OnClubChangeBtnPressSuccess fills the modal that was spawned here.
	/// </summary>
	private void ChangeClub()
	{
		spawnedChangeClubModal = Object.Instantiate(modalChangeClub);
		Modal.Instance.OnBeforeShow = delegate
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			APICallManager.Instance.Post(args, "user/get-settings", OnClubChangeBtnPressSuccess);
		};
		Modal.Instance.SetContent(spawnedChangeClubModal.gameObject).Show(false);
	}

	/// <summary>
	/// The price falls back to 0 when franchise_change_price is missing or cannot be converted,
	/// because any exception is swallowed. Confirming in the modal opens the club creation page.
	/// </summary>
	private void OnClubChangeBtnPressSuccess(JObject data)
	{
		Debug.Log("HEHEHEHEE + " + data);
		int franchisePrice = 0;
		try
		{
			if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["franchise_change_price"]))
			{
				franchisePrice = data["data"]["franchise_change_price"].ToObject<int>();
			}
		}
		catch
		{
		}
		spawnedChangeClubModal.Set(franchisePrice, 7);
		spawnedChangeClubModal.OnChangeClub = delegate
		{
			PageManager.Instance.ShowPage(PageState.Page_ClubCreate, false);
		};
	}

	/// <summary>
	/// The repeat starts at once with no delay, so the label fills on the first frame. An earlier
	/// repeat is cancelled first, so only one ticks.
	/// </summary>
	private void StartRewardCounter()
	{
		rewardTimerObj.SetActive(true);
		timeLeftRewardLabel.color = ColorSwatches.TextOrange;
		CancelInvoke("RewardTimer");
		InvokeRepeating("RewardTimer", 0f, 1f);
	}

	/// <summary>
	/// Restarts the countdown with the gift icon and the time handed back by the day-2 modal.
	/// giftForPlayer must already be set.
	/// </summary>
	public void StartRewardCounterIsGift(long timeLeftForReward)
	{
		giftForPlayer.timeLeft = timeLeftForReward;
		rewardCardObj.SetActive(false);
		rewardGiftObj.SetActive(true);
		rewardTimerObj.SetActive(true);
		rewardSeperatorObj.SetActive(true);
		timeLeftRewardLabel.gameObject.SetActive(true);
		timeLeftRewardLabel.color = ColorSwatches.TextOrange;
		CancelInvoke("RewardTimer");
		InvokeRepeating("RewardTimer", 0f, 1f);
	}

	/// <summary>
	/// Same as the gift version but with the card icon, used after the day-3 modal.
	/// </summary>
	public void StartRewardCounterIsCard(long timeLeftForReward)
	{
		giftForPlayer.timeLeft = timeLeftForReward;
		rewardCardObj.SetActive(true);
		rewardGiftObj.SetActive(false);
		rewardTimerObj.SetActive(true);
		rewardSeperatorObj.SetActive(true);
		timeLeftRewardLabel.gameObject.SetActive(true);
		timeLeftRewardLabel.color = ColorSwatches.TextOrange;
		CancelInvoke("RewardTimer");
		InvokeRepeating("RewardTimer", 0f, 1f);
	}

	/// <summary>
	/// Decrements before formatting, so the immediate first tick already shows one second less.
	/// Example: 3725 becomes 3724, which is 1 h, 2 min and 4 s and shows as "1:02:04". Under an
	/// hour, 125 becomes 124 and shows as "2:04", because minutes are only padded when hours are
	/// shown.
	/// </summary>
	private void RewardTimer()
	{
		giftForPlayer.timeLeft--;
		if (giftForPlayer.timeLeft >= 0)
		{
			hoursTimerReward = giftForPlayer.timeLeft / 3600;
			minutesTimerReward = giftForPlayer.timeLeft % 3600 / 60;
			secondsTimerReward = giftForPlayer.timeLeft % 60;
			if (hoursTimerReward > 0)
			{
				stringHoursReward = hoursTimerReward + ":";
			}
			else
			{
				stringHoursReward = string.Empty;
			}
			if (hoursTimerReward > 0 && minutesTimerReward < 10)
			{
				stringMinutesReward = "0" + minutesTimerReward + ":";
			}
			else
			{
				stringMinutesReward = minutesTimerReward + ":";
			}
			if (secondsTimerReward < 10)
			{
				stringSecondsReward = "0" + secondsTimerReward + string.Empty;
			}
			else
			{
				stringSecondsReward = secondsTimerReward + string.Empty;
			}
			timeLeftRewardLabel.text = stringHoursReward + stringMinutesReward + stringSecondsReward;
		}
		else if (!Modal.Instance.IsVisible && !Modal_Staff.Instance.IsVisible)
		{
			CancelInvoke("RewardTimer");
			SetGiftMode(giftForPlayer);
			rewardTimerObj.SetActive(false);
		}
	}
}
