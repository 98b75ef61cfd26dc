using UnityEngine;
using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Privelia;
using I2.Loc;
using static UtilityFunctions;

using CymeTia;
using System.Text.RegularExpressions;
using Match = Privelia.Match;
using System.Linq;

public class MatchController : MonoBehaviour 
{
    /// <summary>
    /// Raw socket messages from LiveConnectionOnMessage, kept in arrival order. Update removes and
    /// applies at most one per frame, and only while _running, so messages that arrive during a
    /// pause wait here until play resumes.
    /// </summary>
    private Queue<string> liveStack = new Queue<string> ();

	/// <summary>
	/// Passed to the live connection's Init the first time SetConnection runs.
	/// </summary>
	private string appId = Config.LIVE_MATCH_APP_ID;
	
    /// <summary>
    /// Short type code from get-match-info. SetMatchDescription maps it to a localized tournament
    /// name, and the "cl" value also suppresses the round-name header there.
    /// </summary>
    public string matchType { set; get; }

    public bool noMatch { get; set; }
    /// <summary>
    /// Set by SetForfeit when the report carries a nomatch winner. On that path SetData is not run,
    /// so no stats entries, clock alignment or connection are set up.
    /// </summary>
    public bool forfeit { get; set; }

    #region match delegates
    /// <summary>
    /// Most events below are raised only after a null check, so views subscribe with += and
    /// unsubscribe with -=. OnSetUpBoosterCards differs in lifetime: it is set to null right after
    /// it fires, so one subscription is used up by the first minute update that reaches it.
    /// </summary>
    public delegate void OnMatchAvailableDelegate(Club home, Club away);
    public OnMatchAvailableDelegate OnMatchAvailable;

    /// <summary>
    /// Raised by OnGetMatchSuccess when the server reports that the match cannot be played yet,
    /// passing the play_in value from the response as timeToMatch.
    /// </summary>
    public delegate void OnFinaleWaiting(Club home, Club away, long timeToMatch);
    public OnFinaleWaiting OnFinaleWait;

    public delegate void OnMatchLoadDelegate(Club home, Club away);
    public OnMatchLoadDelegate OnMatchLoad;

    public delegate void OnMatchLoadSkipAnimDelegate(Club home, Club away);
    public OnMatchLoadSkipAnimDelegate OnMatchLoadSkipAnim;

    public delegate void OnMatchStartedDelegate();
    public OnMatchStartedDelegate OnMatchStart;

    public delegate void OnMatchActionDelegate(MatchAction action);
    public OnMatchActionDelegate OnMatchAction;

    /// <summary>
    /// Raised from EndMainActions with the minute being closed. Some callers first check
    /// _mainActionsPlayed, which UpdateMatchMin clears when a minute with events is loaded.
    /// </summary>
    public delegate void OnEndMatchActionDelegate(int min);
    public OnEndMatchActionDelegate OnEndMatchAction;

    public delegate void OnEndMatchDelegate();
    public OnEndMatchDelegate OnEndMatch;

    /// <summary>
    /// Raised from EndMainActions, not when the pause message arrives: a live pause message only
    /// records waitingForChangesClub, and that club id is passed here once the current minute's
    /// actions end.
    /// </summary>
    public delegate void OnPauseDelegate(long clubId);
    public OnPauseDelegate OnPauseMatch;

    public delegate void OnNewMinuteDeligate(int min);
    public OnNewMinuteDeligate OnNewMinute;

    public delegate void OnMatchEffectDeligate(MatchAction action);
    public OnMatchEffectDeligate OnMatchEffect;

    /// <summary>
    /// Raised from UpdateMatchMinStats for every boost parameter processed while the match has not
    /// ended, with the minute being processed and the boost data.
    /// </summary>
    public delegate void OnBoostUsedDeligate(int minStart, Privelia.MatchReport.Boost boost);
    public OnBoostUsedDeligate OnBoostUsed;

    public delegate void OnSetUpBoosterCardsDeligate();
    public OnSetUpBoosterCardsDeligate OnSetUpBoosterCards;

    /// <summary>
    /// Raised for each live play message with the online flags last received. The flags are only
    /// changed when a message carries an online block, so they may come from an earlier message.
    /// </summary>
    public delegate void OnCheckPlayersOnlineDeligate(bool homeOnline, bool awayOnline);
    public OnCheckPlayersOnlineDeligate OnCheckPlayersOnline;

    public delegate void OnNodeErrorDeligate();
    public OnNodeErrorDeligate OnNodeError;

    public delegate void OnReliveDeligate();
    public OnReliveDeligate OnRelive;

    /// <summary>
    /// Receives the reason a skip was refused, raised either by SkipdMatch before sending the
    /// request or by Update when a live message carries skip_error.
    /// </summary>
    public delegate void OnSkipErrorDeligate(MatchSkip skipError);
    public OnSkipErrorDeligate OnSkipError;

    /// <summary>
    /// Raised after a live catchup message replaces the report, with the number of minutes recorded
    /// in it as counted by GetMatchLastMin.
    /// </summary>
    public delegate void OnMatchSlideCatchupDeligate(int min);
    public OnMatchSlideCatchupDeligate OnMatchSlideCatchup;

    /// <summary>
    /// Raised by SetMatchStateForMin each time a minute found in the penalties section is set, not
    /// only for the first one.
    /// </summary>
    public delegate void OnPenaltiesStartedDeligate();
    public OnPenaltiesStartedDeligate OnPenaltiesStarted;

    /// <summary>
    /// Raised by Play only on the call that switches matchActive from false to true, whatever the
    /// running type.
    /// </summary>
    public delegate void OnTutorialStartDeligate();
    public OnTutorialStartDeligate OnTutStart;

    public delegate void OnContinueTutorialDeligate();
    public OnContinueTutorialDeligate OnContinue;

    public delegate void OnShowTacticsButtonDeligate();
    public OnShowTacticsButtonDeligate OnShowTacticsButtonForTutorial;

    public delegate void OnHideMatchTutOverlayDeligate(bool deactivate);
    public OnHideMatchTutOverlayDeligate OnHideTutorialOverlay;
    #endregion


    /// <summary>
    /// Built from the match token in the private SetMatch. Live catchup messages replace its report
    /// wholesale and live play messages extend it minute by minute; the stats, state and text
    /// methods below expect it to be loaded.
    /// </summary>
    public Match match = null;
    public long matchId = 0;
	public JObject tournamentInfo = null;

    /// <summary>
    /// Header text built by SetMatchDescription: either the tournament name alone, or the name, " -
    /// " and the description.
    /// </summary>
    public string matchTypeAndDescription;

    /// <summary>
    /// Chosen in the private SetMatch: isLive wins over isTut, and anything else is RELIVE. Update,
    /// SetMatchStateForMin and GetActionTimeout all branch on it.
    /// </summary>
    public MatchRunningType matchRunningType = MatchRunningType.RELIVE;
    public bool isTut = false;
    public bool isLive = false;
    /// <summary>
    /// canSkip and blockSkipOnAction come from the server response and are checked by SkipdMatch. A
    /// false canSkip refuses every skip, while blockSkipOnAction refuses only once a boost or two
    /// own substitutions have been used.
    /// </summary>
    public bool canSkip = false;
    public bool blockSkipOnAction = false;

    /// <summary>
    /// Raised as flags by UpdateMatchMinStats and ChangePlayerPostition; nothing in this class sets
    /// them back to false, so whatever reads them has to reset them.
    /// </summary>
    public bool playerEventChange = false;
    public bool tacticalChange = false;
    public bool tacticsModalOpen = false;

    /// <summary>
    /// Set by EndMatch. Once true, SetMatchStateForMin applies the end-of-second-half count check
    /// in live play as well as in relive and tutorial play.
    /// </summary>
    public bool forceMatchEnd = false;
    public bool subClicked = false;

    public MatchState matchState = MatchState.FIRSTHALF;
    /// <summary>
    /// Per-club counters keyed by the two club ids, created in SetData. Stat updates index it by
    /// the shot's team or by the carded player's club.
    /// </summary>
    public Dictionary<long, MatchStats> matchStats = new Dictionary<long, MatchStats>();
    /// <summary>
    /// Timeline entries per match minute. UpdateMatchMinStats adds a minute's list only the first
    /// time that minute is processed, so processing a minute again leaves the first list in place.
    /// </summary>
    public Dictionary<int, List<MatchEvent>> matchEvents = new Dictionary<int, List<MatchEvent>>();

    /// <summary>
    /// Last minute passed through UpdateMatchMinStats. It starts at -1 so the first pass begins at
    /// minute 0, and UpdateMatchStats, UpdateTUTMatchToMin and the live handler in Update compare
    /// against it to skip minutes already counted.
    /// </summary>
    protected int _lastUpdatedStatsMin = -1;

    /// <summary>
    /// currentMinute is the minute being shown and lastMinute the last one played.
    /// RunMatchTimerActions plays a minute only when currentMinute is past lastMinute, which is why
    /// Awake starts lastMinute at -1.
    /// </summary>
    public int currentMinute { get; set; }
    public int lastMinute { get; set; }
    /// <summary>
    /// Substitutions left for the user's own club. UpdateMatchMinStats lowers it for each own-club
    /// player coming on, copies it to tempSubs and sets subsDisabled when it reaches zero.
    /// </summary>
    public int subs { get; set; }
    public int tempSubs { get; set; }
    public int movesLeft { get; set; }
    public bool movesDepleted = false;
    public bool subsDisabled = false;
    /// <summary>
    /// Set in the private SetMatch for every non-tutorial match and cleared only by live play and
    /// catchup messages in Update. While it is true, SkipdMatch refuses with ORDERINPROGRESS.
    /// </summary>
    public bool tacticsLocked = false;
    public bool TutorialSubsDisabled = false;

    public MatchTutorialOverlay tutorialOverlay;

    /// <summary>
    /// Actions waiting to be shown. UpdateMatchMinActions enqueues at least one per minute event
    /// and ShowNextAction dequeues one at a time; live play clears it when a new minute with events
    /// arrives, and RunMatchEnd clears it at the end.
    /// </summary>
    protected Queue<MatchAction> _actionQue = new Queue<MatchAction>();

    /// <summary>
    /// PopMathcEffectPresenter instantiates presenterPrefab under presenterContainer and keeps the
    /// instance in effectsPresenter, destroying any previous one first.
    /// </summary>
    public MatchEffectsPresenter presenterPrefab;
    public MatchEffectsPresenter effectsPresenter;
    public GameObject presenterContainer;

    public bool boostUsed = false;
    /// <summary>
    /// Pause request from a live pause message, with the requesting club in waitingForChangesClub.
    /// EndMainActions consumes both and raises OnPauseMatch.
    /// </summary>
    public bool waitingForChanges = false;
    public long waitingForChangesClub { get; set; }

    /// <summary>
    /// Set from a postmatch block in the play-match-live response or in a live match_end message.
    /// </summary>
    public PostMatch postMatchData = null;

    /// <summary>
    /// Updated from the online block of live messages. When one side is missing from the block,
    /// that flag keeps its old value.
    /// </summary>
    public bool awayTeamOnline = false;
    public bool homeTeamOnline = false;

    public MatchClub homeClub;
    public MatchClub awayClub;

    /// <summary>
    /// Read from report.nomatch and the two report scores in the private SetMatch. A nomatch value
    /// routes loading to SetForfeit instead of SetData.
    /// </summary>
    public long forfeitWinner = 0;
    public long homeForfeitScore = 0;
    public long awayForfeitScore = 0;

    public long homeTeamId = 0;
    public long awayTeamId = 0;
    public static float reloadTime = 8;
    /// <summary>
    /// Match length from the last live minute message's min_total, passed to the report's
    /// ContainsKey check. It stays 90 until such a message arrives.
    /// </summary>
    public int minTotal = 90;

    /// <summary>
    /// Load tracking for live play: loadAPICallReturned is set once a match token is applied,
    /// loadWSSubscribeReceied holds the subscribe reply, and loadMatchRunning is cleared both by
    /// that reply and by the first minute message.
    /// </summary>
    public bool loadMatchRunning = false;
    public bool loadAPICallReturned = false;
    public string loadWSSubscribeReceied = null;
    /// <summary>
    /// Set after OnNodeError fires for a match_live_server_not_available error. While it is set,
    /// the private SetMatch does not raise OnRelive.
    /// </summary>
    public bool nodeErrorPopped = false;

    protected bool _mainActionsPlayed = false; //make sure we only add key actions for a single minute
    /// <summary>
    /// matchActive gates all of Update, while _running gates the clock, live message handling and
    /// action stepping. Play sets both, Pause clears only _running, and PauseTimer clears only
    /// matchActive.
    /// </summary>
    public bool matchActive = false;
    protected bool _running = false;
    /// <summary>
    /// Guard that makes UpdateMatchStats and UpdateTUTMatchToMin skip their minute loops while one
    /// of them is already running.
    /// </summary>
    bool _runningMinUpdate = false;
    /// <summary>
    /// PopMathcEffectPresenter shows effects only while this slide is visible.
    /// </summary>
    public Slide _matchSlide;

    /// <summary>
    /// Relive clock in seconds of unpaused play, where the minute is floor(_timeGoneBy / 60).
    /// ResetMins and SetMatchTimeMinutes move it by setting minute * 60, so minute 45 gives 2700.
    /// </summary>
    protected float _timeGoneBy = 0;
    /// <summary>
    /// -1 means no action is on screen, and 0 or more is how long the current action has been
    /// showing. Update starts an action by setting it to 0 and ends the action when it reaches
    /// _actionTime.
    /// </summary>
    protected float _timer = -1;
    /// <summary>
    /// Seconds the current action stays up. ShowNextAction sets it per effect; before the first
    /// action it comes from SetMatchSpeed in relive play or from settings.timeout in the other
    /// modes.
    /// </summary>
    protected float _actionTime = 0;

    /// <summary>
    /// Relive action durations for speed settings 1, 2 and 3. The private SetMatch replaces these
    /// defaults with the server's relive times, for example x1 = 2 and baseValue = 750 give 2 * 750
    /// / 1000 = 1.5 seconds.
    /// </summary>
    private float _actionSpeed1x = 1.5f;
    private float _actionSpeed2x = 0.5f;
    private float _actionSpeed3x = 0.2f;
    /// <summary>
    /// 1, 2 or 3 once chosen. Any value other than 2 and 3, including the initial 0, selects the 1x
    /// timing; relive loading reads it from PlayerPrefs with 2 as the default, and ChangeMatchSpeed
    /// cycles it and saves it.
    /// </summary>
    public int actionSpeedSetting = 0;

    /// <summary>
    /// PlayerPrefs key that keeps the chosen relive speed between matches.
    /// </summary>
    private const string PREF_ACTION_SPEED = "match-action-speed";
	/// <summary>
	/// PlayerPrefs int read on tutorial loads; a value above 2 skips the load animation and the
	/// three-second start delay.
	/// </summary>
	public const string PLAYER_PREF_TUT_MATCH_TIME = "MATCH_TUTORIAL_TIME";

    /// <summary>
    /// Live connection singleton, wired once by SetConnection and unhooked in OnDestroy.
    /// </summary>
    public CymeTia.LiveMatchConnection _con;

    [Header("Loading Spinner")]
    public GameObject loadingSpinner;
	public GameObject loadingSpinnerBall;
	public TMPro.TextMeshProUGUI preparingMatchText;
	public TMPro.TextMeshProUGUI loadingDots;

	public GameObject finaleNotReadyObj;

    /// <summary>
    /// Makes Update hide the loading spinner only once, on the first frame with matchActive set.
    /// </summary>
    private bool spinnerBool = false;
    public string resetMatchTime;

	/// <summary>
	/// Keeps the screen awake while the match view is enabled; -1 is Unity's
	/// SleepTimeout.NeverSleep.
	/// </summary>
	void OnEnable()
    {
        Screen.sleepTimeout = -1;
    }

    /// <summary>
    /// Returns sleep to the system setting (-2, SleepTimeout.SystemSetting) and restarts the
    /// general background music only if the match has not ended.
    /// </summary>
    void OnDisable()
    {
        Screen.sleepTimeout = -2;

        if(_matchEnded == false)
        {
            SoundManager.Instance.soundConfig.generalBackGroundMusic.Play();
        }
    }

    /// <summary>
    /// Starting values: lastMinute -1 lets minute 1 play on the first clock check, and subs and
    /// tempSubs start at 3 and count down in UpdateMatchMinStats.
    /// </summary>
    void Awake()
    {
        //set match vars in case of a revisit
        currentMinute = 1;
        lastMinute = -1;
        subs = 3;
        tempSubs = 3;
        movesLeft = 5;
    }

    /// <summary>
    /// Loading entry point by id: posts for the match info, and the response goes to
    /// OnGetMatchSuccess.
    /// </summary>
    public void SetMatch(long thisMatchId)
    {
        matchId = thisMatchId;
        GetMatch();
    }

    /// <summary>
    /// Same loading path when the match info response is already in hand, without a request.
    /// </summary>
    public void SetMatch(JObject data, long thisMatchId)
    {
        matchId = thisMatchId;
        OnGetMatchSuccess(data);
    }

    /// <summary>
    /// The first call takes the connection singleton, initializes it with appId and attaches the
    /// three handlers; every call then connects. The subscription happens later in
    /// LiveConnectionOnOpen and uses matchId, so matchId must already be set.
    /// </summary>
    public void SetConnection()
	{
        if (_con == null) {
			_con = CymeTia.LiveMatchConnection.Instance;
			_con.Init (appId, null);
			_con.OnMessage += LiveConnectionOnMessage;
			_con.OnSubscribe += LiveConnectionOnSubscribe;
			_con.OnOpen += LiveConnectionOnOpen;
            CymeTia.LiveMatchConnection.DEBUG = Config.DEBUG;
        } 
		_con.Connect ();
    }

    /// <summary>
    /// Only queues the text; Update parses and applies it during its frame.
    /// </summary>
    private void LiveConnectionOnMessage (string msg)
    {
        liveStack.Enqueue(msg);
    }

    /// <summary>
    /// Stores the subscribe reply and clears loadMatchRunning.
    /// </summary>
    private void LiveConnectionOnSubscribe (string msg)
    {
        loadWSSubscribeReceied = msg;
        loadMatchRunning = false;
    }

    /// <summary>
    /// Subscribes to this match once the socket opens, using the user's club id and current
    /// language.
    /// </summary>
    private void LiveConnectionOnOpen ()
    {
        _con.Subscribe (matchId.ToString(), DataManager.Instance.CLUBID + "",  DataManager.Instance.LANGUAGE);
    }

    #region RELIVE

    /// <summary>
    /// Clears matchActive, which stops all of Update; Pause stops only the clock, live messages and
    /// action stepping.
    /// </summary>
    public void PauseTimer()
    {
        matchActive = false;
    }

    public void StartTimer()
    {
        matchActive = true;
    }
    /// <summary>
    /// Per-frame driver. While matchActive, it hides the spinner once and, while _running, advances
    /// the clock and either plays relive minutes or applies one live message. It then steps the
    /// action queue: an action shows until _timer reaches _actionTime, the next queued action
    /// starts in the same frame, and an empty queue ends the minute and, in relive play, jumps the
    /// clock to the next minute.
    /// </summary>
    void Update()
    {
        if (!matchActive)
            return;

        if (!spinnerBool && matchActive)
        {
            spinnerBool = true;
            ShowCustomLoadingSpinner(false);
        }
            
        if(_running)
        { 
            // Any open menu or modal ends and removes the current effect. Destroy completes at the
            // end of the frame and Unity then compares the destroyed presenter to null, so this
            // runs once per presenter.
            if ((PageManager.Instance.burgerMenu.MenuIsOpen && effectsPresenter != null) || (Modal.Instance.IsVisible && effectsPresenter != null) || (Modal_Staff.Instance.IsVisible && effectsPresenter != null))
            {
                effectsPresenter.EndEffectInstant();
                HideMatchEffectPresenter();
            }

            _timeGoneBy += Time.deltaTime; //dont use unity timer as it will increase when paused and reloading
        }

        if(_running)
        {
            if (matchRunningType == MatchRunningType.RELIVE)
            {
                // _timer is -1 only when no action is on screen, so the relive minute can only
                // advance between actions.
                if (_timer == -1) //only call once per min
                {
                    RunMatchTimerActions(_timeGoneBy);
                } 
            }
            else if (matchRunningType == MatchRunningType.LIVEMATCH)
            {
                // One message per frame. skip_error and online are read from any message first;
                // after that, the pause, catchup and play branches below are exclusive.
                if (liveStack.Count > 0)
                {
                    int minuteRec = 0;

                    JToken jToken = JToken.Parse(liveStack.Dequeue());

                    if (Config.DEBUG)
                        Debug.Log("^^^^^^: " + jToken["catchup"]);
                    if (Config.DEBUG)
                        Debug.Log("^^^^^^:: " + jToken);
 
                    // Only the two known codes map to a MatchSkip; any other code is ignored.
                    if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["skip_error"]))
                    {
                       string error = jToken["skip_error"].ToObject<string>();

                        if(error.Equals("skip_block_online"))
                        {
                            if (OnSkipError != null)
                            {
                                OnSkipError(MatchSkip.BOTHONLINE);
                            }
                        }
                        else if (error.Equals("skip_block_notstarter"))
                        {
                            if (OnSkipError != null)
                            {
                                OnSkipError(MatchSkip.NOTSTARTER);
                            }
                        }                      
                    }

                    if(JsonUtilityFunctions.CheckIfJTokenExists(jToken["online"]))
                    {
                        if(JsonUtilityFunctions.CheckIfJTokenExists(jToken["online"]["home"]))
                        {
                            homeTeamOnline = jToken["online"]["home"].ToObject<bool>();
                        }
                        if(JsonUtilityFunctions.CheckIfJTokenExists(jToken["online"]["away"]))
                        {
                            awayTeamOnline =  jToken["online"]["away"].ToObject<bool>();
                        }
                    }

                    // Only messages carrying "half" update minuteRec and minTotal. Any other
                    // message leaves minuteRec at 0 and is not applied as play data below
                    // unless it ends the match.
                    if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["half"]))
                    {
                        //track this so we can hide the reload modal when JS sends socket event
                        loadMatchRunning = false;

                        // A message with min 46 and min_total 90 gives minuteRec 46 and minTotal
                        // 90.
                        minuteRec = jToken["min"].ToObject<int>();
                        minTotal = jToken["min_total"].ToObject<int>();
                    }

                     // A pause message is not applied as play data. The pause itself is raised
                     // later by EndMainActions, after the current minute's actions end.
                     if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["pause"]))
                     {
                        if (Config.DEBUG) Debug.Log("PLAY PAUSED FROM NODE");
                        waitingForChangesClub = jToken["club_id"].ToObject<long>();
                        waitingForChanges = true;
                    }
                    else if(JsonUtilityFunctions.CheckIfJTokenExists(jToken["catchup"]))
                    {
                        // A catchup replaces the whole report, so the minute becomes the total
                        // count of recorded minutes from GetMatchLastMin; 45 first-half and 10
                        // second-half entries give minute 55.
                        tacticsLocked = false;
                        match.report = Privelia.MatchReport.GetMatchReport(jToken["catchup"]);

                        if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["match_end"]))
                        {
                            if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["postmatch"]))
                            {
                                postMatchData = Privelia.PostMatch.GetPostMatch(jToken["postmatch"]);
                            }

                            // Ends at the report's last minute, and EndMatch then runs
                            // UpdateMatchStats to count any minutes not yet recorded.
                            int min = GetMatchLastMin();
                            currentMinute = min;
                            lastMinute = min;

                            EndMainActions(lastMinute);
                            EndMatch();
                        }
                        else
                        {
                            int min = GetMatchLastMin();
                            currentMinute = min;
                            lastMinute = min;

                            // Runs the stats pass over the minutes of the new report not yet recorded.
                            // UpdateMatchStats does not reset counters or per-player event lists,
                            // so only minutes after the last recorded one are counted.
                            UpdateMatchStats(false);

                            EndMainActions(GetMatchLastMin());

                            if (OnMatchSlideCatchup != null)
                            {
                                OnMatchSlideCatchup(GetMatchLastMin());
                            }

                            if (OnNewMinute != null)
                            {
                                OnNewMinute(GetMatchLastMin());
                            }
                        }
                    }
                    else //play
                    {
                        // Any play or status message unlocks tactics and makes sure a report
                        // exists for AddToLiveReport.
                        tacticsLocked = false;

                        if (match.report == null)
                        {
                            match.report = new MatchReport();
                        }

                        if(OnCheckPlayersOnline != null)
                        {
                            OnCheckPlayersOnline(homeTeamOnline, awayTeamOnline);
                        }

                        // ContainsKey looks the minute up against minTotal. A minute already in
                        // the report is not added again and does not move the clock or re-run
                        // SetMatchStateForMin.
                        if (!JsonUtilityFunctions.CheckIfJTokenExists(jToken["half"]) && !JsonUtilityFunctions.CheckIfJTokenExists(jToken["match_end"]))
                        {
                            //status only message, no play data for a minute
                        }
                        else if (!match.report.ContainsKey(minuteRec, minTotal)) //make sure we don't add the same report data twice
                        {
                            if (!_mainActionsPlayed && lastMinute != -1) //dont end the same action twice
                            {
                                EndMainActions(lastMinute);
                            }

                            if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["match_end"]))
                            {
                                if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["postmatch"]))
                                {
                                    postMatchData = Privelia.PostMatch.GetPostMatch(jToken["postmatch"]);
                                }

                                EndMatch();
                            }
                            else
                            {
                                // Merged before the minute is played, because SetMatchStateForMin
                                // and UpdateMatchMinuteData look the minute up in the report
                                // sections.
                                Privelia.MatchReport.AddToLiveReport(jToken, match.report);

                                int min = minuteRec;
                                currentMinute = min;
                                lastMinute = min;

                                // State first, then play: UpdateMatchMinuteData picks the report
                                // section from matchState.
                                SetMatchStateForMin(currentMinute);
                                PlayMatchMinute(currentMinute);
                                if (OnSetUpBoosterCards != null)
                                {
                                    OnSetUpBoosterCards();
                                    OnSetUpBoosterCards = null;
                                }

                            }

                        }
                        else
                        {
                            if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["match_end"]))
                            {
                                if (JsonUtilityFunctions.CheckIfJTokenExists(jToken["postmatch"]))
                                {
                                    postMatchData = Privelia.PostMatch.GetPostMatch(jToken["postmatch"]);
                                }

                                EndMatch();
                            }
                            else
                            {
                                // The repeated minute is still merged into the report, and its
                                // main actions are closed whether or not it is played.
                                Privelia.MatchReport.AddToLiveReport(jToken, match.report);
                                // A minute whose stats are already recorded is not played again.
                                if (minuteRec > _lastUpdatedStatsMin)
                                {
                                    UpdateMatchMinuteData(minuteRec);
                                }
                                EndMainActions(minuteRec);
                            }

                            if (OnSetUpBoosterCards != null)
                            {
                                OnSetUpBoosterCards();
                                OnSetUpBoosterCards = null;
                            }
                        }
                    }

                }
            }

            //update actions
            bool endMatchMin = false;
            if(_timer >= 0) //-1 is our timer reset 
	  	    {
				_timer += Time.deltaTime;
	  	    }

	  	    // With _timer at -1 this check fails for any positive _actionTime, so endMatchMin is
	  	    // set only when a running action reaches its time.
	  	    if (_timer >= _actionTime)
	  	    {
	  		    _timer = -1;
                endMatchMin = true;
	  	    }
            
            // A waiting action starts in the same frame the previous one ended, so endMatchMin
            // only takes effect once the queue is empty.
            if (_timer == -1 && _actionQue.Count > 0)
			{
                _timer = 0;
                ShowNextAction();  
            }
            else if(endMatchMin)
            {
                if (!_mainActionsPlayed)
                {   
                    //make sure main actions have played for minute - catch for main actions with no minute events 
                    EndMainActions(currentMinute); 
                }

                if (matchRunningType == MatchRunningType.RELIVE)
                {
                    // Moves the clock to the next whole minute, so 185 becomes 240 and the next
                    // RunMatchTimerActions plays minute 4 without waiting out the rest of minute
                    // 3.
                    JumpToNextMinute();
                }
            }

        }
    }

    /// <summary>
    /// Converts clock seconds to a minute by truncation, so 125.7 gives minute 2. It plays that
    /// minute only if it is past lastMinute, so repeated calls within a minute do nothing.
    /// </summary>
    protected void RunMatchTimerActions(float newTime)
    {
        currentMinute = (int)(newTime/ 60);

        if (currentMinute > lastMinute)
        {
            lastMinute = currentMinute;
            SetMatchStateForMin(currentMinute);
            PlayMatchMinute(currentMinute);
        }
    }

    /// <summary>
    /// Loads the minute's events into stats and the action queue, then tells listeners the minute
    /// changed.
    /// </summary>
    protected void PlayMatchMinute(int min)
    {
        if (Config.DEBUG) Debug.Log("PLAY MATCH MIN: " + min);

        UpdateMatchMinuteData(min);

        if (OnNewMinute != null)
        {
            OnNewMinute(min);
        }
    }

    /// <summary>
    /// _firstHalfOver and _secondHalfOver make each half's end handling run once.
    /// _resetFullTimeMins defers the full-time reset to the next SetMatchStateForMin call, so the
    /// last second-half minute is still played under its own number instead of 91.
    /// </summary>
    int _secondHalfExtraMin = 0;
    bool _resetFullTimeMins = false;
    bool _firstHalfOver = false;
    bool _secondHalfOver = false;
    /// <summary>
    /// Picks matchState for a minute by finding the report section that holds it, checked in the
    /// order half1, half2, extra1, extra2, penalties, and moves the clock at half time and full
    /// time. In relive and tutorial play, a minute found in no section means ENDGAME, while live
    /// play leaves the state unchanged. Without a report it does nothing.
    /// </summary>
    public void SetMatchStateForMin(int min)
    {
        if (match.report == null)
        {
            return;
        }

        if (_resetFullTimeMins) {
            if (Config.DEBUG) Debug.Log ("************* RESETIING FULLTIME *************** (" + min + ")");
            ResetMins(91, 90);
            _resetFullTimeMins = false;
        }

        if(min == 0)
        {
            matchState = MatchState.FIRSTHALF;
        }

        // Live play has no second-half count check unless forceMatchEnd is set, so the presence of
        // extra-time data is what closes the second half here, moving the clock to 91 once.
        if (matchRunningType == MatchRunningType.LIVEMATCH && match.report.extra1 != null && match.report.extra1.Count > 0  && !_secondHalfOver)
        {
            ResetMins(91, 90);
            _secondHalfOver = true;
        }

        // Live play closes the first half at a reported minute 45. The other modes close it when
        // the minute equals the number of first-half entries, so 45 entries close it at minute 45
        // and set _timeGoneBy to 2700.
        if (match.report.half1 != null && match.report.half1.ContainsKey(min) && !_firstHalfOver)
        {
            matchState = MatchState.FIRSTHALF;

            if (matchRunningType == MatchRunningType.LIVEMATCH)
            {
                if(min == 45)
                {
                    _firstHalfOver = true; 
                    ResetMins(45, 45);
                }
            }
            else if(match.report.half1.Count == min)
            {
                _firstHalfOver = true;
                ResetMins(45, 45);
            }
        }

        else if (match.report.half2 != null && match.report.half2.ContainsKey(min) && !_secondHalfOver)
        {
            matchState = MatchState.SECONDHALF;
            // Counts second-half entries beyond 45: 48 entries give 3, and minutes above 90 then
            // show as INJURYTIME.
            _secondHalfExtraMin = (match.report.half2.Count - 45) ;

            if (_secondHalfExtraMin > 0 && min > 90)
            {
                matchState = MatchState.INJURYTIME;
            }

            if (matchRunningType == MatchRunningType.RELIVE || matchRunningType == MatchRunningType.TUTORIALMATCH || forceMatchEnd)
            {
                // The second half ends when min - 45 equals the entry count, so 48 entries end it
                // at minute 93, and the move to 91 waits for the next call.
                if (match.report.half2.Count == min - 45)
                {
                    if (Config.DEBUG) Debug.Log("SECOND HALF MIN: END SECOND");
                    _secondHalfOver = true;
                    _resetFullTimeMins = true;
                }
            }

            if (Config.DEBUG) Debug.Log("SECOND HALF MIN: " + min + "  EXTRA MIN:" + _secondHalfExtraMin + "  SECOND HALF OVER" + _secondHalfOver);
        }

        else if (match.report.extra1 != null && match.report.extra1.ContainsKey(min))
        {
            // Entering extra time also closes the second half if the count check above never did,
            // moving the clock to 91.
            if (!_secondHalfOver)
            {
                _secondHalfOver = true;
                ResetMins(91, 90);
            }

            matchState = MatchState.FIRSTEXTRATIME;
        }

        else if (match.report.extra2 != null && match.report.extra2.ContainsKey(min))
        {
            matchState = MatchState.SECONDEXTRATIME;
        }
        else if (match.report.penalties != null  && match.report.penalties.ContainsKey(min))
        {
            matchState = MatchState.PENALTIES;
            if (OnPenaltiesStarted != null)
            {
                OnPenaltiesStarted();
            }
        }
        else if (matchRunningType == MatchRunningType.RELIVE || matchRunningType == MatchRunningType.TUTORIALMATCH)
        {
            matchState = MatchState.ENDGAME;
        }
    }
  

    /// <summary>
    /// Sets both minute counters and aligns the relive clock to the start of currentMin. (91, 90)
    /// gives _timeGoneBy 5460, which leaves minute 91 ready to play because it is past lastMinute
    /// 90.
    /// </summary>
    public void ResetMins(int currentMin, int lastMin)
    {
        currentMinute = currentMin;
        lastMinute = lastMin;

        _timeGoneBy = currentMinute * 60;
    }

   
    /// <summary>
    /// Starts the clock, live message handling and action stepping; the first call that activates
    /// the match also raises OnTutStart.
    /// </summary>
    public void Play()
    {
        if (Config.DEBUG) Debug.Log("PLAY MATCH PLAY");

        _running = true;
        if (!matchActive)
        {
            matchActive = true;
            if(OnTutStart != null)
            {
                OnTutStart();
            }
        }
    }

    public void Pause()
    {
        _running = false;
    }

    /// <summary>
    /// Rounds the clock up to the next whole-minute boundary. At an exact boundary it still
    /// advances, so 120 becomes 180.
    /// </summary>
    public void JumpToNextMinute()
    {
        _timeGoneBy = ((Mathf.Floor(_timeGoneBy / 60)) + 1) * 60;
    }

    /// <summary>
    /// Pauses before moving the clock so that Update cannot advance it meanwhile; Play must be
    /// called to resume. _timeGoneBy becomes resetToMin * 60, so 1 gives 60.
    /// </summary>
    public void SetMatchTimeMinutes(int resetToMin)
    {
        Pause();
        currentMinute = resetToMin;
        _timeGoneBy = (resetToMin * 60);
    }

    #endregion

    #region LIVEMATCH

    /// <summary>
    /// Posts the match id; the response arrives in OnGetMatchSuccess.
    /// </summary>
    private void GetMatch()
    { 
        Dictionary<string, string> args = new Dictionary<string, string>() { { "match_id", matchId + "" } };
        APICallManager.Instance.Post(args, "match/get-match-info", OnGetMatchSuccess);
    }

    /// <summary>
    /// Handles match info in two shapes. With a match token, it loads the match directly with the
    /// intro skipped; without one, it reads the two teams and either starts live play through
    /// PlayMatch when play_now is true or raises OnFinaleWait with play_in. A reported error does
    /// not stop a data block in the same response from being read.
    /// </summary>
    public void OnGetMatchSuccess(JObject jObject)
    {

        if(JsonUtilityFunctions.CheckIfJTokenExists(jObject["error"]))
        {
            if(Config.DEBUG) Debug.Log("%%%%% ERROR %%%%% " + jObject["error"]);

            // A server-unavailable error goes to OnNodeError, and nodeErrorPopped is set only when
            // a listener exists; any other error shows a localized not-found message.
            if(jObject["error"].ToObject<string>().Equals("match_live_server_not_available"))
            {
                if(OnNodeError != null)
                {
                    OnNodeError();
                    nodeErrorPopped = true;
                }
            }
            else
            {
                AppManager.Instance.PopErrorMessage(ScriptLocalization.Get("Game/Error/Match could not be found"), true);
            }
        }

        if(JsonUtilityFunctions.CheckIfJTokenExists(jObject["data"])) 
        {
            JToken data = jObject["data"];

            if(JsonUtilityFunctions.CheckIfJTokenExists(data["match_type"]))
            {
                matchType = data["match_type"].ToObject<string>();
            }

            // The description is built before the private SetMatch picks matchRunningType, so on a
            // first load the tutorial check in SetMatchDescription depends on isTut.
            if(JsonUtilityFunctions.CheckIfJTokenExists(data["tournament_info"]))
            {
                SetMatchDescription(data["tournament_info"].ToObject<JObject>());
            }
            else
            {
                SetMatchDescription(null);
            }


            if(JsonUtilityFunctions.CheckIfJTokenExists(data["match"]))
            {
                MatchClub home = MatchClub.ClubFromToken(data["match"]["clubs"]["home"]);
                MatchClub away = MatchClub.ClubFromToken(data["match"]["clubs"]["away"]);

                homeClub = home;
                awayClub = away;

                homeTeamId = home.id;
                awayTeamId = away.id;

                if(JsonUtilityFunctions.CheckIfJTokenExists(jObject["data"]["is_live"]))
                {
                    isLive = jObject["data"]["is_live"].ToObject<bool>();
                }

                if(JsonUtilityFunctions.CheckIfJTokenExists(jObject["data"]["can_skip"]))
                {
                    canSkip = jObject["data"]["can_skip"].ToObject<bool>();
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(jObject["data"]["block_skip_on_action"]))
                {
                    blockSkipOnAction = jObject["data"]["block_skip_on_action"].ToObject<bool>();
                }
                
                // skipIntro is true on this path, so SetData starts play at once and, for
                // non-tutorial matches, OnMatchLoadSkipAnim replaces OnMatchLoad.
                SetMatch(data["match"], true);
               
            }    
            else
            {
                // Here play_now decides between starting the live match now and waiting, and the
                // clubs come from home_team and away_team rather than from a match token.
                bool matchReady = data["play_now"].ToObject<bool>();

                MatchClub home = MatchClub.ClubFromToken(data["home_team"]);
                MatchClub away = MatchClub.ClubFromToken(data["away_team"]);
                
                homeClub = home;
                awayClub = away;

                homeTeamId = home.id;
                awayTeamId = away.id;

                if (matchReady)
                {
                    if (OnMatchAvailable != null)
                    {
                        OnMatchAvailable(home, away);
                    }

                    PlayMatch();
                }
                else
                {
                    OnFinaleWait(home, away, data["play_in"].ToObject<long>());
                }
            }
        }
    }

    /// <summary>
    /// Asks the server to start live play for matchId; the reply goes to OnPlayMatchSuccess.
    /// </summary>
    public void PlayMatch(bool getNextMin = false)
    {
        Dictionary<string, string> args = new Dictionary<string, string>() { { "match_id", matchId + "" } };
        APICallManager.Instance.Post(args, "match/play-match-live", OnPlayMatchSuccess);
    }

    /// <summary>
    /// another_match_live stops processing after showing a message, but any other error still lets
    /// the data block be applied. The match token here is loaded with the intro shown, unlike on
    /// the get-match-info path.
    /// </summary>
    private void OnPlayMatchSuccess(JObject jObject)
    {
        if(Config.DEBUG) Debug.Log("%%%%% SHOW ERROR? %%%%% : " + jObject["error"]);

        if (JsonUtilityFunctions.CheckIfJTokenExists(jObject["error"]))
        {
            if(Config.DEBUG) Debug.Log("%%%%% ERROR %%%%% " + jObject["error"]);

            if (jObject["error"].ToObject<string>().Equals("match_live_server_not_available"))
            {
                if (OnNodeError != null)
                {
                    OnNodeError();
                    nodeErrorPopped = true;
                }
            }
            else if (jObject["error"].ToObject<string>().Equals("another_match_live"))
            {
                AppManager.Instance.PopErrorMessage("Matches/livematch_failtostart", false);
                return;
            }
        }

        if (JsonUtilityFunctions.CheckIfJTokenExists(jObject["data"]))
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(jObject["data"]["is_live"]))
            {
                isLive = jObject["data"]["is_live"].ToObject<bool>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(jObject["data"]["can_skip"]))
            {
                canSkip = jObject["data"]["can_skip"].ToObject<bool>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(jObject["data"]["block_skip_on_action"]))
            {
                blockSkipOnAction = jObject["data"]["block_skip_on_action"].ToObject<bool>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(jObject["data"]["match"]))
            {
                SetMatch(jObject["data"]["match"]);
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(jObject["data"]["postmatch"]))
            {
                postMatchData = Privelia.PostMatch.GetPostMatch(jObject["data"]["postmatch"]);
            }
        }
    }

    #endregion


    #region match set up

    /// <summary>
    /// Builds the Match, chooses the running type and timing, then either applies a forfeit result
    /// or runs SetData, and finally raises the load event for the mode. isLive and isTut must be
    /// set before this call because they decide matchRunningType.
    /// </summary>
    private void SetMatch(JToken matchToken, bool skipIntro = false)
    {
        loadAPICallReturned = true; //for live match specific update looping

        match = new Match(matchToken);

        if (isLive)
        {
            if (Config.DEBUG) Debug.Log("IS LIVE MATCH");

            matchRunningType = MatchRunningType.LIVEMATCH;
        }
        else if (isTut)
        {
            if (Config.DEBUG) Debug.Log("IS TUT MATCH");

            matchRunningType = MatchRunningType.TUTORIALMATCH;

        }
        else
        {
            if (Config.DEBUG) Debug.Log("IS RELIVE MATCH");

            matchRunningType = MatchRunningType.RELIVE;

            if (OnRelive != null && !nodeErrorPopped && !isLive)
            {
                OnRelive();
            } else if(isLive)
            {
                OnNodeError();
            }
        }

        // The spinner stays up until Update first sees matchActive. Tutorial play and a visible
        // finale-waiting view do not show it.
        if (!isTut && !finaleNotReadyObj.activeSelf)
        {
            ShowCustomLoadingSpinner(true); //ends in SetData()
        }

        if (matchRunningType == MatchRunningType.RELIVE)
        {
            // Relive durations are computed once per load from the server settings; the saved
            // speed then picks which of them SetMatchSpeed applies.
            _actionSpeed1x = match.settings.reliveTimes.x1 * match.settings.reliveTimes.baseValue / 1000f;
            _actionSpeed2x = match.settings.reliveTimes.x2 * match.settings.reliveTimes.baseValue / 1000f;
            _actionSpeed3x = match.settings.reliveTimes.x3 * match.settings.reliveTimes.baseValue / 1000f;


            actionSpeedSetting = PlayerPrefs.GetInt(PREF_ACTION_SPEED, 2);

            SetMatchSpeed();
        }
        else
        {
            // Live and tutorial play start with one fixed time per action until ShowNextAction
            // sets it per effect; a timeout of 2500 gives 2.5 seconds.
            _actionTime = (float) match.settings.timeout / 1000f ;
        }

        // A report with nomatch is a forfeit: the winner and both scores are stored and SetData is
        // skipped.
        if (JsonUtilityFunctions.CheckIfJTokenExists(matchToken["report"]) && JsonUtilityFunctions.CheckIfJTokenExists(matchToken["report"]["nomatch"]))
        {

            forfeitWinner = matchToken["report"]["nomatch"].ToObject<long>();
            homeForfeitScore = matchToken["report"]["home_score"].ToObject<long>();
            awayForfeitScore =  matchToken["report"]["away_score"].ToObject<long>();

            SetForfeit();
        }
        else
        {
            SetData(skipIntro);
        }

        // A stored tutorial time above 2 skips the intro animation; otherwise OnMatchAvailable
        // shows the teams.
        if (matchRunningType == MatchRunningType.TUTORIALMATCH)
        {
            int tutMatchTime = PlayerPrefs.GetInt(PLAYER_PREF_TUT_MATCH_TIME);
            if(tutMatchTime > 2)
            {
                if (OnMatchLoadSkipAnim != null)
                {
                    OnMatchLoadSkipAnim(match.clubs.home, match.clubs.away);
                }
            }
            else
            {
                if (OnMatchAvailable != null)
                {
                    OnMatchAvailable(match.clubs.home, match.clubs.away);
                }
            }
        }
        else
        {
            // Non-tutorial matches start with tactics locked until the first live play or catchup
            // message, so skipping is refused until then.
            tacticsLocked = true;

            if (OnMatchLoad != null && skipIntro == false)
            {
                OnMatchLoad(match.clubs.home, match.clubs.away);
            }
            else
            {
                if (OnMatchLoadSkipAnim != null && skipIntro == true)
                {
                    if (Config.DEBUG) Debug.Log("Skip Intro");
                    OnMatchLoadSkipAnim(match.clubs.home, match.clubs.away);
                }
            }
        }
    }

    

    /// <summary>
    /// Prepares play: connects the socket in live play, pauses and aligns the clock to
    /// currentMinute, and creates the stats entries for both clubs. It then starts the match at
    /// once or after StartAnimDelay, depending on the mode, the stored tutorial time and skipIntro.
    /// </summary>
    private void SetData(bool skipIntro)
    {

        if (Config.DEBUG) Debug.Log("SET DATA");
        if (matchRunningType == MatchRunningType.LIVEMATCH)
        {
            SetConnection();
        }

        // Pausing as well as aligning keeps the clock still until Play is called.
        SetMatchTimeMinutes(currentMinute);

        // Every later counter update, and the [score] text in FormatMatchText, look up these two
        // entries by club id.
        matchStats.Add(match.clubs.home.id, new MatchStats());
        matchStats.Add(match.clubs.away.id, new MatchStats());

        if (matchRunningType == MatchRunningType.TUTORIALMATCH)
        {
			int tutMatchTime = PlayerPrefs.GetInt(PLAYER_PREF_TUT_MATCH_TIME);
            if(tutMatchTime > 2)
            {
                if(OnMatchStart != null)
                {
                    OnMatchStart();
                }
            }
            else
            {
                StartCoroutine(StartAnimDelay());
            }
        }
        else
        {
            // Without skipIntro the start waits in StartAnimDelay. With it, the match starts now
            // with the same music switch and slide unblock, but no kick-off whistle.
            if (!skipIntro)
            {
                StartCoroutine(StartAnimDelay());
            }
            else
            {
                if (OnMatchStart != null)
                {
                    OnMatchStart();
                }

                SoundManager.Instance.musicSource.Stop();

                ConfigManager.Instance.soundConfig.matchBackgroundAtmosphere.Play();

                PageManager.UnblockSliding(false);
            }

        }
    }

    /// <summary>
    /// Waits three seconds before raising OnMatchStart, then swaps the running music for the
    /// kick-off whistle and the match atmosphere and re-enables page sliding.
    /// </summary>
    IEnumerator StartAnimDelay()
    {
        yield return new WaitForSeconds(3f);

        if (OnMatchStart != null)
        {
            OnMatchStart();
        }

        SoundManager.Instance.musicSource.Stop();
        SoundManager.Instance.soundConfig.matchKickOffWhistle.Play();

        SoundManager.Instance.soundConfig.matchBackgroundAtmosphere.Play();
       

        PageManager.UnblockSliding(false);
    }

    /// <summary>
    /// Marks the forfeit before OnMatchStart so that listeners see it when the match starts.
    /// </summary>
    private void SetForfeit()
    {
        forfeit = true;

        if (OnMatchStart != null)
        {
            OnMatchStart();
        }
    }

    private void SetNoMatch()
    {
        if (OnMatchStart != null)
        {
            OnMatchStart();
        }
    }
    #endregion

    #region match update

    /// <summary>
    /// Closes the given minute: it sets _mainActionsPlayed for callers that check it, tells
    /// listeners, and turns a pending live pause request into OnPauseMatch. Because the request is
    /// consumed here, a pause takes effect at the end of a minute's actions and not in the middle
    /// of them.
    /// </summary>
    protected void EndMainActions(int min) //make sure we only end actions for a given minute
    {
        _mainActionsPlayed = true;
        if (OnEndMatchAction != null)
        {
            OnEndMatchAction(min);
        }

        if (waitingForChanges)
        {
            if (Config.DEBUG) Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$   waitingForChanges");
            waitingForChanges = false;

            if (Config.DEBUG) Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$$$$$$   OnPauseMatch" + OnPauseMatch);
            if(OnPauseMatch != null)     
            {
                OnPauseMatch(waitingForChangesClub);
            }
        } 
    }
    /// <summary>
    /// Shared end guard. EndMatch and the ENDGAME branch of UpdateMatchMinuteData both check it, so
    /// RunMatchEnd runs once whichever comes first; OnDisable, boost handling and the effect
    /// presenter also read it.
    /// </summary>
    public bool _matchEnded = false;
    /// <summary>
    /// Stops the clock and Update, drops any unshown actions, notifies listeners and closes the
    /// live connection if there is one.
    /// </summary>
    private void RunMatchEnd()
    {
        if (Config.DEBUG) Debug.Log("RunMatchEnd CALLED");

        Pause();
        PauseTimer();
        _actionQue.Clear();

        if (OnEndMatch != null)
        {
            OnEndMatch();
        }

        if(_con != null)
        {
            _con.Close();
        }

    }

    /// <summary>
    /// Checks run in order. Locked tactics refuse at once; otherwise the booster-or-sub block and a
    /// missing skip right are each reported, and both can be reported in one call. The skip request
    /// is sent for matchId only if neither applied, and refusals decided by the server come back as
    /// skip_error messages in Update.
    /// </summary>
    public void SkipdMatch()
    {
        if (Config.DEBUG) Debug.Log("SkipMatch called");

        if (tacticsLocked) 
        {
            if (OnSkipError != null)
            {
                OnSkipError(MatchSkip.ORDERINPROGRESS);
            }
            return;
        }

        bool noSkip = false;

        if (blockSkipOnAction)
        {
            if (Config.DEBUG) Debug.Log("boostUsed: " + boostUsed + " subs < 2 " + subs + " subClicked: " + subClicked);

            // subs starts at 3, so subs < 2 means two or more own substitutions: after the second
            // one subs is 1 and skipping is blocked.
            if (boostUsed || subs < 2)
            {
                noSkip = true;

                if (OnSkipError != null)
                {
                    OnSkipError(MatchSkip.BOOSTERORSUB);
                }
            }
        }
 
        if (!canSkip)
        {
            noSkip = true;

            if (OnSkipError != null)
            {
                OnSkipError(MatchSkip.NOTSTARTER);
            }
        }

        if (!noSkip)
        {
            _con.Skip(matchId.ToString());
        }        

    }

    /// <summary>
    /// Forces the end: it stops Update, sets forceMatchEnd, processes any report minutes not yet
    /// counted and sets ENDGAME. The music fade and RunMatchEnd happen only on the first end,
    /// guarded by _matchEnded.
    /// </summary>
    public void EndMatch()
    {
        if (Config.DEBUG) Debug.Log("MC EndMatch called");

        matchActive = false;
        forceMatchEnd = true;
        UpdateMatchStats(false);

        matchState = MatchState.ENDGAME;
        if (!_matchEnded)
        {
            SoundManager.Instance.FadeOutMusic(3);
            _matchEnded = true;
            RunMatchEnd();
        }
    }

    /// <summary>
    /// Takes the next action and sets _actionTime from its effect, so each action stays up for its
    /// own duration; an empty queue does nothing.
    /// </summary>
    protected void ShowNextAction()
    {
        MatchAction action = null;
        if (_actionQue.Count > 0)
        {
            action = _actionQue.Dequeue();
            _actionTime = GetActionTimeout(action.effect, action);
        }

        if (action != null)
        {
            OnMatchAction(action);
        }
    }  

    /// <summary>
    /// Duration in seconds for an action. The effects listed in the switch take their settings
    /// value divided by 1000, multiplied in relive play by the reliveTimes value for the speed
    /// setting, so a goal value of 3000 with a factor of 0.5 gives 1.5 seconds. Other effects use
    /// the live timeout, the tutorial timeout (timeout_empty when the action has no text) or the
    /// precomputed relive duration.
    /// </summary>
    public float GetActionTimeout(MatchEffect effect, MatchAction action = null)
    {
        float time = 1f;
        float matchGameSpeed = 1;

        if (matchRunningType == MatchRunningType.RELIVE)
        {
            matchGameSpeed = match.settings.reliveTimes.x1;
            switch(actionSpeedSetting)
            {
                case 2 :
                  matchGameSpeed = match.settings.reliveTimes.x2;
                break;
                case 3 :
                  matchGameSpeed = match.settings.reliveTimes.x3;
                break;
            }
        }
       
        switch (effect)
        {
            case MatchEffect.GOAL:
                time = match.settings.effects.goal / 1000 * matchGameSpeed;
                break;
            case MatchEffect.YELLOW:
                time = match.settings.effects.yellow / 1000 * matchGameSpeed;
                break;
            case MatchEffect.RED:
                time = match.settings.effects.red / 1000 * matchGameSpeed;
                break;
            case MatchEffect.INJURY:
                time = match.settings.effects.injury / 1000 * matchGameSpeed;
                break;
            case MatchEffect.SUBSTITUTION:
                time = match.settings.effects.sub / 1000 * matchGameSpeed;
                break;
            case MatchEffect.PENALTYGIVEN:
                time = match.settings.effects.pen_given / 1000 * matchGameSpeed;
                break;
            case MatchEffect.PENALTYMISS:
                time = match.settings.effects.pen_miss / 1000 * matchGameSpeed;
                break;
            case MatchEffect.REFBLOW:
                time = match.settings.effects.whistle / 1000 * matchGameSpeed;
                break;
            case MatchEffect.HALFTIME:
                time = match.settings.effects.halftime / 1000 * matchGameSpeed;
                break;
            default:
                // other actions
                if (matchRunningType == MatchRunningType.LIVEMATCH)
                {
                    time = match.settings.timeout / 1000f;
                }
                else if (matchRunningType == MatchRunningType.TUTORIALMATCH)
                {
                    // Tutorial actions without text, and calls made without an action such as the
                    // one from PopMathcEffectPresenter, use timeout_empty.
                    if(action != null && string.IsNullOrEmpty(action.text) == false)
                    {
                        time = match.settings.timeout / 1000f;
                    }
                    else
                    {
						time = match.settings.timeout_empty / 1000f;
                    }
                    
                }
                else
                {
                    float actionTime = _actionSpeed1x;
                    switch(actionSpeedSetting)
                    {
                        case 2 :
                          actionTime = _actionSpeed2x;
                        break;
                        case 3 :
                          actionTime = _actionSpeed3x;
                        break;
                    }

                    time = actionTime;
                }
                break;
        }

        return time;
    }

    /// <summary>
    /// Counts entries across all report sections instead of reading the highest key; 45 first-half
    /// and 48 second-half entries give 93, and null sections add nothing.
    /// </summary>
    public int GetMatchLastMin()
    {
        int total = 0;

        if (match.report.half1 != null)
        {
            total = match.report.half1.Count;
        }

        if (match.report.half2 != null)
        {
            total += match.report.half2.Count;
        }
        if (match.report.extra1 != null)
        {
            total += match.report.extra1.Count;
        }
        if (match.report.extra2 != null)
        {
            total += match.report.extra2.Count;
        }
        if (match.report.penalties != null)
        {
            total += match.report.penalties.Count;
        }

        return total;
    }

    /// <summary>
    /// Plays every minute after the last recorded one up to min, setting the state before each so
    /// that the right section is read; with _lastUpdatedStatsMin 10 and min 13 it processes 11, 12
    /// and 13.
    /// </summary>
    protected void UpdateTUTMatchToMin(int min)
    {
        //just go through data a min at a time
        if (!_runningMinUpdate)
        {
            _runningMinUpdate = true;

            for (int i = (_lastUpdatedStatsMin +1) ; i <= min; i ++)
            {
                if (Config.DEBUG) Debug.Log("UPDATE MIN" + i);
                SetMatchStateForMin(i);
                UpdateMatchMinuteData(i);
            }

            _runningMinUpdate =false;
        }
    }


    /// <summary>
    /// Replays report minutes through SetMatchStateForMin and UpdateMatchMinuteData: catchup mode
    /// takes every minute of every section, normal mode only keys from _lastUpdatedStatsMin + 1 on,
    /// and tutorial mode walks the numbers up to GetMatchLastMin. Sections are visited in match
    /// order, so the state moves forward from first half to penalties. Pending booster-card setup
    /// fires afterwards even when the guard skipped the loops.
    /// </summary>
    private void UpdateMatchStats(bool catchup = false)
    {
        if (!_runningMinUpdate)
        {
            _runningMinUpdate = true;

            if (catchup) // updated all available data
            {

                if (match.report.half1 != null)
                {
                     foreach (KeyValuePair<int, List<MatchReport.MinuteEvent>> gameMin in match.report.half1)
                     { 
                        SetMatchStateForMin(gameMin.Key);
                        UpdateMatchMinuteData(gameMin.Key); 
                     }
                }
                if (match.report.half2 != null)
                {
                    foreach (KeyValuePair<int, List<MatchReport.MinuteEvent>> gameMin in match.report.half2)
                    {
                        SetMatchStateForMin(gameMin.Key);
                        UpdateMatchMinuteData(gameMin.Key);
                    }

                }
                if (match.report.extra1 != null)
                {
                    foreach (KeyValuePair<int, List<MatchReport.MinuteEvent>> gameMin in match.report.extra1)
                    {
                        SetMatchStateForMin(gameMin.Key);
                        UpdateMatchMinuteData(gameMin.Key);
                    }
                }
                if (match.report.extra2 != null)
                {
                    foreach (KeyValuePair<int, List<MatchReport.MinuteEvent>> gameMin in match.report.extra2)
                    {
                        SetMatchStateForMin(gameMin.Key);
                        UpdateMatchMinuteData(gameMin.Key);
                    }
                }
                if (match.report.penalties != null)
                {
                    foreach (KeyValuePair<int, List<MatchReport.MinuteEvent>> gameMin in match.report.penalties)
                    {
                        SetMatchStateForMin(gameMin.Key);
                        UpdateMatchMinuteData(gameMin.Key);
                    }
                }
            }
            else if (isTut == false)
            {
                // The threshold is read once before the loops, so it stays fixed while minutes are
                // added; with 52 recorded, only keys 53 and up are processed in every section.
                int newMinToUpdate = _lastUpdatedStatsMin + 1; 

                if (match.report.half1 != null)
                {
                    foreach (KeyValuePair<int, List<MatchReport.MinuteEvent>> gameMin in match.report.half1)
                    {
                        if(gameMin.Key >= newMinToUpdate)
                        {
                            SetMatchStateForMin(gameMin.Key);
                            UpdateMatchMinuteData(gameMin.Key);
                        }
                    }
                }
                if (match.report.half2 != null)
                {
                    foreach (KeyValuePair<int, List<MatchReport.MinuteEvent>> gameMin in match.report.half2)
                    {
                        if (gameMin.Key >= newMinToUpdate)
                        {
                            SetMatchStateForMin(gameMin.Key);
                            UpdateMatchMinuteData(gameMin.Key);
                        }
                    }

                }
                if (match.report.extra1 != null)
                {
                    foreach (KeyValuePair<int, List<MatchReport.MinuteEvent>> gameMin in match.report.extra1)
                    {
                        if (gameMin.Key >= newMinToUpdate)
                        {
                            SetMatchStateForMin(gameMin.Key);
                            UpdateMatchMinuteData(gameMin.Key);
                        }
                    }
                }
                if (match.report.extra2 != null)
                {
                    foreach (KeyValuePair<int, List<MatchReport.MinuteEvent>> gameMin in match.report.extra2)
                    {
                        if (gameMin.Key >= newMinToUpdate)
                        {
                            SetMatchStateForMin(gameMin.Key);
                            UpdateMatchMinuteData(gameMin.Key);
                        }
                    }
                }
                if (match.report.penalties != null)
                {
                    foreach (KeyValuePair<int, List<MatchReport.MinuteEvent>> gameMin in match.report.penalties)
                    {
                        if (gameMin.Key >= newMinToUpdate)
                        {
                            SetMatchStateForMin(gameMin.Key);
                            UpdateMatchMinuteData(gameMin.Key);
                        }
                    }
                }
            }
            else
            {
                // Tutorial reports are walked by number up to the total entry count. A number
                // missing from every section becomes ENDGAME in SetMatchStateForMin, and
                // UpdateMatchMinuteData then ends the match.
                for (int i = _lastUpdatedStatsMin + 1; i <= GetMatchLastMin(); i++)
                {
                    SetMatchStateForMin(i);
                     UpdateMatchMinuteData(i);
                }
            }

            _runningMinUpdate = false;
        }

        if(OnSetUpBoosterCards != null)
        {
            OnSetUpBoosterCards();
            OnSetUpBoosterCards = null;
        }
    }

    /// <summary>
    /// Reads the minute from the section that matches matchState, so SetMatchStateForMin must run
    /// first. In ENDGAME it stops the music and ends the match once; with no report, or a state
    /// whose section is null, it does nothing.
    /// </summary>
    private void UpdateMatchMinuteData(int minute)
    {
        if (match.report != null)
        {
            if (match.report.half1 != null && matchState == MatchState.FIRSTHALF)
            {
                GetMatchMinToUpdate(match.report.half1, minute);

                if (Config.DEBUG) Debug.Log("FIRST HALF MIN: " + minute);
            }
            else if (match.report.half2 != null && (matchState == MatchState.SECONDHALF || matchState == MatchState.INJURYTIME))
            {
                GetMatchMinToUpdate(match.report.half2, minute);

                if (Config.DEBUG) Debug.Log("SECOND HALF MIN: " + minute);
            }
            else if (match.report.extra1 != null && matchState == MatchState.FIRSTEXTRATIME)
            {
                GetMatchMinToUpdate(match.report.extra1, minute);
                if (Config.DEBUG) Debug.Log("EXTRA1 HALF MIN: " + minute);
            }
            else if (match.report.extra2 != null && matchState == MatchState.SECONDEXTRATIME)
            {
                GetMatchMinToUpdate(match.report.extra2, minute);
                if (Config.DEBUG) Debug.Log("EXTRA2 HALF MIN: " + minute);
            }
            else if (match.report.penalties != null && matchState == MatchState.PENALTIES)
            {
                GetMatchMinToUpdate(match.report.penalties, minute);
                if (Config.DEBUG) Debug.Log("PENALTIES MIN: " + minute);
            }
            else if (matchState == MatchState.ENDGAME)
            {
                if (Config.DEBUG) Debug.Log("%%% $$$ ### END MATCH ### $$$ %%%");
                if (!_matchEnded)
                {
                    SoundManager.Instance.musicSource.Stop();
                    _matchEnded = true;
                    RunMatchEnd();
                }
            }
        }
    }

    /// <summary>
    /// Loads a minute the section holds and sets _timer to -1, so Update treats no action as
    /// showing and starts the first queued one in the same frame. A minute the section lacks is
    /// only logged when Config.DEBUG is set.
    /// </summary>
    public void GetMatchMinToUpdate(Dictionary<int, List<MatchReport.MinuteEvent>> matchMin, int minute)
    {
        if (Config.DEBUG) Debug.Log("PLAY GetMatchMinToUpdate");
        if (matchMin.ContainsKey(minute))
        { 
            List<MatchReport.MinuteEvent> minList = matchMin[minute];   

            UpdateMatchMin(minList, minute);

            _timer = -1;
        }
        else 
        { 
            if (Config.DEBUG) Debug.Log("PLAY GetMatchMinToUpdate !!!!!!!!!!!!!!! NO MINUTE " + minute);
            if (Config.DEBUG) Debug.Log("matchMin array:" + matchMin.Count);
        }
    }

    /// <summary>
    /// An empty list changes nothing. Otherwise the minute's main actions are marked as not yet
    /// played, and each event updates the stats before its actions are queued, in report order.
    /// </summary>
    private void UpdateMatchMin(List<MatchReport.MinuteEvent> gameMinList, int minute)
    {        
        if(Config.DEBUG) Debug.Log("+++UpdateMatchMin " + gameMinList);

        if (gameMinList.Count > 0)
        {
            _mainActionsPlayed = false; 

			// Live play drops the earlier minute's unshown actions, and the _timer reset in
			// GetMatchMinToUpdate cuts the current one short, so a new live minute starts showing
			// at once.
			if(matchRunningType == MatchRunningType.LIVEMATCH)
            {
                //boost timing
                _actionQue.Clear();
            }

            foreach (Privelia.MatchReport.MinuteEvent minEvt in gameMinList)
            {
                UpdateMatchMinStats(minEvt, minute);
                UpdateMatchMinActions(minEvt, minute);
            }
        }
    }

    /// <summary>
    /// Turns one minute event into queued actions: one per text entry of each content block, one
    /// bare highlight action for a block without texts, and one empty action when the event has no
    /// texts. Every event therefore queues at least one action and holds the minute for at least
    /// one action time.
    /// </summary>
    private void UpdateMatchMinActions(MatchReport.MinuteEvent minEvt, int minute)
    {
        if (Config.DEBUG) Debug.Log("+++UpdateMatchMinActions minEvt " + minEvt);
        if (Config.DEBUG) Debug.Log("+++UpdateMatchMinActions minEvt.minuteTexts: " + minEvt.minuteTexts.Count);

        if(Config.DEBUG) AlreRix.LogWithColor("PRIORITY : " + minEvt.priority + " PRIO LVL : " + match.settings.priorityLevel);

        if (minEvt.minuteTexts.Count > 0)
        {
            foreach (MatchReport.MinuteContent mc in minEvt.minuteTexts)
            {
                //one action can be split over mutliple actions
                if (mc.texts != null && mc.texts.Count > 0)
                {
                    foreach (MatchReport.MatchText mt in mc.texts)
                    {
                        MatchAction action = new MatchAction();
                        action.fieldhl = mc.highlight;

                        action.refText = mc.refText;

                        // Events above the settings priority level keep only fieldhl and refText,
                        // with no text, effect or team, but they still take up action time.
                        if (minEvt.priority <= match.settings.priorityLevel)
                        {
                            action.text = mt.text;

                            if (!string.IsNullOrEmpty(mt.effect))
                            {
                                // If a lookup throws, for example when no parameter has the
                                // expected shot or sub data, the exception is logged and the
                                // action is still queued with the effect already set.
                                try
                                {
                                    switch (mt.effect)
                                    {
                                        case "goal":
                                            action.effect = MatchEffect.GOAL;
                                            action.p1 = match.clubs.FindPlayer(minEvt.parameters.Find(x => (x.shot != null) && x.shot.player > 0).shot.player);
                                            break;
                                        case "yellow":
                                            action.effect = MatchEffect.YELLOW;

                                            //yellow red card means there is no yellow value
                                            long pid = 0;

                                            MatchReport.Parameters param = minEvt.parameters.Find(x => x.yellow > 0);

                                            if (param == null)
                                            {
                                                param = minEvt.parameters.Find(x => x.yellow_red > 0);
                                                if (param.yellow_red > 0)
                                                {
                                                    pid = param.yellow_red;
                                                }
                                            }
                                            else
                                            {
                                                pid = param.yellow;
                                            }

                                            action.p1 = match.clubs.FindPlayer(pid);
                                            break;
                                       case "red":
                                            action.effect = MatchEffect.RED;

                                            //yellow red card means there is no red value
                                            long pl = 0;

                                            MatchReport.Parameters parameters = minEvt.parameters.Find(x => x.red > 0);

                                            if (parameters == null)
                                            {
                                                parameters = minEvt.parameters.Find(x => x.yellow_red > 0);
                                                if (parameters.yellow_red > 0)
                                                {
                                                    pl = parameters.yellow_red;
                                                }
                                            }
                                            else
                                            {
                                                pl = parameters.red;
                                            }

                                            action.p1 = match.clubs.FindPlayer(pl);
                                            break;
                                        case "injury":
                                            action.effect = MatchEffect.INJURY;
                                            action.p1 = match.clubs.FindPlayer(minEvt.parameters.Find(x => (x.sub != null) && x.sub.player_out > 0).sub.player_out);
                                            break;
                                        case "sub":
                                            action.effect = MatchEffect.SUBSTITUTION;
                                            action.p1 = match.clubs.FindPlayer(minEvt.parameters.Find(x => (x.sub != null) && x.sub.player_out > 0).sub.player_out);
                                            action.p2 = match.clubs.FindPlayer(minEvt.parameters.Find(x => (x.sub != null) && x.sub.player_in > 0).sub.player_in);
                                            break;
                                        case "pen_given":
                                            action.effect = MatchEffect.PENALTYGIVEN;
                                            break;
                                        case "pen_miss":
                                            action.effect = MatchEffect.PENALTYMISS;
                                            action.p1 = match.clubs.FindPlayer(minEvt.parameters.Find(x => (x.shot != null) && x.shot.player > 0).shot.player);
                                            break;
                                        case "whistle":

                                            // Whistle texts get REFBLOW only after minute 50;
                                            // earlier ones stay at NONE and use the default action
                                            // time.
                                            if (minute > 50)
                                            {
                                                action.effect = MatchEffect.REFBLOW;
                                            }
                                            break;

                                        case "boost":
                                            action.effect = MatchEffect.BOOSTER;
                                            // Only the first boost parameter is used. With none,
                                            // the action keeps BOOSTER but gets no team, minutes
                                            // or booster type.
                                            var boostEvent = minEvt.parameters.FirstOrDefault(x => (x.boost != null));

                                            if(boostEvent != null)
                                            {
                                                action.team = boostEvent.boost.team;
                                                action.min = boostEvent.boost.mins;
                                                action.boosterType = boostEvent.boost.type;
                                            }

                                            break;
                                        case "halftime":
                                            action.effect = MatchEffect.HALFTIME;
                                            break;
                                        case "save":
                                            action.effect = MatchEffect.SHOTON;
                                            break;
                                        case "miss":
                                            action.effect = MatchEffect.SHOTOFF;
                                            break;

                                        default:
                                            break;

                                    }
                                }
                                catch (Exception e)
                                {
                                    Debug.Log("MATCH EFFECTS EXCEPTION: " + e);
                                }


                            }


                            // "a" means the event's own club, "d" means the other club, and any
                            // other marker falls back to the event's club when that id is
                            // positive; an away-club event with "d" is assigned to the home club.
                            // Referee texts get no team.
                            if (!action.refText)
                            {
                                if (mt.team.Equals("a"))
                                {
                                    if (minEvt.club == match.clubs.home.id)
                                    {
                                        action.team = match.clubs.home.id;
                                    }
                                    else
                                    {
                                        action.team = match.clubs.away.id;
                                    }
                                }
                                else if (mt.team.Equals("d"))
                                {
                                    if (minEvt.club == match.clubs.home.id)
                                    {
                                        action.team = match.clubs.away.id;
                                    }
                                    else
                                    {
                                        action.team = match.clubs.home.id;
                                    }
                                }
                                else if (minEvt.club > 0 && !action.refText)
                                {
                                    if (minEvt.club == match.clubs.home.id)
                                    {
                                        action.team = match.clubs.home.id;
                                    }
                                    else
                                    {
                                        action.team = match.clubs.away.id;
                                    }
                                }
                            }
                        }

                        _actionQue.Enqueue(action);
                    }
                }
                else
                {
                    MatchAction action = new MatchAction();
                    action.fieldhl = mc.highlight;
                    _actionQue.Enqueue(action);
                }
            }

        }
        else
        {
            MatchAction action = new MatchAction();

            _actionQue.Enqueue(action);
        }
    }

    /// <summary>
    /// Applies one minute event to the counters, player markers and timeline. It builds a single
    /// MatchEvent whose icons and names are overwritten by each parameter in turn, so the last
    /// relevant parameter decides what the timeline shows. It then records the list under the
    /// minute on first sight and sets _lastUpdatedStatsMin.
    /// </summary>
    private void UpdateMatchMinStats(MatchReport.MinuteEvent minEvt, int minute)
    {
        //event has a few diff kinds of params so assume it can have / will have mutliple params
        List<MatchEvent> matchGameEventList = new List<MatchEvent>();

        MatchEvent matchEvent = new MatchEvent();

        matchEvent.min = minute;
        matchEvent.text = minEvt.minuteTexts;
        matchEvent.club = minEvt.club;

        // Events whose club is neither side, such as club 0, get no team color.
        if (minEvt.club == match.clubs.home.id)
        {
            matchEvent.teamColor = match.clubs.home.kit.shirt_color_1;
        }
        else if (minEvt.club == match.clubs.away.id)
        {
            matchEvent.teamColor = match.clubs.away.kit.shirt_color_1;
        }

        if ((minEvt.parameters != null) && minEvt.parameters.Count > 0)
        {
            foreach (MatchReport.Parameters param in minEvt.parameters)
            {
                if (param != null)
                {
                    // Boosts are ignored once the match has ended. An own-club boost also sets
                    // boostUsed, which SkipdMatch checks.
                    if (param.boost != null && !_matchEnded)
                    {                        
                        if(param.boost.team == DataManager.Instance.CLUBID)
                        {
                            boostUsed = true;
                        }

                        if(OnBoostUsed != null)
                        {
                            if (Config.DEBUG) Debug.Log("UpdateMatchMinStats ON BOOSTER USED");
                            OnBoostUsed(minute, param.boost);  
                        }
                    }

                    if (param.shot != null)
                    {
                        matchStats[param.shot.team].shots++;

                        if (param.shot.setPiece)
                        {
                            matchStats[param.shot.team].setPieces++;
                        }
                        // A penalty shot first gets the miss icon; a scored penalty below replaces
                        // it with PENALTY.
                        if (param.shot.penalty)
                        {
                            matchStats[param.shot.team].penalty++;
                            matchEvent.eventIcon1 = MatchIcon.PENALTYMISS;
                            playerEventChange = true;
                        }
                        // A goal also counts as a shot on target, so one scored penalty adds 1
                        // each to shots, penalty, goals and shotsOnTarget.
                        if (param.shot.goal)
                        {
                            matchStats[param.shot.team].goals++;
                            matchStats[param.shot.team].shotsOnTarget++;

							matchStats[param.shot.team].scoredPlayers.Add(minute, param.shot);

                            if (param.shot.penalty)
                            {
                                matchEvent.eventIcon1 = MatchIcon.PENALTY;
                            }
                            else
                            {
                                matchEvent.eventIcon1 = MatchIcon.GOAL;
                            }

                            playerEventChange = true;

                            MatchPlayer player = match.clubs.FindPlayer(param.shot.player);
                            if (player != null)
                            {
                                player.matchEvents.Add(MatchIcon.GOAL);
                            }

                        }
                        else if (param.shot.target.Equals("on"))
                        {
                            // A shot that is not a goal counts as on target only when target is
                            // "on"; any other value is shown as off target.
                            matchStats[param.shot.team].shotsOnTarget++;
                            matchEvent.eventIcon1 = MatchIcon.SHOTON;
                        }
                        else
                        {
                            matchEvent.eventIcon1 = MatchIcon.SHOTOFF;
                        }

                        if (param.shot.player > 0)
                        {
                            MatchPlayer mp = match.clubs.FindPlayer(param.shot.player);

                            if (mp != null)
                            {
                                matchEvent.playerName1 = mp.name.fullName;
                            }
                            else
                            {
                                matchEvent.playerName1 = "player not found";
                            }
                        }
                        // The assist's full name goes in parentheses after the shooter, with no
                        // second icon.
                        if (param.shot.assist > 0)
                        {
                            matchEvent.playerName2 = "(" + match.clubs.FindPlayer(param.shot.assist).name.fullName + ")";
                            matchEvent.eventIcon2 = MatchIcon.NONE;
                        }
                    }
                    if (param.yellow > 0)
                    {
                        MatchPlayer mp = match.clubs.FindPlayer(param.yellow);
                        mp.matchEvents.Add(MatchIcon.YELLOW);
                        matchStats[match.clubs.FindPlayerClubId(param.yellow)].yellowCards++;

                        matchEvent.playerName1 = mp.name.fullName;
                        matchEvent.eventIcon1 = MatchIcon.YELLOW;
                        matchEvent.eventIcon2 = MatchIcon.NONE;

                        playerEventChange = true;
                    }
                    // A second yellow counts as both a yellow and a red for the player's club,
                    // removes the player from the field layout and records the last name under the
                    // minute.
                    if (param.yellow_red > 0)
                    {
                        MatchPlayer mp = match.clubs.FindPlayer(param.yellow_red);
                        mp.matchEvents.Add(MatchIcon.YELLOWRED);
                        mp.matchPositionEnum = MatchPlayer.FieldPositions.NONE; //player off
                        matchStats[match.clubs.FindPlayerClubId(param.yellow_red)].yellowCards++;
                        matchStats[match.clubs.FindPlayerClubId(param.yellow_red)].redCards++;
                        matchStats[match.clubs.FindPlayerClubId(param.yellow_red)].redCardPlayers.Add(minute, mp.name.lastName);

                        matchEvent.playerName1 = mp.name.lastName;
                        matchEvent.eventIcon1 = MatchIcon.YELLOWRED;
                        matchEvent.eventIcon2 = MatchIcon.NONE;

                        playerEventChange = true;

                        // Card and position changes to the user's own club set tacticalChange.
                        if(mp.clubID == DataManager.Instance.CLUBID)
                        {
                            tacticalChange = true;
                        }
                    }
                    if (param.red > 0)
                    {
                        MatchPlayer mp = match.clubs.FindPlayer(param.red);
                        mp.matchEvents.Add(MatchIcon.RED);
                        mp.matchPositionEnum = MatchPlayer.FieldPositions.NONE; //player off
                        matchStats[match.clubs.FindPlayerClubId(param.red)].redCards++;
                        matchStats[match.clubs.FindPlayerClubId(param.red)].redCardPlayers.Add(minute, mp.name.lastName);

                        matchEvent.playerName1 = mp.name.lastName;
                        matchEvent.eventIcon1 = MatchIcon.RED;
                        matchEvent.eventIcon2 = MatchIcon.NONE;
                        matchEvent.playerName2 = string.Empty;

                        playerEventChange = true;

                        if(mp.clubID == DataManager.Instance.CLUBID)
                        {
                            tacticalChange = true;
                        }
                    }
                    if (param.sub != null)
                    {
                        Player playerIn = match.clubs.FindPlayer(param.sub.player_in);
                        Player playerOut = match.clubs.FindPlayer(param.sub.player_out);

                        // An injury sub names the injured player first. With a replacement, the
                        // swap is applied to the event club's lineup; without one, the injured
                        // player is only marked SUBOUT and no swap happens.
                        if (param.sub.injury > 0) //injury holds the injured player
                        {
                            MatchPlayer injuredPlayer = match.clubs.FindPlayer(param.sub.injury);
                            injuredPlayer.matchEvents.Add(MatchIcon.INJURY);

                            matchEvent.playerName1 = injuredPlayer.name.fullName;
                            matchEvent.eventIcon1 = MatchIcon.INJURY;

                            playerEventChange = true;

                            if (param.sub.player_in > 0) //all replacements for injuries need to be listed for this to work
                            {
                                matchEvent.playerName2 = playerIn.name.fullName;
                                matchEvent.eventIcon2 = MatchIcon.SUBIN;

                                if (match.clubs.home.id == minEvt.club)
                                {
                                    SubPlayers(match.clubs.home.players, param.sub);
                                }
                                else
                                {
                                    SubPlayers(match.clubs.away.players, param.sub);
                                }
                            }
                            else
                            {
                                matchEvent.playerName2 = string.Empty;
                                matchEvent.eventIcon2 = MatchIcon.SUBOUT;
                                injuredPlayer.matchPositionEnum = MatchPlayer.FieldPositions.SUBOUT; //player off

                            }
                        }
                        else
                        {
                            matchEvent.playerName1 = playerIn.name.fullName;
                            matchEvent.eventIcon1 = MatchIcon.SUBIN;
                            matchEvent.playerName2 = playerOut.name.fullName;
                            matchEvent.eventIcon2 = MatchIcon.SUBOUT;

                            if (match.clubs.home.id == minEvt.club)
                            {
                                SubPlayers(match.clubs.home.players, param.sub);
                            }
                            else
                            {
                                SubPlayers(match.clubs.away.players, param.sub);
                            }
                        }
                        // Only substitutions that bring on a player of the user's club use up a
                        // sub; from 3, the third such sub leaves 0 and disables substitutions.
                        if (playerIn != null && playerIn.clubID == DataManager.Instance.CLUBID)
                        {
                            subs--;
                            tempSubs = subs;
                            if (subs <= 0)
                            {
                                subsDisabled = true;
                            }

                            tacticalChange = true;
                        }

                        playerEventChange = true;
                    }
                    // Only positive style, mentality and focus values are applied, and 0 keeps the
                    // current value. A change whose team is not the home id is applied to the away
                    // club.
                    if (param.tacticalChange != null)
                    {
                        if (param.tacticalChange.team == match.clubs.home.id)
                        {
                            if (param.tacticalChange.style > 0)
                            {
                                match.clubs.home.matchData.attackingStyle = param.tacticalChange.style;
                            }
                            if (param.tacticalChange.mentality > 0)
                            {
                                match.clubs.home.matchData.mentality = param.tacticalChange.mentality;
                            }
                            if(param.tacticalChange.focus > 0)
                            {
                                match.clubs.home.matchData.focus = param.tacticalChange.focus;
                            }
                        }
                        else
                        {
                            if (param.tacticalChange.style > 0)
                            {
                                match.clubs.away.matchData.attackingStyle = param.tacticalChange.style;
                            }
                            if (param.tacticalChange.mentality > 0)
                            {
                                match.clubs.away.matchData.mentality = param.tacticalChange.mentality;
                            }
                            if(param.tacticalChange.focus > 0)
                            {
                                match.clubs.away.matchData.focus = param.tacticalChange.focus;
                            }
                        }

                        if (param.tacticalChange.team == DataManager.Instance.CLUBID)
                        {
                            tacticalChange = true;
                        }
                    }
                    // The position change is looked up in the lineup of the event's club.
                    if (param.player_change != null)
                    {
                        if (match.clubs.home.id == minEvt.club)
                        {
                            ChangePlayerPostition(match.clubs.home.players, param.player_change);
                        }
                        else
                        {
                            ChangePlayerPostition(match.clubs.away.players, param.player_change);
                        }

                        playerEventChange = true;
                    }
                }

                matchGameEventList.Add(matchEvent);
            }

        }
        else if((minEvt.minuteTexts != null) && minEvt.minuteTexts.Count > 0 && minEvt.minuteTexts[0].texts != null && minEvt.minuteTexts[0].texts.Count > 0 && !string.IsNullOrEmpty(minEvt.minuteTexts[0].texts[0].text))
        {
            matchGameEventList.Add(matchEvent);
        }

        if (!matchEvents.ContainsKey(minute))
        {
            matchEvents.Add(minute, matchGameEventList);
        } 

        _lastUpdatedStatsMin = minute;

    }

    #endregion

    #region match action functions
		
    /// <summary>
    /// Shows an effect overlay only when the match slide is visible and no menu or modal is open,
    /// replacing any current overlay. Its duration comes from GetActionTimeout without an action,
    /// and _matchEnded is passed on to the presenter.
    /// </summary>
    public void PopMathcEffectPresenter(MatchEffect effect, MatchPlayer leftPlayer = null, MatchPlayer rightPlayer = null)
    {
        if (_matchSlide.IsVisible && !PageManager.Instance.burgerMenu.MenuIsOpen && ! Modal.Instance.IsVisible && !Modal_Staff.Instance.IsVisible)
        {
            HideMatchEffectPresenter();

            effectsPresenter = Instantiate (presenterPrefab);
            Pro11Helper.SetParent (effectsPresenter.gameObject, presenterContainer);
						
			if(matchRunningType == MatchRunningType.TUTORIALMATCH && currentMinute == 24) //force Tac Effect - Use tut min as this is fixed
			{
				effectsPresenter.ShowMatchEffect(MatchEffect.TACTICSCHANGE, 3, null, null, false);
			}
			else
			{
				effectsPresenter.ShowMatchEffect (effect, GetActionTimeout (effect), leftPlayer, rightPlayer, _matchEnded);
			}
        }
    }

    /// <summary>
    /// Deactivates before destroying so that the overlay disappears in this frame, since Destroy
    /// completes only at the end of the frame.
    /// </summary>
    public void HideMatchEffectPresenter()
    {
        if (effectsPresenter != null)
        {
            effectsPresenter.gameObject.SetActive(false);
            Destroy(effectsPresenter.gameObject);
        }
    }
    #endregion

    #region player match functions
    /// <summary>
    /// Moves a player to a position parsed from the upper-cased position name, with OMC and DMC
    /// mapped to OMCL and DMCL. It expects the player to be in the given lineup.
    /// </summary>
    private void ChangePlayerPostition(List<MatchPlayer> lineup, MatchReport.PlayerChange change)
    {
        MatchPlayer mp = lineup.FirstOrDefault(lp => lp.id == change.player);
        MatchPlayer.FieldPositions fieldPosition = UtilityFunctions.EnumUtils.ParseNotNull<MatchPlayer.FieldPositions>(change.position.ToUpper());

        if(fieldPosition == MatchPlayer.FieldPositions.OMC)
        {
            fieldPosition = MatchPlayer.FieldPositions.OMCL;
        }

        if(fieldPosition == MatchPlayer.FieldPositions.DMC)
        {
            fieldPosition = MatchPlayer.FieldPositions.DMCL;
        }

        mp.matchPositionEnum = fieldPosition;

        if(mp.clubID == DataManager.Instance.CLUBID)
        {
            tacticalChange = true;
        }
    }

    /// <summary>
    /// Swaps positions: the incoming player takes the outgoing player's position, and the outgoing
    /// player takes the incoming player's old one. Both get their icon, and the outgoing player is
    /// flagged as subbed out.
    /// </summary>
    private void SubPlayers(List<MatchPlayer> lineup, MatchReport.Sub sub)
    {
        MatchPlayer mp1 = lineup.FirstOrDefault(lp => lp.id == sub.player_in); 
        mp1.matchEvents.Add(MatchIcon.SUBIN);

        MatchPlayer.FieldPositions p1MatchPos =  mp1.matchPositionEnum;

        MatchPlayer mp2 = lineup.FirstOrDefault(lp => lp.id == sub.player_out);
        
        mp1.matchPositionEnum = mp2.matchPositionEnum;

        mp2.subbedOut = true;
        mp2.matchPositionEnum = p1MatchPos;
        mp2.matchEvents.Add(MatchIcon.SUBOUT);
    }
    #endregion

    #region utility functions
    public bool IsMyTeamPlaying()
    {
        if (match.clubs.home.id == DataManager.Instance.CLUBID) 
        {
            return true;
        }
        else if (match.clubs.away.id == DataManager.Instance.CLUBID) 
        {
            return true;
        }

        return false;
    }

    public bool IsHomeTeam(long id)
    {
        if (match.clubs.home.id == id) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts positions by enum name. Any name containing M counts as midfield even if it also has
    /// a D, so DMCL is midfield; otherwise D means defence and F means attack. Names with none of
    /// these letters, such as NONE or SUBOUT, are not counted, and the result reads like "4 - 4 -
    /// 2".
    /// </summary>
    public static string GetFormationString(List<MatchPlayer> players)
    {
        if (players == null) {
            return string.Empty;
        }
        
        int defenders = 0;
        int middle = 0;
        int forwards = 0;
        
        foreach (MatchPlayer mp in players) {
            
            string matchPos = mp.matchPositionEnum + string.Empty;
            
            if (matchPos.Contains("DM") || 
                matchPos.Contains("OM") || 
                matchPos.Contains("M")) {
                middle++;
            } else if (matchPos.Contains("D")) {
                defenders++;
            } else if (matchPos.Contains("F")) {
                forwards++;
            }
        }
        
        return defenders + " - " + middle + " - " + forwards;
    }

    /// <summary>
    /// Turns report text tags into display text. [player=id] becomes the player's last name, or
    /// "player" when the id is not a number or not found; [goal], [yellow], [red] and the two note
    /// characters become SpriteHelper strings; [score] becomes the current home and away goals,
    /// such as "2 - 1". Tags are found in the original text and replaced in the RTL-adjusted copy.
    /// </summary>
    public string FormatMatchText(string unformattedText)
    {
        if (string.IsNullOrEmpty(unformattedText))
        {
            return string.Empty;
        }

        string pattern = @"\[player=(.*?)\]";

        string MATCH_TEXT = unformattedText;

        MATCH_TEXT = LocalizationManager.FixRTL_IfNeeded(MATCH_TEXT);

        // The loop variable shadows the match field, hence this.match inside the loop; the [score]
        // lookup after the loop uses the field again.
        foreach (System.Text.RegularExpressions.Match match in Regex.Matches(unformattedText, pattern))
        {
            string playerId = match.Groups[1].Value;
            string playerName = "player";

            try
            {
                int playerIdNumber = int.Parse(playerId);
                if (this.match.clubs.FindPlayer(playerIdNumber) != null)
                {
                    playerName = this.match.clubs.FindPlayer(playerIdNumber).name.lastName;
                }
            }
            catch (System.Exception) { } //not a number

            MATCH_TEXT = MATCH_TEXT.Replace("[player=" + playerId + "]", playerName);
        }

        MATCH_TEXT = MATCH_TEXT.Replace("[goal]", SpriteHelper.GOAL_BALL).Replace("[yellow]", SpriteHelper.YELLOW_CARD).Replace("♪", SpriteHelper.SONG_NOTE).Replace("♫", SpriteHelper.SONG_NOTE).Replace("[red]", SpriteHelper.RED_CARD);

        if (MATCH_TEXT.Contains("[score]"))
        {
            string score = matchStats[match.clubs.home.id].goals + " - " + matchStats[match.clubs.away.id].goals;
            MATCH_TEXT = MATCH_TEXT.Replace("[score]", score);
        }

        return MATCH_TEXT;
    }

    /// <summary>
    /// Cycles the setting 1, 2, 3, 1, going from the initial 0 to 1, then applies it at once, saves
    /// it and returns the new value.
    /// </summary>
    public int ChangeMatchSpeed()
    {
        if(Config.DEBUG) Debug.Log(" SPEED CHANGGE CLICKED");

        actionSpeedSetting++;

        if(actionSpeedSetting > 3) actionSpeedSetting = 1;

        SetMatchSpeed();

        PlayerPrefs.SetInt(PREF_ACTION_SPEED, actionSpeedSetting);

        return actionSpeedSetting;
    }
    #endregion

    /// <summary>
    /// Detaches the handlers from the shared connection before closing it, so the singleton no
    /// longer calls into this destroyed controller.
    /// </summary>
    private void OnDestroy()
    {
        if (_con != null)
        {
            _con.OnMessage -= LiveConnectionOnMessage;
            _con.OnSubscribe -= LiveConnectionOnSubscribe;
            _con.OnOpen -= LiveConnectionOnOpen;

            _con.Close();
        }
    }

    /// <summary>
    /// Puts the relive duration for the current setting into _actionTime, with any setting other
    /// than 2 and 3 using 1x. The next ShowNextAction replaces it with the per-effect time.
    /// </summary>
    private void SetMatchSpeed()
    {
        if (Config.DEBUG) Debug.Log("SPEED CHANGE CLICKED");
        
        float actionTime = _actionSpeed1x;
        switch (actionSpeedSetting)
        {
            case 2:
                actionTime = _actionSpeed2x;
                break;
            case 3:
                actionTime = _actionSpeed3x;
                break;
        }
       
        _actionTime = actionTime;
    }

	/// <summary>
	/// Showing fades the spinner in over 0.4 seconds, places the dots at half the text's preferred
	/// width plus 25 (text 200 wide puts them at x 125) and starts the dot animation. Hiding fades
	/// it out over 0.4 seconds and deactivates it 0.2 seconds later, if the spinner still exists.
	/// </summary>
	private void ShowCustomLoadingSpinner(bool val)
	{
		if (val) {
			loadingSpinner.SetActive (true);

			preparingMatchText.text = ScriptLocalization.Get("Matches/Preparing match") + string.Empty;
			loadingDots.gameObject.transform.localPosition = new Vector2 (preparingMatchText.preferredWidth / 2 + 25, loadingDots.gameObject.transform.localPosition.y); //25 for padding
			loadingDots.fontSize = preparingMatchText.fontSize;

			loadingSpinner.GetComponent<CanvasGroup> ().alpha = 0;
			LeanTween.alphaCanvas (loadingSpinner.GetComponent<CanvasGroup> (), 1, 0.4f);
			StartCoroutine (AnimateConnectingDots (0.5f));
		} else {
			LeanTween.alphaCanvas (loadingSpinner.GetComponent<CanvasGroup> (), 0, 0.4f).setOnComplete (delegate {
				LeanTween.delayedCall (0.2f, delegate {
					if(loadingSpinner != null)	loadingSpinner.SetActive (false);
				});
			});
		}
	}

	/// <summary>
	/// Cycles ".", "..", "..." and blank, one step per interval, so 0.5 gives a two-second cycle.
	/// The loop checks the controller's own GameObject, so it keeps running after the spinner is
	/// hidden.
	/// </summary>
	private IEnumerator AnimateConnectingDots(float interval)
	{

		while (gameObject.activeSelf) {
			loadingDots.text = ".";
			yield return new WaitForSeconds (interval);
			loadingDots.text = "..";
			yield return new WaitForSeconds (interval);
			loadingDots.text = "...";
			yield return new WaitForSeconds (interval);
			loadingDots.text = string.Empty;
			yield return new WaitForSeconds (interval);
		}
	}

    /// <summary>
    /// Sets the match description.
    /// </summary>
    /// <param name="tournamentInfo">Tournament info.</param>
    private void SetMatchDescription(JObject tournamentInfo = null)
    {
        // Builds the header: tutorials get the pre-season final title, other matches a name from
        // the matchType code, with unknown codes shown as Friendly. With tournament info, the
        // country, matchday, international cup header, round name (skipped for "cl") and first-leg
        // result are appended, giving "name - description"; info with none of these keys still
        // yields "name - ".
        string matchTypeName = string.Empty;

        if(matchRunningType == MatchRunningType.TUTORIALMATCH || isTut)
        {
            matchTypeName = ScriptLocalization.Get("Tournaments/TourneyNames/Pre-Season Tournament") + " - " + ScriptLocalization.Get("Tournaments/RoundNames/Final");
        }
        else
        {
            switch (this.matchType)
            {
                case "ld":
                    matchTypeName = ScriptLocalization.Get("Tournaments/TourneyNames/Ladder Match");
                    break;

                case "wt":
                    matchTypeName = ScriptLocalization.Get("Tournaments/TourneyNames/World Tour");
                    break;

                case "fl":
                    matchTypeName = ScriptLocalization.Get("Tournaments/TourneyNames/Fan League");
                    break;

                case "c":
                    matchTypeName = ScriptLocalization.Get("Tournaments/TourneyNames/Cup");
                    break;

                case "l":
                    matchTypeName = ScriptLocalization.Get("Tournaments/TourneyNames/League");
                    break;

                case "f":
                    matchTypeName = ScriptLocalization.Get("Tournaments/TourneyNames/Friendly");
                    break;

                case "cl":
                    matchTypeName = ScriptLocalization.Get("Tournaments/TourneyNames/Champions League");
                    break;

                case "clknl":
                    matchTypeName = ScriptLocalization.Get("Tournaments/TourneyNames/Champions League");
                    break;

        		case "clf":
                    matchTypeName = ScriptLocalization.Get("Tournaments/TourneyNames/Champions League");
                    break;

                default:
                    matchTypeName = ScriptLocalization.Get("Tournaments/TourneyNames/Friendly");
                    break;
            }
        }

        string description = string.Empty;

        if(tournamentInfo != null)
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(tournamentInfo["country"]))
            {
                description += LocalizeHelper.CountryName(tournamentInfo["country"] + "");
            }

            if(JsonUtilityFunctions.CheckIfJTokenExists(tournamentInfo["match_day"]))
            {
                description = description + ScriptLocalization.Get("Tournaments/Matchday") + " " + tournamentInfo["match_day"] + "";
            }

            if(JsonUtilityFunctions.CheckIfJTokenExists(tournamentInfo["int_cup"]))
            {
                if(JsonUtilityFunctions.CheckIfJTokenExists(tournamentInfo["cup_round"]))
                {
                    description += Pro11Helper.SetChampionsLeagueHeader(tournamentInfo["int_cup"] + "", tournamentInfo["cup_round"].ToObject<int>());    
                }
                else
                {
                    description += Pro11Helper.SetChampionsLeagueHeader(tournamentInfo["int_cup"] + "", 0);  
                }
            }

            if(JsonUtilityFunctions.CheckIfJTokenExists(tournamentInfo["round_name"]) && this.matchType != "cl")
            {
                description += Pro11Helper.SetCupRoundHeader(tournamentInfo["round_name"].ToObject<string>());
            }
 
            if(JsonUtilityFunctions.CheckIfJTokenExists(tournamentInfo["legged_result"]))
            {
                string matchResult = tournamentInfo["legged_result"] + "";
                string legged = ScriptLocalization.Get("Matches/first_leg_result");
                legged = legged.Replace("[match_result]", matchResult);
                description = description + " - " + legged ;
            }

            matchTypeAndDescription = matchTypeName + " - " + description;
        }
        else
        {
            matchTypeAndDescription = matchTypeName;
        }
   }

    #region match classes
    public enum MatchRunningType
    {
        LIVEMATCH,
        RELIVE,
        POSTMATCH,
        TUTORIALMATCH
    }

    /// <summary>
    /// Refusal reasons passed to OnSkipError: BOTHONLINE comes from a live skip_error, NOTSTARTER
    /// from a live skip_error or a false canSkip, BOOSTERORSUB from blockSkipOnAction, and
    /// ORDERINPROGRESS from tacticsLocked.
    /// </summary>
    public enum MatchSkip
    {
        BOTHONLINE,
        BOOSTERORSUB,
        NOTSTARTER,
        ORDERINPROGRESS
    }

    /// <summary>
    /// Declared in match order. SetMatchStateForMin moves from FIRSTHALF to PENALTIES by report
    /// section, and ENDGAME makes UpdateMatchMinuteData end the match.
    /// </summary>
    public enum MatchState
    {
        PREMATCH,
        FIRSTHALF, SECONDHALF, INJURYTIME,
        FIRSTEXTRATIME, SECONDEXTRATIME,
        PENALTIES,
        ENDGAME,
    }

    /// <summary>
    /// GOAL, YELLOW, RED, INJURY, SUBSTITUTION, both penalty effects, REFBLOW and HALFTIME get
    /// their own durations in GetActionTimeout; every other effect uses the mode's default timing.
    /// </summary>
    public enum MatchEffect
    {
        NONE,
        GOAL,
        SUBSTITUTION,
        PENALTYGIVEN, PENALTYMISS,
        INJURY, YELLOW, YELLOWRED, RED,
        REFBLOW,
        ADDEDMINUTES,
        LIVEORDER,
        BOOSTER,
        SHOTON, SHOTOFF,
        TACTICSCHANGE,
        HALFTIME //used as a fake minute effect so user has time to see the half time effect
    }

    /// <summary>
    /// Icons for timeline events and for each player's matchEvents list. PENALTYMISS marks any
    /// penalty shot until a goal replaces it with PENALTY.
    /// </summary>
    public enum MatchIcon
    {
        NONE,
        MOM,
        GOAL,
        RED,
        YELLOW,
        YELLOWRED,
        INJURY,
        SUBIN,
        SUBOUT,
        PENALTY,
        PENALTYMISS,
        SHOTON,
        SHOTOFF
    }

    /// <summary>
    /// One queued on-screen step. fieldhl and refText come from the content block; text only when
    /// the event passes the priority level; team from the team marker or a boost; min from a
    /// boost's minutes. p1 is the scorer, carded, injured or outgoing player, and p2 the incoming
    /// player of a sub.
    /// </summary>
    public class MatchAction
    {
        public string fieldhl {
            get;
            set;
        }

        public MatchEffect effect {
            get;
            set;
        }

        public string text {
            get;
            set;
        }

        public long team {
            get;
            set;
        }

        public int min {
            get;
            set;
        }

        public BoosterCard.MatchBooster boosterType {
            get;
            set;
        }

        public MatchPlayer p1 {
            get;
            set;
        }

        public MatchPlayer p2 {
            get;
            set;
        }

        public bool refText {
            get;
            set;
        }
    }

    /// <summary>
    /// Per-club totals. scoredPlayers maps a minute to the scoring shot, and redCardPlayers maps a
    /// minute to the sent-off player's last name.
    /// </summary>
    public class MatchStats
    {
        public MatchStats()
        {
            scoredPlayers = new Dictionary<int, MatchReport.Shot> ();
            redCardPlayers = new Dictionary<int, string> ();

            penalty = 0;
            goals = 0;
            shots = 0;
            shotsOnTarget = 0;
            setPieces = 0;
            penalties = 0;
            yellowCards = 0;
            redCards = 0;
        }

        public int goals {
            get;
            set;
        }

        public Dictionary<int, MatchReport.Shot> scoredPlayers {
            get;
            set;  
        } //minute - player

        public Dictionary<int, string> redCardPlayers {
            get;
            set;  
        } //minute - player

        public int penalty {
            get;
            set;
        }

        public int shots {
            get;
            set;
        }

        public int shotsOnTarget {
            get;
            set;
        }

        public int setPieces {
            get;
            set;
        }

        public int penalties {
            get;
            set;
        }

        public int yellowCards {
            get;
            set;
        }

        public int redCards {
            get;
            set;
        }
    }

    /// <summary>
    /// One timeline entry per minute event, with up to two icons and player names and the event's
    /// raw content blocks in text; ToString formats it for logging.
    /// </summary>
    public class MatchEvent
    {
        public long club {
            get; 
            set;
        }

        public int min {
            get; 
            set;
        }

        public string teamColor {
            get;
            set;
        }

        public override string ToString()
        {
            return string.Format("[MatchEvent: min={0}, teamColor={1}, eventIcon1={2}, eventIcon2={3}, playerName1={4}, playerName2={5}, text={6}]", min, teamColor, eventIcon1, eventIcon2, playerName1, playerName2, text);
        }


        public MatchIcon eventIcon1 {
            get;
            set;
        }

        public MatchIcon eventIcon2 {
            get;
            set;
        }

        public string playerName1 {
            get;
            set;
        }

        public string playerName2 {
            get;
            set;
        }

        public List<MatchReport.MinuteContent> text {
            get;
            set;
        }
    }

    public class FieldStrenght
    {
        public float strenght {
            get;
            set;
        }

        public int rec {
            get;
            set;
        }
    }

    #endregion
}
