/*
 * Drives the match view for a live or replayed game. OnData subscribes to a MatchController's
 * events; from then on the slide highlights the pitch zone named by each match action, lists goal
 * scorers and red cards per minute for both sides, and runs the three booster cards and the
 * tactics button for the user's club. A booster moves from OnSetUpBoosterCards spawning cards,
 * through OnBoosterClick picking and then confirming one and posting it to the server, to
 * OnBoostUsed showing running boosts in two slots that Update expires by match minute. The
 * controller holds the shared flags tacticsLocked, boostUsed and tacticalChange, which are read
 * every frame and written by clicks and server replies. At match end the scorer list is rebuilt
 * from scratch, the full-time routing and report buttons appear, and a post-match modal is popped
 * for the user's club or a tutorial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using static Privelia.MatchReport;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using TMPro;

/// <summary>
/// Does nothing in Update until OnData has supplied a controller, so OnData must be called before
/// the match runs.
/// </summary>
public class Match_Slide : Slide
{
    [Header("LIVE RELIVE MATCH")]
    public MatchBar link_MatchBar;

    [Header("Player Scored Area")]
    public TextMeshProUGUI forfeitText;

    #region Zones
    [Header("LIVE RELIVE MATCH")]
    public Image A1;
    public Image A2;
    public Image A3;
    public Image A4;
    public Image A5;

    public Image H1;
    public Image H2;
    public Image H3;
    public Image H4;
    public Image H5;
    #endregion

    [Header("Player Scored Area")] public RectTransform scoredArea;

    [Header("Modals")] public PostMatch_ModalContent postMatchModal;
    private PostMatch_ModalContent modalContentPostMatch;

    /// <summary>
    /// Maps lowercase keys "h1".."h5" and "a1".."a5" to the highlight images; filled in OnData and
    /// read by DoEffects.
    /// </summary>
    private Dictionary<string, Image> _zones = new Dictionary<string, Image>();

    /// <summary>
    /// Null until OnData runs; Update checks it every frame and returns early until then.
    /// </summary>
    private MatchController _matchController;

    public Transform playerScoredRowHomeHolder;
    public Transform playerScoredRowAwayHolder;

    /// <summary>
    /// Rows already shown per side; UpdatePlayerScored searches them by playerId so a repeat scorer
    /// has the existing row updated instead of getting a second row.
    /// </summary>
    private List<PlayerScoredRow> playerScoredHome = new List<PlayerScoredRow>();
    private List<PlayerScoredRow> playerScoredAway = new List<PlayerScoredRow>();

    public PlayerScoredRow playerScoredRowHome;
    public PlayerScoredRow playerScoredRowAway;

    [Header("Booster and Tactics")]
    public MainButton tacticsButton;
    public GameObject boostersAndTacs;
    public GameObject boostersCardsHolder;
    public GameObject defenseBox;
    public GameObject midfieldBox;
    public GameObject attackBox;

    public BoosterCard boosterPrefab;

    [Header("Booster Anim")]
    public GameObject boosterCardCenterContainer;
    public GameObject boosterCardHomeContainer;
    public GameObject boosterCardAwayContainer;

    [Header("Booster Field Anim")]
    public ParticleSystem defSysm;
    public ParticleSystem midSysm;
    public ParticleSystem attSysm;

    public ParticleSystem otherDdefSysm;
    public ParticleSystem otherMidSysm;
    public ParticleSystem otherAttSysm;

    /// <summary>
    /// Local position the defense card was moved to at spawn, 250 units below its prefab position.
    /// Each card sits in its own box, so the same value is used to reset any unselected card.
    /// </summary>
    private Vector3 boosterOrgPos;

    /// <summary>
    /// Cards spawned by the latest OnSetUpBoosterCards call; it replaces the list with a new one on
    /// each call.
    /// </summary>
    private List<BoosterCard> boosters = new List<BoosterCard>();

    /// <summary>
    /// Card the user last picked with a non-activating click; its type is what gets posted when the
    /// pick is confirmed.
    /// </summary>
    private BoosterCard yourActivatedCard;
    /// <summary>
    /// Two display slots for running boosts, each with its own flag, end minute and field particle
    /// system; Update clears a slot once currentMinute reaches its end minute.
    /// </summary>
    private BoosterCard ActiveCard1;
    private BoosterCard ActiveCard2;
    private bool card1Active;
    private int card1TimerEnd;
    private ParticleSystem activeSys1;
    private bool card2Active;
    private int card2TimerEnd;
    private ParticleSystem activeSys2;
    public TextMeshProUGUI boosterTextEffect;
    public GameObject lightEffect;

    private BoosterCard aTutCard;

    private int _min;

    private bool _onPause = false;

    [Header("Booster and Tactics")]
    public MainButton fulltimeButton;
    public MainButton matchReportButton;
    public MainButton statsButton;
    public MainButton teamInfoButton;
    public MainButton playerListButton;

    /// <summary>
    /// 0 hides the full-time button; 1 to 6 choose the page ClickFullTimeButton opens, set from the
    /// match type in SetFullTimeButton.
    /// </summary>
    private int chosenButtonType;

    /// <summary>
    /// Passed to the ladder page as ladderPointsGained when chosenButtonType is 6.
    /// </summary>
    public int ladderPoints;

    protected override void OnEnable()
    {
        base.OnEnable();

        // In WSM only, both defense-boost particle systems get the same start color; the other
        // four systems keep their prefab colors.
        if (Config.GAME == Config.GAMES.WSM)
        {
            var colorHome = defSysm.main;
            var colorAway = otherDdefSysm.main;
            colorHome.startColor = UtilityFunctions.HexToColor("09D009FF");
            colorAway.startColor = UtilityFunctions.HexToColor("09D009FF");
        }

        // The full-time and report buttons stay hidden until SetFullTimeButton runs at match end.
        fulltimeButton.gameObject.SetActive(false);
        fulltimeButton.ButtonClick += ClickFullTimeButton;

        matchReportButton.gameObject.SetActive(false);
        statsButton.gameObject.SetActive(false);
        teamInfoButton.gameObject.SetActive(false);
        playerListButton.gameObject.SetActive(false);
        
        matchReportButton.ButtonClick += ClickMatchReport;
        statsButton.ButtonClick += ClickStats;
        teamInfoButton.ButtonClick += ClickTeamInfo;
        playerListButton.ButtonClick += ClickPlayerList;

        PageManager.Instance.burgerMenu.TurnLiveMatchOff();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Removes the full-time handler so that re-enabling does not stack a second
        // ClickFullTimeButton call.
        fulltimeButton.ButtonClick -= ClickFullTimeButton;
    }
    /// <summary>
    /// These four handlers jump to fixed slide indices on the page: 4 for the report, 3 for stats,
    /// 2 for team info and 1 for the player list.
    /// </summary>
    public void ClickMatchReport()
    {
        PageManager.Instance.GoToSlide(4, true);
    }

    public void ClickStats()
    {
        PageManager.Instance.GoToSlide(3, true);
    }

    public void ClickTeamInfo()
    {
        PageManager.Instance.GoToSlide(2, true);
    }

    public void ClickPlayerList()
    {
        PageManager.Instance.GoToSlide(1, true);
    }

    /// <summary>
    /// Maps the match type code to chosenButtonType. Empty or "f" gives 0 and hides the button, "l"
    /// gives 1, "c" 2, "fl" 4, "wt" 5, "ld" 6, and any other non-empty code falls through to 3, so
    /// "cl" and "xyz" both yield 3. Comparisons are case-sensitive. The four report buttons are
    /// shown for every code, even when the full-time button is hidden.
    /// </summary>
    private void SetFullTimeButton(string typeOfMatch)
    {
        if (Config.DEBUG) Debug.Log(typeOfMatch);

        // Shown first and hidden again below for the empty or "f" case, so the label is still set
        // even when the button is hidden.
        fulltimeButton.gameObject.SetActive(true);

        if (string.IsNullOrEmpty(typeOfMatch) || typeOfMatch.Equals("f"))
        {
            //is nothing - hide button
            chosenButtonType = 0;
            fulltimeButton.gameObject.SetActive(false);
        }
        else if (typeOfMatch.Equals("l"))
        {
            //League match - league table displayed
            chosenButtonType = 1;
        } 
        else if (typeOfMatch.Equals("c"))
        {
            //Cup Match - cup bracket displayed
            chosenButtonType = 2;
        }
        else if (typeOfMatch.Equals("fl"))
        {
            //fan league - fan league displayed
            chosenButtonType = 4;
        }
        else if (typeOfMatch.Equals("wt"))
        {
            //world tour - world tour displayed
            chosenButtonType = 5;
        }
        else if (typeOfMatch.Equals("ld"))
        {
            //ladder - ladder displayed
            chosenButtonType = 6;
        }
        else 
        {
            //champions league - champs league displayed
            chosenButtonType = 3;
        }

        fulltimeButton.labelText.text = ScriptLocalization.Get("Matches/NextMatch/GoToTournament");


        matchReportButton.gameObject.SetActive(true);
        statsButton.gameObject.SetActive(true);
        teamInfoButton.gameObject.SetActive(true);
        playerListButton.gameObject.SetActive(true);

        matchReportButton.labelText.text = ScriptLocalization.Get("Matches/Match Report");
        statsButton.labelText.text = ScriptLocalization.Get("Tournaments/Stats");
        teamInfoButton.labelText.text = ScriptLocalization.Get("Matches/Team Info");
        playerListButton.labelText.text = ScriptLocalization.Get("Matches/Player List");

    }

    /// <summary>
    /// Routes on chosenButtonType; 0 and any value outside 1..6 do nothing. The league case always
    /// uses the home club's division, type and group, whichever side the user is on.
    /// </summary>
    public void ClickFullTimeButton()
    {
        if (chosenButtonType == 1)
        {
            var po = new PageOptions();
            po.Add("division_num", _matchController.homeClub.division);
            po.Add("division_type", _matchController.homeClub.LeagueLevelTypeAbbr);
            po.Add("group", _matchController.homeClub.group);

            PageManager.Instance.ShowPage(PageState.Page_League_Redirect, po);
        }
        else if (chosenButtonType == 2)
        {
            PageManager.Instance.ShowPage(PageState.Page_Tournaments_Cup);
        }
        else if (chosenButtonType == 3)
        {
            PageManager.Instance.ShowPage(PageState.Page_Tournaments_ChampionsLeagueHub);
        }
        else if (chosenButtonType == 4)
        {
            PageManager.Instance.ShowPage(PageState.Page_Fan_League);
        }

        else if (chosenButtonType == 5)
        {
            PageManager.Instance.ShowPage(PageState.Page_World_Tour);
        }

        else if(chosenButtonType == 6) {
            // Passes whatever value ladderPoints holds at the time of the click.
            PageManager.Instance.ShowPage(PageState.Page_Ladder_Match, PageOptions.GetInstance("ladderPointsGained", ladderPoints));
        }
    }


    /// <summary>
    /// Must run once per slide instance before the match plays. It wires seven controller events
    /// plus the tutorial tactics event, and Dictionary.Add throws ArgumentException if the zone
    /// keys are added a second time.
    /// </summary>
    public void OnData(MatchController controller)
    {
        _matchController = controller;

        _matchController.OnEndMatch += OnMatchEnd;
        _matchController.OnMatchAction += OnMatchAction;
        _matchController.OnEndMatchAction += OnEndMatchAction;
        _matchController.OnSetUpBoosterCards += OnSetUpBoosterCards;
        _matchController.OnBoostUsed += OnBoostUsed;
        _matchController.OnMatchSlideCatchup += OnMatchSlideCatchup;
        _matchController.OnPenaltiesStarted += OnPenaltiesStarted;

        _matchController.OnShowTacticsButtonForTutorial += OnShowTacticsButtonForTutorial;
        #region settingZones
        // Keys are lowercase to match the fieldhl strings that DoEffects receives from match
        // actions.
        _zones.Add("h1", H1);
        _zones.Add("h2", H2);
        _zones.Add("h3", H3);
        _zones.Add("h4", H4);
        _zones.Add("h5", H5);

        _zones.Add("a1", A1);
        _zones.Add("a2", A2);
        _zones.Add("a3", A3);
        _zones.Add("a4", A4);
        _zones.Add("a5", A5);
        #endregion

        // The booster and tactics area appears only when the user's club is one of the two teams;
        // otherwise the match is only watched.
        if (controller.homeTeamId == DataManager.Instance.CLUBID || controller.awayTeamId == DataManager.Instance.CLUBID)
        {
            boostersAndTacs.SetActive(true);
        }
        else
        {
            boostersAndTacs.SetActive(false);
        }

        // The forfeit text is only ever switched on here, never off.
        if (controller.forfeit)
        {
            forfeitText.gameObject.SetActive(true);
        }

        // Tactics are offered only in a live match of the user's club that is not already in
        // penalties; every other running type hides the button.
        if (_matchController.IsMyTeamPlaying() && _matchController.matchRunningType == MatchController.MatchRunningType.LIVEMATCH && _matchController.matchState != MatchController.MatchState.PENALTIES)
        {
            tacticsButton.gameObject.SetActive(true);
            tacticsButton.SetLabel("<sprite=24> " + ScriptLocalization.Get("Matches/Tactics/Tactics"));
            // Assigning with = replaces any earlier handler on the button rather than adding to
            // it; OnShowTacticsButtonForTutorial does the same.
            tacticsButton.ButtonClick = delegate ()
            {
                if (Config.DEBUG) Debug.Log("TACTICS BUTTON CLICK");


                // Clicks are ignored while tacticsLocked is set, which happens from booster
                // confirmation until the boost is reported or fails; Update also greys the button
                // during that time.
                if (!_matchController.tacticsLocked)
                    ConfigManager.Instance.modalConfig.PopLiveTactics(_matchController);

            };
        }
        else
        {
            tacticsButton.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Tutorial variant. The button is shown, but a click only acts when the controller is on
    /// minute 24 or 78; at any other minute it does nothing. At those minutes it opens live
    /// tactics, hides the overlay, then advances that minute's second tutorial step.
    /// </summary>
    private void OnShowTacticsButtonForTutorial()
    {
        tacticsButton.gameObject.SetActive(true);
        tacticsButton.SetLabel("<sprite=24> " + ScriptLocalization.Get("Matches/Tactics/Tactics"));
        tacticsButton.ButtonClick = delegate()
        {
            if (_matchController.currentMinute == 24 || _matchController.currentMinute == 78)
            {
              ConfigManager.Instance.modalConfig.PopLiveTactics(_matchController);

              _matchController.OnHideTutorialOverlay?.Invoke(false);

              if (_matchController.currentMinute == 24)
              {
                  _matchController.tutorialOverlay.SetTutorialMoment24Part2();
              }

              if (_matchController.currentMinute == 78)
              {
                  _matchController.tutorialOverlay.SetTutorialMoment78Part2();
              }
            }
        };
    }

    /// <summary>
    /// Forwards the controller's catch-up minute so scorer rows for minutes already played are
    /// drawn.
    /// </summary>
    private void OnMatchSlideCatchup(int min)
    {
        OnCatchUp(min);
    }

    /// <summary>
    /// Returns at once during penalties. Otherwise it replaces the list and, only if no boost has
    /// been used yet, spawns three cards (defense, midfield, attack), each into its own box and
    /// dropped 250 units, then slides the holder up to y 0 over 0.2 s.
    /// </summary>
    private void OnSetUpBoosterCards()
    {
        if (_matchController.matchState == MatchController.MatchState.PENALTIES) return;

        if (Config.DEBUG) Debug.Log("YOUR ACTIVE BOOSTER CARD" + yourActivatedCard);

        boosters = new List<BoosterCard>();

        if (!_matchController.boostUsed)
        {
            // Home container unless the user's club is not the home club, in which case the away
            // container is used; each card gets it as its destination.
            GameObject orgCont = boosterCardHomeContainer;
            if(_matchController.match.clubs.home.id != DataManager.Instance.CLUBID) orgCont = boosterCardAwayContainer;

            //Spawn Defense Card
            BoosterCard dc = Instantiate(boosterPrefab).GetComponent<BoosterCard>();
            UtilityFunctions.SetGameObjectParent(dc.gameObject, defenseBox);
            // Only this position is stored. The midfield and attack cards get the same offset
            // relative to their own boxes, so one stored value fits all three.
            boosterOrgPos = new Vector3(dc.transform.localPosition.x, dc.transform.localPosition.y - 250, dc.transform.localPosition.z);
            dc.transform.localPosition = boosterOrgPos;
            dc.SetCard(BoosterCard.MatchBooster.DCARD, boosterCardCenterContainer, orgCont, _matchController);
            boosters.Add(dc);
            dc.OnBoosterClick = OnBoosterClick;
            dc.GetComponent<CanvasGroup>().alpha = 1f;

            //Spawn Midfield Card
            BoosterCard mc = Instantiate(boosterPrefab).GetComponent<BoosterCard>();
            UtilityFunctions.SetGameObjectParent(mc.gameObject, midfieldBox);
            mc.transform.localPosition = new Vector3(mc.transform.localPosition.x, mc.transform.localPosition.y - 250, mc.transform.localPosition.z);
            mc.SetCard(BoosterCard.MatchBooster.MCARD, boosterCardCenterContainer, orgCont, _matchController);
            boosters.Add(mc);
            mc.OnBoosterClick = OnBoosterClick;
            mc.GetComponent<CanvasGroup>().alpha = 1f;

            //Spawn Attack Card
            BoosterCard ac = Instantiate(boosterPrefab).GetComponent<BoosterCard>();
            UtilityFunctions.SetGameObjectParent(ac.gameObject, attackBox);
            ac.transform.localPosition = new Vector3(ac.transform.localPosition.x, ac.transform.localPosition.y - 250, ac.transform.localPosition.z);
            ac.SetCard(BoosterCard.MatchBooster.ACARD, boosterCardCenterContainer, orgCont, _matchController);
            boosters.Add(ac);
            ac.OnBoosterClick = OnBoosterClick;
            ac.GetComponent<CanvasGroup>().alpha = 1f;

            // Kept so the tween completion below can reach the attack card in a tutorial match.
            aTutCard = ac;

            // Runs after the holder reaches y 0; in a tutorial match it calls Toggle(false) on the
            // attack card.
            LeanTween.moveLocalY(boostersCardsHolder, 0, 0.2f).setEase(LeanTweenType.easeInCubic).onComplete = delegate () {
                if (_matchController.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH && aTutCard != null)
                {
                    aTutCard.Toggle(false);
                }
            };
        }
    }

    /// <summary>
    /// Called for each boost the controller reports, by either team. It only acts while the boost
    /// is still running: currentMinute must be below startMin + boost.mins, and the match must be
    /// active and not ended.
    /// </summary>
    private void OnBoostUsed(int startMin, Boost boost)
    {
        if (Config.DEBUG) Debug.Log("ON BOOSTER USED 2 :" + _matchController.currentMinute + " wtf :" + (startMin + boost.mins));

        if (_matchController.currentMinute < startMin + boost.mins && !_matchController._matchEnded && _matchController.matchActive)
        {
            if (Config.DEBUG) Debug.Log("ON BOOSTER IN CURRENT RANGE");

            // Minutes left are counted from lastMinute, not currentMinute. For startMin 30, mins
            // 10 and lastMinute 35, minsLeft is 5 and topBarOnly is true; with lastMinute 31 it is
            // 9 and the full card is used.
            int minsLeft = (startMin + boost.mins) - _matchController.lastMinute;
            bool topBarOnly = minsLeft < 7;
            if (boost.team == DataManager.Instance.CLUBID)
            {
                // A boost by the user's own club unlocks the tactics that OnBoosterClick locked.
                _matchController.tacticsLocked = false;

                if (Config.DEBUG) Debug.Log("ON BOOSTER USED BY MY TEAM");

                // No card was picked on this client, for example when a boost is replayed on
                // catch-up, so a new active card is built on the user's side.
                if (yourActivatedCard == null)
                {
                    if (Config.DEBUG) Debug.Log("ON BOOSTER USED AND CURRENTYLY ACTIVE CARD");

                    GameObject orgCont = boosterCardHomeContainer;
                    bool isHome = true;
                    if (_matchController.match.clubs.home.id != DataManager.Instance.CLUBID)
                    {
                        orgCont = boosterCardAwayContainer;
                        isHome = false;
                    }

                    MakeActiveCard(boost.type, orgCont, startMin + boost.mins, isHome, topBarOnly);


                }
                else
                {
                    bool isHome = true;
                    if (_matchController.match.clubs.home.id != DataManager.Instance.CLUBID)
                    {
                        isHome = false;
                    }

                    // The picked card itself becomes the active card in the first free slot and
                    // its field effect starts; no new card is instantiated.
                    if (ActiveCard1 == null)
                    {
                        if (Config.DEBUG) Debug.Log("ACTIVE CARD 1 out");

                        ActiveCard1 = yourActivatedCard;
                        card1Active = true;
                        card1TimerEnd = startMin + boost.mins;
                        activeSys1 = ActivateFieldBoosterEffect(boost.type, isHome);
                        activeSys1.Play();

                    }
                    else
                    {
                        if (Config.DEBUG) Debug.Log("ACTIVE CARD 2 out");

                        ActiveCard2 = yourActivatedCard;
                        card2Active = true;
                        card2TimerEnd = startMin + boost.mins;
                        activeSys2 = ActivateFieldBoosterEffect(boost.type, isHome);
                        activeSys2.Play();

                    }


                }



            }
            else
            {
                if (Config.DEBUG) Debug.Log("ON BOOSTER USED BY OTHER TEAM");


                // For the opponent's boost, the card and field effect go to whichever side the
                // boosting club plays on.
                if (boost.team == _matchController.match.clubs.home.id)
                {
                    MakeActiveCard(boost.type, boosterCardHomeContainer, startMin + boost.mins, true, topBarOnly);

                }
                else
                {
                    MakeActiveCard(boost.type, boosterCardAwayContainer, startMin + boost.mins, false, topBarOnly);

                }

            }


        }

    }

    /// <summary>
    /// Spawns a display card into con and stores it in slot 1 if that slot is empty, else in slot
    /// 2, overwriting whatever slot 2 held. Unity's equality treats a destroyed component as null,
    /// so slot 1 counts as empty again once Update has destroyed its expired card. endTime is the
    /// match minute at which Update removes the card.
    /// </summary>
    private void MakeActiveCard(BoosterCard.MatchBooster type, GameObject con, int endTime, bool home, bool topBarOnly)
    {
        if (Config.DEBUG) Debug.Log("MakeActiveCard:" + type + " : " + endTime + " : " + home);

        BoosterCard newCard = Instantiate(boosterPrefab).GetComponent<BoosterCard>();
        UtilityFunctions.SetGameObjectParent(newCard.gameObject, con);
        newCard.SetActiveCard(type, con, topBarOnly);


        if (ActiveCard1 == null)
        {
            if (Config.DEBUG) Debug.Log("ACTIVE CARD 1");

            ActiveCard1 = newCard;
            card1Active = true;
            card1TimerEnd = endTime;
            activeSys1 = ActivateFieldBoosterEffect(type, home);
            activeSys1.Play();

        }
        else
        {
            if (Config.DEBUG) Debug.Log("ACTIVE CARD 2");

            ActiveCard2 = newCard;
            card2Active = true;
            card2TimerEnd = endTime;
            activeSys2 = ActivateFieldBoosterEffect(type, home);
            activeSys2.Play();

        }




    }


    /// <summary>
    /// Picks one of six particle systems by card type and side, where home means the home team's
    /// half, not the user's. Any other type returns null, and callers call Play on the result
    /// without a check, so only DCARD, MCARD or ACARD may be passed.
    /// </summary>
    private ParticleSystem ActivateFieldBoosterEffect(BoosterCard.MatchBooster type, bool home)
    {
        if (Config.DEBUG) Debug.Log("Activate Field Boost Effect: " + type + " " + home);

        switch (type)
        {
            case BoosterCard.MatchBooster.DCARD:
                if (home)
                {
                    if (Config.DEBUG) Debug.Log("Activate DCARD HOME Field Boost Effect");

                    return defSysm;
                }
                else
                {
                    if (Config.DEBUG) Debug.Log("Activate DCARD AWAY Field Boost Effect");

                    return otherDdefSysm;
                }
            case BoosterCard.MatchBooster.MCARD:
                if (home)
                {
                    if (Config.DEBUG) Debug.Log("Activate MCARD HOME Field Boost Effect");

                    return midSysm;
                }
                else
                {
                    if (Config.DEBUG) Debug.Log("Activate MCARD AWAY Field Boost Effect");

                    return otherMidSysm;
                }
            case BoosterCard.MatchBooster.ACARD:
                if (home)
                {
                    if (Config.DEBUG) Debug.Log("Activate ACARD HOME Field Boost Effect");

                    return attSysm;
                }
                else
                {
                    if (Config.DEBUG) Debug.Log("Activate ACARD AWAY Field Boost Effect");

                    return otherAttSysm;
                }
            default:
                if (Config.DEBUG) Debug.Log("Activate WTF NOTHING");
                return null;
        }
    }

    /// <summary>
    /// Handles card clicks in two steps. A click with activate false is a pick: the chosen card
    /// becomes yourActivatedCard and the others go back to boosterOrgPos. A click with activate
    /// true confirms: tactics are locked, the boost is marked used, and every other card slides to
    /// y -400 and is destroyed.
    /// </summary>
    private void OnBoosterClick(BoosterCard.MatchBooster selected, bool activate)
    {
        if (activate)
        {
            _matchController.tacticsLocked = true;
            _matchController.boostUsed = true;


            foreach (BoosterCard bc in boosters)
            {
                if (bc.cardType != selected)
                {
                    bc.boosterSelected = false;
                    LeanTween.moveLocalY(bc.gameObject, -400, 0.2f).setEase(LeanTweenType.easeInCubic).setDestroyOnComplete(true);
                }
            }

            // In a tutorial match nothing is posted; the overlay is hidden and a tutorial
            // analytics event is sent instead.
            if (_matchController.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH)
            {
              _matchController.OnHideTutorialOverlay?.Invoke(false);

              DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(),
                  3, 1, 20, 2);
                          
            }
            else
            {
                // Reads yourActivatedCard, so a pick must come before the confirm; the minute sent
                // is the controller's current minute.
                PostSubmitChanges(yourActivatedCard.cardType, _matchController.currentMinute);
            }



        }
        else
        {
            foreach (BoosterCard bc in boosters)
            {
                if (Config.DEBUG) Debug.Log("BOOSTER CARD: " + bc.cardType);

                if (bc.cardType != selected)
                {
                    bc.boosterSelected = false;
		            bc.transform.localPosition = boosterOrgPos;
                }
                else
                {
                    yourActivatedCard = bc;
                }
            }
        }
    }

    /// <summary>
    /// Every frame it mirrors tacticsLocked onto the tactics button sprite. While no boost is used,
    /// locking dims the spawned cards to alpha 0.3 and disables them, and unlocking restores alpha
    /// 1. It then expires the active boost slots.
    /// </summary>
    void Update()
    {
        if(_matchController == null) return;

        if (_matchController.tacticsLocked)
        {
            tacticsButton.buttonGraphics.GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGrey;

            if (!_matchController.boostUsed && boosters != null)
            {
                foreach (BoosterCard bc in boosters)
                {
                    if (bc != null)
                    {
                        bc.GetComponent<CanvasGroup>().alpha = 0.3f;
                        bc.boostersDisabled = true;
                    }
                }
            }
        }
        else
        {
            tacticsButton.buttonGraphics.GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGreenActive;

            if (!_matchController.boostUsed && boosters != null)
            {
                foreach (BoosterCard bc in boosters)
                {
                    if (bc != null && bc.boostersDisabled)
                    {
                        bc.GetComponent<CanvasGroup>().alpha = 1;
                        bc.boostersDisabled = false;
                    }
                }
            }
        }

        // A slot expires on the first frame currentMinute reaches its end minute. With
        // card1TimerEnd 40 the card stays through minute 39 and is destroyed at 40, and its
        // particle system stops.
        if (card1Active)
        {
            if (_matchController.currentMinute >= card1TimerEnd)
            {
                card1Active = false;
                Destroy(ActiveCard1.gameObject);
                if (activeSys1 != null)
                {
                    activeSys1.Stop();
                }
            }
        }

        if (card2Active)
        {
            if (_matchController.currentMinute >= card2TimerEnd)
            {
                card2Active = false;
                Destroy(ActiveCard2.gameObject);
                if (activeSys2 != null)
                {
                    activeSys2.Stop();
                }
            }
        }
    }


    /// <summary>
    /// Penalties end all booster display: the tactics button is hidden, spawned cards slide away
    /// and are destroyed, the picked card is destroyed, and both active slots have their effects
    /// stopped and cards destroyed.
    /// </summary>
    private void OnPenaltiesStarted()
    {
        tacticsButton.gameObject.SetActive(false);

        if (boosters.Count > 0)
        {
            foreach (BoosterCard bc in boosters)
            {
                if (bc != null)
                {
                    bc.boosterSelected = false;
                    LeanTween.moveLocalY(bc.gameObject, -400, 0.2f).setEase(LeanTweenType.easeInCubic).setDestroyOnComplete(true);
                }
            }
        }

        if (yourActivatedCard != null)
        {
            Destroy(yourActivatedCard.gameObject);
        }

        if (ActiveCard1 != null)
        {
            if (activeSys1 != null)
            {
                activeSys1.Stop();
            }

            Destroy(ActiveCard1.gameObject);
        }

        if (ActiveCard2 != null)
        {
            if (activeSys2 != null)
            {
                activeSys2.Stop();
            }

            Destroy(ActiveCard2.gameObject);
        }
    }

    #region BOOSTER API
    /// <summary>
    /// Orders the server to apply a boost at the given minute. NONE sends nothing, and the command
    /// key uses the server's indexed form field format.
    /// </summary>
    private void PostSubmitChanges(BoosterCard.MatchBooster card, int min)
    {

        if (card == BoosterCard.MatchBooster.NONE) return;

        Dictionary<string, string> post = new Dictionary<string, string>();
        post["match_id"] = _matchController.matchId + "";
        post["min"] = min + "";

        // A type other than the three cards leaves out the command key, and the request is still
        // sent with only match_id and min.
        switch (card)
        {
            case BoosterCard.MatchBooster.DCARD:
                post.Add("orders[0][command]", "boost_def");
                break;
            case BoosterCard.MatchBooster.MCARD:
                post.Add("orders[0][command]", "boost_mid");
                break;
            case BoosterCard.MatchBooster.ACARD:
                post.Add("orders[0][command]", "boost_att");
                break;
            default:
                break;
        }

        if (Config.DEBUG)
            foreach (var item in post)
            {
                Debug.Log("KEY: " + item.Key + "   VALUE: " + item.Value);
            }

        // The reply goes to OnLiveChangeSuccess, which undoes the pick if the server reports
        // failure.
        APICallManager.Instance.Post(post, "match/run-live-orders", OnLiveChangeSuccess);

    }

    /// <summary>
    /// Acts only when data.data.success exists and is false. It then cancels the picked card's
    /// tweens, moves the card to y -800 at once, and clears boostUsed and tacticsLocked so cards
    /// can be offered again. A missing success key or a true value leaves everything as it is.
    /// </summary>
    private void OnLiveChangeSuccess(JObject data)
    {
        if (Config.DEBUG) Debug.Log("live change: " + data);

        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["success"]))
        {
            bool success = data["data"]["success"].ToObject<bool>();

            if (!success)
            {
                if (yourActivatedCard != null)
                {
                    if (Config.DEBUG) Debug.Log("STOP TWEENS AND DESTROY");

                    LeanTween.cancel(yourActivatedCard.gameObject);

                    // A zero-duration move, so onComplete fires right away and
                    // OnBoosterCancelComplete rebuilds the cards.
                    LeanTween.moveLocalY(yourActivatedCard.gameObject, -800, 0).onComplete = OnBoosterCancelComplete;

                    _matchController.boostUsed = false;
                    _matchController.tacticsLocked = false;
                }
            }
        }
    }

    /// <summary>
    /// Clears the pick and respawns the three cards; OnSetUpBoosterCards spawns them only because
    /// boostUsed was reset to false beforehand.
    /// </summary>
    private void OnBoosterCancelComplete()
    {
        if (Config.DEBUG) Debug.Log("RESET BOOSTERS");
        yourActivatedCard = null;
        OnSetUpBoosterCards();
    }

    /// <summary>
    /// Handles the reply to the post-match session-info request by calling FlyBabyFly on the modal,
    /// if one was popped.
    /// </summary>
    private void OnUpdateCashPostgameSuccess(JObject data)
    {
        if (modalContentPostMatch != null)
        {
            modalContentPostMatch.FlyBabyFly();
        }
        if (Config.DEBUG) Debug.Log(data);
    }

    #endregion


    /// <summary>
    /// For each action, highlights the zone in fieldhl, then deals with a pending tactical change.
    /// If a change is pending and the tactics modal is open in a live match, the flag is cleared
    /// and the live tactics modal is popped again with true. If no change is pending or the modal
    /// is closed, the flag is only cleared. In a non-live match with both set, the flag stays set.
    /// </summary>
    private void OnMatchAction(MatchController.MatchAction action)
    {
        if (!string.IsNullOrEmpty(action.fieldhl))
        {
            DoEffects(action.fieldhl);
        }

        if(_matchController.tacticalChange && _matchController.tacticsModalOpen)
        {
            if(_matchController.matchRunningType == MatchController.MatchRunningType.LIVEMATCH)
            {
                _matchController.tacticalChange = false;
                ConfigManager.Instance.modalConfig.PopLiveTactics(_matchController, true);
            }
        }
        else
        {
            _matchController.tacticalChange = false;
        }
    }

    /// <summary>
    /// Adds scorer and red-card rows for the minute that just finished.
    /// </summary>
    private void OnEndMatchAction(int min)
    {
        UpdatePlayerScored(min);
    }

    /// <summary>
    /// Clears all zone highlights.
    /// </summary>
    private void OnHalfTime()
    {
        HideEffects();
    }

    /// <summary>
    /// Runs when the controller ends the match. It rebuilds the scorer area from scratch rather
    /// than keeping the rows added live, then offers post-match navigation and, for the user's club
    /// with post-match data or in a tutorial, the post-match modal.
    /// </summary>
    private void OnMatchEnd()
    {
        if (Config.DEBUG) Debug.Log("Match_Slide OnMatchEnd called");

        // Unity's bool conversion is false for a destroyed object, so this returns when the event
        // fires after the slide has been destroyed.
        if (!this)
        {
            return;
        }

        SetFullTimeButton(_matchController.matchType);

        HideEffects();
        boostersAndTacs.SetActive(false);

        Match_Page parentMatchPage = GetComponentInParent<Match_Page>();
        parentMatchPage.ActivateReport();

        // Zero offsets make scoredArea exactly fill its anchors.
        scoredArea.offsetMax = Vector2.zero;
        scoredArea.offsetMin = Vector2.zero;

        // Holders and lists are reset before minutes 1 to GetMatchLastMin are replayed, so each
        // goal and red card appears once.
        playerScoredRowHomeHolder.Clear();
        playerScoredRowAwayHolder.Clear();

        playerScoredHome = new List<PlayerScoredRow>();
        playerScoredAway = new List<PlayerScoredRow>();
        for (int i = 1; i <= _matchController.GetMatchLastMin(); i++)
        {
            UpdatePlayerScored(i);
        }

        // The cash refresh is requested after the modal exists, so its reply can find
        // modalContentPostMatch.
        if (_matchController.IsMyTeamPlaying() && _matchController.postMatchData != null)
        {
            PopPostMatchModal();
            UpdateCashPostgame();
        }

        if (_matchController.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH)
        {
            PopPostMatchModal();
        }
    }


    /// <summary>
    /// Sends an empty POST; only the reply is used.
    /// </summary>
    private void UpdateCashPostgame()
    {
        Dictionary<string, string> prePost = new Dictionary<string, string>();
        APICallManager.Instance.Post(prePost, "user/session-info", OnUpdateCashPostgameSuccess);
    }


    /// <summary>
    /// Keeps the instance so OnUpdateCashPostgameSuccess can reach it.
    /// </summary>
    private void PopPostMatchModal()
    {
        modalContentPostMatch = Instantiate(postMatchModal);
        modalContentPostMatch.SetContent(_matchController, this);
        Modal.Instance.SetContent(modalContentPostMatch.gameObject).Show();
    }


    /// <summary>
    /// Replays minutes 0 to min - 1; for min 3 that is minutes 0, 1 and 2. Red-card rows are added
    /// without a lookup, so each minute should be replayed only once.
    /// </summary>
    private void OnCatchUp(int min)
    {
        if (Config.DEBUG) Debug.Log("in ON catchup");
        for (int i = 0; i <= min - 1; i++)
        {
            UpdatePlayerScored(i);
            if (Config.DEBUG) Debug.Log("UpdatePlayerScored min:" + i);
        }
    }

    /// <summary>
    /// For one minute, checks both clubs' scoredPlayers and redCardPlayers dictionaries, which are
    /// keyed by minute, so at most one goal and one red card per club per minute are drawn. A
    /// scorer who already has a row has it updated through SetRow; a new scorer or any red card
    /// gets a new row in that side's holder. matchStats must hold both club ids, or the indexer
    /// throws.
    /// </summary>
    private void UpdatePlayerScored(int min)
    {
        if (Config.DEBUG) Debug.Log("IN UPDATE PLAYERS SCORED for min: " + min);

        Shot goalInfo = null;


        if (_matchController.matchStats[_matchController.match.clubs.home.id].scoredPlayers.ContainsKey(min))
        {
            goalInfo = _matchController.matchStats[_matchController.match.clubs.home.id].scoredPlayers[min];
            if (Config.DEBUG) Debug.Log("IN UPDATE PLAYERS SCORED MATCH STATS FOUND");

            // Looks the scorer up by playerId; a second goal by the same player at minute 70
            // reuses the row made for that player at minute 12.
            if (playerScoredHome.Find(p => p.playerId == goalInfo.player) != null)
            {
                if (Config.DEBUG) Debug.Log("IN UPDATE PLAYERS SCORED HOME PLAYER FOUND HOME");

                playerScoredHome.Find(p => p.playerId == goalInfo.player).SetRow(_matchController.match.clubs, goalInfo, min);

            }
            else
            {
                if (Config.DEBUG) Debug.Log("IN UPDATE PLAYERS SCORED HOME NEW PLAYER TO ADD");
                PlayerScoredRow newScoredRowPlayer = Instantiate(playerScoredRowHome).GetComponent<PlayerScoredRow>();
                UtilityFunctions.SetGameObjectParent(newScoredRowPlayer.GetComponent<Transform>(), playerScoredRowHomeHolder);
                newScoredRowPlayer.SetRow(_matchController.match.clubs, goalInfo, min);

                playerScoredHome.Add(newScoredRowPlayer);


            }

        }


        if (_matchController.matchStats[_matchController.match.clubs.home.id].redCardPlayers.ContainsKey(min))
        {

            if (Config.DEBUG) Debug.Log("IN UPDATE PLAYERS SCORED RED CARD HOME");
            PlayerScoredRow newScoredRow = Instantiate(playerScoredRowHome).GetComponent<PlayerScoredRow>();
            UtilityFunctions.SetGameObjectParent(newScoredRow.GetComponent<Transform>(), playerScoredRowHomeHolder);
            newScoredRow.SetAsRedCardRow(_matchController.matchStats[_matchController.match.clubs.home.id].redCardPlayers[min], min);
            playerScoredHome.Add(newScoredRow);

        }


        // The away side repeats the same steps with the away prefab, holder and list.
        if (_matchController.matchStats[_matchController.match.clubs.away.id].scoredPlayers.ContainsKey(min))
        {
            goalInfo = _matchController.matchStats[_matchController.match.clubs.away.id].scoredPlayers[min];
            if (Config.DEBUG) Debug.Log("IN UPDATE PLAYERS SCORED MATCH STATS FOUND AWAY");


            if (playerScoredAway.Find(p => p.playerId == goalInfo.player) != null)
            {

                if (Config.DEBUG) Debug.Log("IN UPDATE PLAYERS SCORED HOME PLAYER FOUND AWAY");
                playerScoredAway.Find(p => p.playerId == goalInfo.player).SetRow(_matchController.match.clubs, goalInfo, min);

            }
            else
            {

                if (Config.DEBUG) Debug.Log("IN UPDATE PLAYERS SCORED AWAY NEW PLAYER TO ADD");
                PlayerScoredRow newScoredRowPlayer = Instantiate(playerScoredRowAway).GetComponent<PlayerScoredRow>();
                UtilityFunctions.SetGameObjectParent(newScoredRowPlayer.GetComponent<Transform>(), playerScoredRowAwayHolder);
                newScoredRowPlayer.SetRow(_matchController.match.clubs, goalInfo, min);

                playerScoredAway.Add(newScoredRowPlayer);


            }

        }


        if (_matchController.matchStats[_matchController.match.clubs.away.id].redCardPlayers.ContainsKey(min))
        {

            PlayerScoredRow newScoredRow = Instantiate(playerScoredRowAway).GetComponent<PlayerScoredRow>();
            UtilityFunctions.SetGameObjectParent(newScoredRow.GetComponent<Transform>(), playerScoredRowAwayHolder);
            newScoredRow.SetAsRedCardRow(_matchController.matchStats[_matchController.match.clubs.away.id].redCardPlayers[min], min);
            playerScoredAway.Add(newScoredRow);


        }
    }


    /// <summary>
    /// zone must match a _zones key exactly, case included. A known key hides all highlights and
    /// shows only that one, "a99" or "h99" hides all, and any other value keeps the current
    /// highlight.
    /// </summary>
    private void DoEffects(string zone)
    {
        if (_zones.ContainsKey(zone))
        {
            HideEffects();
            Image i = _zones[zone];
            i.gameObject.SetActive(true);

        }
        else if (zone.Equals("a99") || zone.Equals("h99"))
        {
            HideEffects();
        }
    }

    private void HideEffects()
    {
        A1.gameObject.SetActive(false);
        A2.gameObject.SetActive(false);
        A3.gameObject.SetActive(false);
        A4.gameObject.SetActive(false);
        A5.gameObject.SetActive(false);

        H1.gameObject.SetActive(false);
        H2.gameObject.SetActive(false);
        H3.gameObject.SetActive(false);
        H4.gameObject.SetActive(false);
        H5.gameObject.SetActive(false);
    }

    /// <summary>
    /// Uppercases only the first character, using the current culture; "home" becomes "Home", and
    /// null or empty input is returned unchanged.
    /// </summary>
    public string FirstCharToUpper(string input)
    {
        if (string.IsNullOrEmpty(input))
            return input;

        return input.First().ToString().ToUpper() + input.Substring(1);
    }

    /// <summary>
    /// This slide reports an empty name.
    /// </summary>
    public override string GetSlideName()
    {
        return string.Empty;
    }

    void ShowAdOnWin()
    {
        if ((_matchController.match.clubs.home.id != DataManager.Instance.CLUBID) && (_matchController.match.clubs.away.id == DataManager.Instance.CLUBID))
        {

        }
    }

    /// <summary>
    /// Destroys every booster card the slide created, including the picked card and both active
    /// slots, and stops their field effects, skipping references that are already destroyed or
    /// null.
    /// </summary>
    private void OnDestroy()
    {
        if (Config.DEBUG && boosters != null)
        {
            Debug.LogWarning("On Destroy " + boosters.Count);
        }

        foreach (BoosterCard bc in boosters)
        {
            if (bc != null)
            {
                Destroy(bc.gameObject);
            }
        }

        if (yourActivatedCard != null)
        {
            Destroy(yourActivatedCard.gameObject);
        }

        if (ActiveCard1 != null)
        {
            if (activeSys1 != null)
            {
                activeSys1.Stop();
            }

            Destroy(ActiveCard1.gameObject);
        }

        if (ActiveCard2 != null)
        {
            if (activeSys2 != null)
            {
                activeSys2.Stop();
            }

            Destroy(ActiveCard2.gameObject);
        }
    }
}
