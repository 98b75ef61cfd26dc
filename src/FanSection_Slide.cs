/*
 * Drives the fan-section screen. When shown, it reads a franchise id from the page options, where
 * 0 or the player's own id means the player's franchise, and switches between the own-franchise
 * and rival panels. It then makes the content groups transparent and posts a request for fan
 * ranks. OnDataSuccess fills the franchise title and scarf colours, the rank texts, the top and
 * newest managers or the rival top five, and the fan duel quest, before fading everything in. The
 * duel quest appears either as a claimable reward or as a running duel with a countdown and a
 * split progress bar. Handlers wired in OnEnable open the rank pages, pass the loaded franchise id
 * and name to the manager-rank pages, and post the reward claim.
 */
using Newtonsoft.Json.Linq;
using Privelia;
using System.Collections.Generic;
using UnityEngine.UI;
using I2.Loc;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// The per-row arrays (newManagers, newManPos, newManLevel, newManName, newManBadge and the rival
/// equivalents) are indexed in parallel. Each must hold at least as many elements as rows filled:
/// three for new managers and five for rivals.
/// </summary>
public class FanSection_Slide : Slide {

    /// <summary>
    /// Franchise whose ranks are requested. OnShow sets it from the page options and replaces 0
    /// with the player's own franchise id before LoadData sends it.
    /// </summary>
    private long FranchiseIDGotten;

    [Header("Top Manager")]
    public MainButton topManager;

    public TextMeshProUGUI tapManName;
    public TextMeshProUGUI topManPos;
    public TextMeshProUGUI topManLeagueLevel;
    public Image topManBadge;

    [Header("Newest Managers")]
    public MainButton[] newManagers;
    public TextMeshProUGUI[] newManPos;
    public TextMeshProUGUI[] newManLevel;
    public TextMeshProUGUI[] newManName;
    public Image[] newManBadge;
    public MainButton showMoreNewManagers;

    [Header("Main Windows")]
    public CanvasGroup clubInfoCanvas;
    public CanvasGroup clubRankListCanvas;
    public CanvasGroup otherClubInfo;
    public CanvasGroup scarfCanvasGroup;

    public TextMeshProUGUI clubTitleText;

    [Header("Change Club")]
    public GameObject changeClubObj;
    public TextMeshProUGUI changeClubText;
    public MainButton changeClubBtn;

    [Header("Season Update")]
    public GameObject seasonUpdateObj;

    [Header("Modal")]
    public BetaMessage_ModalContent modalBeta;
    public SettingsChangeClub_ModalContent modalChangeClub;
    /// <summary>
    /// Instance created by changeClubButtonClick, kept so its OnChangeClub callback can be set
    /// after it is shown.
    /// </summary>
    SettingsChangeClub_ModalContent spawnedChangeClubModal;

    [Header("Your Franchise")]
    public TextMeshProUGUI activeManagers;
    public TextMeshProUGUI worldRanKText;
    public TextMeshProUGUI countryRankText;

    public GameObject rankListObj;

    [Header("Other Franchise")]
    public TextMeshProUGUI otherFranchiseWorldRanKText;
    public TextMeshProUGUI otherFranchiseCountryRankText;
    public TextMeshProUGUI otherFranchiseactiveManagers;

    [Header("Buttons")]
    public MainButton buttonWorldRank;
    public MainButton buttonCountryRank;
    public MainButton buttonShowMore;

    public MainButton buttonInviteAFan;
    public MainButton buttonWorldRankRival;
    public MainButton buttonCountryRankRival;
    public MainButton buttonClaimReward;

    [Header("Rival RankList")]
    public GameObject rivalRankListObj;
    public MainButton[] rivalManagers;
    public TextMeshProUGUI[] rivalManPos;
    public TextMeshProUGUI[] rivalManLevel;
    public TextMeshProUGUI[] rivalManName;
    public Image[] rivalManBadge;
    public MainButton showMoreRival;

    /// <summary>
    /// Filled from rank_info.clubs_ranks.clubs. Entry 0 feeds the top manager row and the country
    /// used by LoadCountryRank, and the first five entries feed the rival list.
    /// </summary>
    List<Club> _clubRanks = new List<Club>();
    /// <summary>
    /// Filled from new_clubs. The first three entries fill the newest-managers rows, and an empty
    /// list hides the show-more button.
    /// </summary>
    List<Club> _newClub = new List<Club>();

    [Header("Scarf")]
    public GameObject scarfMainColor;
    public GameObject scarfSecondaryColor;

    /// <summary>
    /// Name and id of the franchise returned by the server. The show-more handlers pass them on,
    /// and OnDataSuccess compares the id with the player's franchise id to choose which rank texts
    /// to fill. linkFranchise stays 0 until a franchise block arrives.
    /// </summary>
    private string linkClubName;
    private long linkFranchise;

    /// <summary>
    /// _fansCurrent is clubs_count from rank_info and is shown as the active-manager count.
    /// _clubCountry is the country of the first ranked club and serves as the sort type for the
    /// country rank page.
    /// </summary>
    float _fansCurrent;
    string _clubCountry;

    [Header("Duel / Quest section")]
    private JObject questData;
    /// <summary>
    /// Seconds left in the duel. UpdateCountDownTimer formats this value and then decrements it on
    /// each call.
    /// </summary>
    private long timerValue;
    public Countdown countDownLabel;
    public TextMeshProUGUI questTimer;

    public TextMeshProUGUI questDescription;
    public TextMeshProUGUI questClaimDescription;
    public TextMeshProUGUI questHomeTeamPoints;
    public TextMeshProUGUI questAwayTeamPoints;
    public TextMeshProUGUI questHomeTeamName;
    public TextMeshProUGUI questAwayTeamName;

    public Club questHomeClub;
    public Club questAwayClub;

    public RectTransform questHomeProgress;
    public RectTransform questAwayProgress;

    public PhotoShootRequester homeTeamTshirt;
    public PhotoShootRequester awayTeamTshirt;

    /// <summary>
    /// Rarity and claim state of the first reward in quest_info. chestRarity indexes the chest
    /// sprite array and is also passed to the gift modal after a claim.
    /// </summary>
    int chestRarity;
    bool isClaimable;

    public GameObject questClaimHolder;
    public GameObject questDuelHolder;
    public GameObject questTimerHolder;
    public TextMeshProUGUI improveText;

    public Image questGiftImg;
    public Image questGiftImgSmall;
    public TextMeshProUGUI questClaimRewardLabel;

    [Header("FriendsInvite")]
    public MainButton friendsInviteButton;

    public override string GetSlideName()
    {
        return "";
    }

    /// <summary>
    /// Assigns every button handler with = on each enable. On the first visit only, tracked by the
    /// tutorial event, it shows a secretary message with the franchise name substituted into its
    /// [franchise_medium] placeholder.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        base.OnShow();

        // setup buttons

        friendsInviteButton.ButtonClick = delegate ()
        {
            ConfigManager.Instance.modalConfig.PopInviteFriends();
        };

        buttonWorldRank.ButtonClick = delegate()
        {
            LoadWorldRank();
        };

        buttonCountryRank.ButtonClick = delegate()
        {
            LoadCountryRank();
        };

        // The invite button is hidden here; its handler below still opens the beta message modal
        // if the button is shown again.
        buttonInviteAFan.gameObject.SetActive(false);

        buttonInviteAFan.ButtonClick = delegate()
        {
            BetaMessage_ModalContent spawnedModal = Instantiate(modalBeta);
            Modal.Instance.SetContent(spawnedModal.gameObject).Show(false);
        };

        // The rival-list and own-list show-more buttons both open the same manager ranks page for
        // linkFranchise.
        showMoreRival.ButtonClick = delegate()
        {
            ShowMoreManagerRanks();
        };
            
        buttonShowMore.ButtonClick = delegate ()
        {
            ShowMoreManagerRanks();
        };

        this.buttonWorldRankRival.ButtonClick = delegate()
        {
            LoadWorldRank();
        };

        this.buttonCountryRankRival.ButtonClick = delegate()
        {
            LoadCountryRank();
        };

        // The callback reloads the page instead of updating this slide in place.
        this.changeClubBtn.ButtonClick = delegate()
        {            
            ConfigManager.Instance.modalConfig.PopFranchiseFanModal(OnFranchiseChange);
        };

        this.buttonClaimReward.ButtonClick = delegate()
        {
            ClaimReward();
        };

        this.showMoreNewManagers.ButtonClick = delegate () {
            ShowMoreNewManagerRanks();
        };

        // manager pop up modal
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.FANSECTION_EVENT))
        {
            // The event is marked completed before the modal opens, so the message appears on the
            // first visit only.
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.FANSECTION_EVENT);

			string managerMessage = ScriptLocalization.Get("Staff/Staff_modals/fansection_new");
			string msg = managerMessage.Replace("[franchise_medium]", DataManager.Instance.FRANCHISENAMEMED);

            ConfigManager.Instance.modalConfig.PopStaffModal(
                PersonnelTypes.SECRETARY,
                msg,
                ScriptLocalization.Get("Players/Training/MiniGame/Cool"),
                PageState.Page_Empty,
                0);
        }
    }

    void OnFranchiseChange(Franchise fran)
    {
        PageManager.Instance.ReloadPage();
    }

    /// <summary>
    /// Clears the top bar's delayed currency count, which ClaimReward sets, so leaving the slide
    /// releases it even if no claim reply arrived.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        PageManager.Instance.GetTopBar().delayCurrencyCount = false;
    }

    /// <summary>
    /// Prepares the layout for the requested franchise. The loading overlay stays up until
    /// OnDataSuccess hides it. The four canvas groups are made transparent here so they can be
    /// faded in once the data is filled.
    /// </summary>
    protected override void OnShow()
    {
        this.ShowLoadingOverlay(true);

        this.FranchiseIDGotten = PageManager.Instance.GetPageOptions().GetLong("franchise_id", 0);

        // If this is us!
        if (FranchiseIDGotten == 0 || FranchiseIDGotten == DataManager.Instance.CLUBFRANCHISEID)
        {
            // Replaces 0 with the player's own franchise id so the request always names a concrete
            // franchise. For example, page options without franchise_id give 0, which becomes
            // CLUBFRANCHISEID and shows the own-club panels.
            FranchiseIDGotten = DataManager.Instance.CLUBFRANCHISEID;
            otherClubInfo.gameObject.SetActive(false);
            rivalRankListObj.SetActive(false);
            rankListObj.SetActive(true);
            clubInfoCanvas.gameObject.SetActive(true);
        }
        else
        {
            // Another franchise: only the other-club info and the rival rank list are shown.
            // OnDataSuccess later checks whether otherClubInfo is active to choose which texts to
            // fill.
            clubInfoCanvas.gameObject.SetActive(false);
            rankListObj.SetActive(false);
            rivalRankListObj.SetActive(true);
            otherClubInfo.gameObject.SetActive(true);
        }

        //info page hide
        clubInfoCanvas.alpha = 0;
        otherClubInfo.alpha = 0;
        clubRankListCanvas.alpha = 0;
        scarfCanvasGroup.alpha = 0;

        LoadData();
    }

    /// <summary>
    /// Posts the franchise id as a string form field; OnDataSuccess handles the reply.
    /// </summary>
    void LoadData()
    {
        Dictionary<string, string> PostVariables = new Dictionary<string, string>();

        PostVariables["franchise_id"] = ("" + this.FranchiseIDGotten);

        APICallManager.Instance.Post(PostVariables, "club/get-club-fan-ranks2", this.OnDataSuccess, null);
    }

    /// <summary>
    /// Opens the change-club modal and, once it reports a change, switches to the club creation
    /// page.
    /// </summary>
    void changeClubButtonClick()
    {
        spawnedChangeClubModal = Instantiate(modalChangeClub);
        Modal.Instance.SetContent(spawnedChangeClubModal.gameObject).Show(false);

        spawnedChangeClubModal.OnChangeClub = delegate()
        {
            PageManager.Instance.ShowPage(PageState.Page_ClubCreate, false, 0);
        };
    }

    /// <summary>
    /// Handles the fan ranks reply. If a successful reply contains season_update, only the season
    /// notice is shown, and only when that flag is true; all other content and the fade-in are
    /// skipped, so the groups stay transparent. Otherwise each block (franchise, rank_info,
    /// new_clubs, quest_info) is read only if present, then the labels are filled and the groups
    /// faded in. A franchise_inactive or no_franchise error shows the change-club prompt. The
    /// loading overlay is hidden at the end in every branch.
    /// </summary>
    void OnDataSuccess(JObject data)
    {
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) &&
            JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) &&
            data["data"].HasValues)
        {

            if(JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["season_update"])){
                if (data["data"]["season_update"].ToObject<bool>()){
                    seasonUpdateObj.SetActive(true);
                }
            }else{
                if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["franchise"])){
                    // Stores the franchise name and id for the show-more pages and for the
                    // own-versus-other check below, and colours the scarf from the kit.
                    Franchise franchise = Franchise.FranchiseFromToken(data["data"]["franchise"]);
                    this.linkClubName = franchise.nameMed;
                    this.linkFranchise = franchise.id;
                    clubTitleText.text = franchise.nameMed;
                    SetScarfColors(franchise.kit);
                }
                
                if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["rank_info"])){

                    JToken rankData = data["data"]["rank_info"];
                    // clubs_count later becomes the active-manager figure.
                    _fansCurrent = rankData["clubs_count"].ToObject<float>();

                    if (JsonUtilityFunctions.CheckIfJTokenExists(rankData["clubs_ranks"]))
                    {
                        if (JsonUtilityFunctions.CheckIfJTokenExists(rankData["clubs_ranks"]["clubs"]))
                        {
                            foreach (JToken t in rankData["clubs_ranks"]["clubs"])
                            {
                                _clubRanks.Add(Club.ClubFromToken(t));
                            }
                        }

                        if (_clubRanks.Count > 0)
                        {
                            // The first ranked club's country is the sort type for the country
                            // rank page.
                            _clubCountry = _clubRanks[0].country;
                        }                        
                    }

                    // The returned franchise decides which rank texts receive world_rank and
                    // country_rank; the panel chosen in OnShow does not. linkFranchise is 0 here
                    // when no franchise block was sent, which selects the own texts.
                    if (this.linkFranchise == 0 || this.linkFranchise == DataManager.Instance.CLUBFRANCHISEID) {
                        worldRanKText.text = rankData["world_rank"].ToObject<string>();
                        countryRankText.text = rankData["country_rank"].ToObject<string>();
                    } else {
                        otherFranchiseCountryRankText.text = rankData["country_rank"].ToObject<string>();
                        otherFranchiseWorldRanKText.text = rankData["world_rank"].ToObject<string>();
                    }
                }

                if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["new_clubs"]))
                {
                    foreach (JToken t in data["data"]["new_clubs"])
                    {
                        _newClub.Add(Club.ClubFromToken(t));
                    }
                }

                // Only the first reward entry is read. isClaimable chooses between the claim view
                // and the duel view below.
                if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["quest_info"]) && data["data"]["quest_info"].HasValues)
                {
                    JToken questInfo = data["data"]["quest_info"];

                    questData = questInfo["quest"].ToObject<JObject>();
                    chestRarity = questInfo["rewards"][0]["rarity"].ToObject<int>();
                    isClaimable = questInfo["rewards"][0]["claimable"].ToObject<bool>();
                }

                improveText.text = ScriptLocalization.Get("Clubs/FanSection/text_fanduel");
                improveText.text = improveText.text.Replace("[franchise]", DataManager.Instance.FRANCHISENAMEMED);

                // Claim view: stops any running countdown, shows the chest and the victory title,
                // and builds the claim description.
                if (isClaimable)
                {
                    CancelInvoke("UpdateCountDownTimer");
                    questGiftImg.sprite = ConfigManager.Instance.iconsConfig.chests[chestRarity];

                    questClaimHolder.SetActive(true);
                    questDuelHolder.SetActive(false);
                    questTimer.text = ScriptLocalization.Get("Matches/Postmatch/Victory");

                    questClaimDescription.text = LocalizeHelper.FanSectionQuestDescription(questData["type"] + "");

                    questClaimRewardLabel.text = ScriptLocalization.Get("Clubs/FanSection/Reward");

                    // Every replace key found in the localized text is substituted. Keys
                    // containing rarity are read as an integer rarity and replaced by its display
                    // name; other keys are replaced by their token text. Keys absent from the text
                    // are ignored.
                    if (JsonUtilityFunctions.CheckIfJTokenExists(questData["replace"]))
                    {
                        JObject replace = questData["replace"].ToObject<JObject>();

                        foreach (KeyValuePair<string, JToken> pair in replace)
                        {
                            if (questClaimDescription.text.Contains(pair.Key))
                            {
                                if (pair.Key.Contains("rarity"))
                                {
                                    questClaimDescription.text = questClaimDescription.text.Replace(pair.Key, Pro11Helper.GetPlayerRarityName(pair.Value.ToObject<int>()));
                                }
                                else
                                {
                                    questClaimDescription.text = questClaimDescription.text.Replace(pair.Key, pair.Value + "");
                                }
                            }
                        }
                    }
                }
                else if (questData != null)
                {
                    timerValue = questData["ends"].ToObject<long>();
                    countDownLabel.SetSeconds(timerValue);

                    countDownLabel.LeadingZeroExceptOnDays = true;
                    countDownLabel.splitterDays = "d ";

                    // A 0 delay fills the timer text immediately, then it updates every second.
                    // CancelInvoke in the claim branch stops this loop.
                    InvokeRepeating("UpdateCountDownTimer", 0f, 1f);

                    questClaimHolder.SetActive(false);
                    questDuelHolder.SetActive(true);

                    questDescription.text = LocalizeHelper.FanSectionQuestDescription(questData["type"] + "");

                    // Same placeholder substitution as in the claim view, applied to the duel
                    // description.
                    if (JsonUtilityFunctions.CheckIfJTokenExists(questData["replace"]))
                    {
                        JObject replace = questData["replace"].ToObject<JObject>();

                        foreach (KeyValuePair<string, JToken> pair in replace)
                        {
                            if (questDescription.text.Contains(pair.Key))
                            {
                                if (pair.Key.Contains("rarity"))
                                {
                                    questDescription.text = questDescription.text.Replace(pair.Key, Pro11Helper.GetPlayerRarityName(pair.Value.ToObject<int>()));
                                }
                                else
                                {
                                    questDescription.text = questDescription.text.Replace(pair.Key, pair.Value + "");
                                }
                            }
                        }

                    }

                    // The small gift icon also uses the first reward's rarity.
                    questGiftImgSmall.sprite = ConfigManager.Instance.iconsConfig.chests[chestRarity];

                    // The first two franchise entries are read in order: index 0 is the home side
                    // and index 1 the away side, matching score[0] and score[1].
                    questHomeClub = Club.ClubFromToken(data["data"]["quest_info"]["franchises"][0]);
                    questAwayClub = Club.ClubFromToken(data["data"]["quest_info"]["franchises"][1]);

                    questHomeTeamName.text = questHomeClub.nameMed;
                    questAwayTeamName.text = questAwayClub.nameMed;

                    // Cash quests show scores with an M suffix and sprite 4; other types show the
                    // bare number. For example, a score of 12 becomes "12 M <sprite=4>" for a cash
                    // quest and "12" otherwise.
                    if (questData["type"].ToObject<string>().ToLower().Contains("cash"))
                    {
                        questHomeTeamPoints.text = questData["score"][0].ToObject<long>() + " M <sprite=4>";
                        questAwayTeamPoints.text = questData["score"][1].ToObject<long>() + " M <sprite=4>";
                    }
                    else
                    {
                        questHomeTeamPoints.text = "" + questData["score"][0].ToObject<long>();
                        questAwayTeamPoints.text = "" + questData["score"][1].ToObject<long>();
                    }

                    homeTeamTshirt.SetTexture(questHomeClub.kit, true);
                    awayTeamTshirt.SetTexture(questAwayClub.kit, true);

                    SetupQuestProgress();
                }

                // Counts under 50 show as <50 instead of the exact number. For example, 37 shows
                // "<50" and 120 shows "120".
                var stringFor = _fansCurrent + "";
                if (_fansCurrent < 50)
                {
                    stringFor = "<50";
                }
                else
                {
                    stringFor = _fansCurrent + "";
                }

                // For the rest of this method, whether otherClubInfo is active (set in OnShow)
                // tells the own-franchise view from the rival view.
                if (!otherClubInfo.gameObject.activeSelf)
                {
                    activeManagers.text = ScriptLocalization.Get("Clubs/FanSection/active_managers") + ": " + stringFor;
                }
                else
                {
                    otherFranchiseactiveManagers.text = ScriptLocalization.Get("Clubs/FanSection/active_managers") + ": " + stringFor;
                }

                if (!otherClubInfo.gameObject.activeSelf)
                {
                    // Own view: only the first ranked club fills the top manager row, and its rank
                    // comes from the club's ranks data, not its list position.
                    if (_clubRanks.Count > 0)
                    {
                        tapManName.text = _clubRanks[0].managerName;
                        topManPos.text = _clubRanks[0].ranks.club + "";
                        topManBadge.sprite = Club.ClubLeagueTypeIconFromToken(_clubRanks[0].league_type);
                        topManLeagueLevel.text = Club.GetLeagueDivisionText(_clubRanks[0].league_type, _clubRanks[0].division);
                    }
                }
                else if (_clubRanks.Count > 0)
                {
                    // Rival view: up to five ranked clubs fill the rival rows, numbered by list
                    // position from 1. Rows past the end of the list are not touched here.
                    for (int u = 0; u < _clubRanks.Count; u++)
                    {
                        //prevent going 6 times and not show because only 5 possible
                        if (u == 5)
                        {
                            break;
                        }

                        rivalManagers[u].gameObject.SetActive(true);

                        if (!string.IsNullOrEmpty(_clubRanks[u].managerName))
                        {
                            rivalManName[u].text = _clubRanks[u].managerName;
                        }
                        else
                        {
                            rivalManName[u].text = "N/A";
                        }

                        rivalManPos[u].text = (u + 1) + "";
                        rivalManBadge[u].sprite = Club.ClubLeagueTypeIconFromToken(_clubRanks[u].league_type);

                        rivalManLevel[u].text = Club.GetLeagueDivisionText(_clubRanks[u].league_type, _clubRanks[u].division);

                        // Copied into a local so each row's click delegate captures its own id
                        // instead of the shared loop variable.
                        long _ranksClubId = _clubRanks[u].id;

                        rivalManagers[u].ButtonClick = delegate ()
                        {
                            PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", _ranksClubId), true);
                        };

                        // The player's own club is shown in yellow and other rows are set to
                        // white, so a row highlighted on an earlier load is reset.
                        if (_ranksClubId == DataManager.Instance.CLUBID)
                        {
                            rivalManName[u].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                        }
                        else
                        {
                            rivalManName[u].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                        }
                    }
                }

                // Id of the top ranked club for the top-manager button. It stays 0 when the list
                // is empty, and the delegate below captures this local.
                long clubIDTop = 0;

                if (_clubRanks.Count > 0)
                {
                    clubIDTop = _clubRanks[0].id;
                }

                if (_newClub.Count == 0)
                {
                    showMoreNewManagers.gameObject.SetActive(false);
                }
                else
                {
                    showMoreNewManagers.gameObject.SetActive(true);
                }

                topManager.ButtonClick = delegate ()
                {
                    PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", clubIDTop), true);
                };

                // Highlights the top manager's name in yellow when it is the player's own club.
                if (clubIDTop == DataManager.Instance.CLUBID)
                {
                    tapManName.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                }
                // Newest managers are filled only in own view, up to three rows. Their level uses
                // league_division, whereas the rank rows use division.
                if (_newClub.Count > 0 && !otherClubInfo.gameObject.activeSelf)
                {
                    for (int r = 0; r < _newClub.Count; r++)
                    {
                        //prevent going 4 times and not show because only 3 possible
                        if (r == 3)
                        {
                            break;
                        }

                        if (!string.IsNullOrEmpty(_newClub[r].managerName))
                        {
                            newManName[r].text = _newClub[r].managerName;
                        }
                        else
                        {
                            newManName[r].text = "n/a";
                        }

                        newManPos[r].text = (r + 1) + "";
                        newManBadge[r].sprite = Club.ClubLeagueTypeIconFromToken(_newClub[r].league_type);
                        newManLevel[r].text = Club.GetLeagueDivisionText(_newClub[r].league_type, _newClub[r].league_division);

                        // A per-iteration local, so each row's delegate opens its own club.
                        long _thisClubId = _newClub[r].id;

                        newManagers[r].ButtonClick = delegate ()
                        {
                            PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", _thisClubId), true);
                        };

                        if (_thisClubId == DataManager.Instance.CLUBID)
                        {
                            newManName[r].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                        }
                        else
                        {
                            newManName[r].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                        }
                    }
                }

                // All four groups fade in over 0.2 seconds. Groups whose GameObject was
                // deactivated in OnShow stay invisible.
                LeanTween.alphaCanvas(clubInfoCanvas, 1, 0.2f).setEase(LeanTweenType.easeInQuad);
                LeanTween.alphaCanvas(otherClubInfo, 1, 0.2f).setEase(LeanTweenType.easeInQuad);
                LeanTween.alphaCanvas(clubRankListCanvas, 1, 0.2f).setEase(LeanTweenType.easeInQuad);
                LeanTween.alphaCanvas(scarfCanvasGroup, 1, 0.2f).setEase(LeanTweenType.easeInQuad);
            }            
        }
        else if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            // Both errors mean there is no usable franchise, so the change-club prompt is shown
            // with the franchise name in its [franchise_medium] placeholder.
            if (data["error"].ToObject<string>() == "franchise_inactive" || data["error"].ToObject<string>() == "no_franchise")
            {
                changeClubObj.SetActive(true);
				string cc = ScriptLocalization.Get("Staff/Staff_modals/nofranchise_chosen_txt");
				this.changeClubText.text = cc.Replace("[franchise_medium]", DataManager.Instance.FRANCHISENAMEMED);
            }
        }

        this.HideLoadingOverlay();
    }

    /// <summary>
    /// Sets the top bar's delayCurrencyCount (cleared in OnDisable), hides the claim button while
    /// the request is pending, and posts the claim with reward_type fan. OnClaimSuccess handles the
    /// reply.
    /// </summary>
    void ClaimReward()
    {
        PageManager.Instance.GetTopBar().delayCurrencyCount = true;

        buttonClaimReward.gameObject.SetActive(false);

        Dictionary<string, string> PostVariables = new Dictionary<string, string>();
        PostVariables["reward_type"] = "fan";

        APICallManager.Instance.Post(PostVariables, "tournament/claim-fan-league-reward", this.OnClaimSuccess, null);
    }

    /// <summary>
    /// A no_franchise error opens the settings page. A reply with a non-empty rewards list opens
    /// the gift modal, using chestRarity from the last data load. Any other reply, including every
    /// error, shows the claim button again.
    /// </summary>
    void OnClaimSuccess(JObject data)
    {
        if (data["error"] != null)
        {
            string errorString = data["error"].ToObject<string>();

            if (errorString.Equals("no_franchise"))
            {
                PageManager.Instance.ShowPage(PageState.Page_Settings);
            }
        }

        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) &&
            JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) &&
            JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["rewards"]) &&
            data["data"]["rewards"].HasValues)
        {
            ConfigManager.Instance.modalConfig.PopAchievementGift(3, chestRarity, data);
        }
        else
        {
            buttonClaimReward.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Called every second by InvokeRepeating. It formats the remaining seconds before
    /// decrementing, so the first call shows the full value from ends. For example, ends of 3600
    /// first shows 3600 seconds formatted, then 3599 a second later.
    /// </summary>
    void UpdateCountDownTimer()
    {
        string countdown = countDownLabel.SecondsToTimeString(timerValue);
        timerValue--;

        questTimer.text = ScriptLocalization.Get("Clubs/FanSection/fanduel_endsin");
        questTimer.text = questTimer.text.Replace("[countdown]", countdown);
    }

    /// <summary>
    /// Splits a fixed 451-unit bar between the two sides in proportion to their scores; only the
    /// width changes and the height is kept. A zero score becomes 0.01, so the total is never zero
    /// and 0 against 0 splits evenly. Example: scores 30 and 10 give 30/40 × 451 = 338.25 for home
    /// and 112.75 for away; 0 and 0 give 225.5 each.
    /// </summary>
    void SetupQuestProgress()
    {
        float totalBarSpace = 451f;

        float battlePointsHome = (float)questData["score"][0].ToObject<int>();
        float battlePointsAway = (float)questData["score"][1].ToObject<int>();

        if (battlePointsHome == 0)
        {
            battlePointsHome = 0.01f;
        }

        if (battlePointsAway == 0)
        {
            battlePointsAway = 0.01f;
        }

        float homeBarSize = (battlePointsHome / (battlePointsHome + battlePointsAway)) * totalBarSpace;
        float awayBarSize = totalBarSpace - homeBarSize;

        questHomeProgress.sizeDelta = new Vector2(homeBarSize, questHomeProgress.sizeDelta.y);
        questAwayProgress.sizeDelta = new Vector2(awayBarSize, questAwayProgress.sizeDelta.y);
    }

    /// <summary>
    /// Colours the two scarf images from the kit's two hex colours and also applies the secondary
    /// colour to the club title.
    /// </summary>
    void SetScarfColors(ClubKit kit)
    {
        Color primaryColorParsed = UtilityFunctions.HexToColor(kit.two_colors_1);
        Color secondaryColorParsed = UtilityFunctions.HexToColor(kit.two_colors_2);

        scarfMainColor.GetComponent<Image>().color = primaryColorParsed;
        scarfSecondaryColor.GetComponent<Image>().color = secondaryColorParsed;

        clubTitleText.color = secondaryColorParsed;
    }

    /// <summary>
    /// Opens the franchise rank page with the world sort type.
    /// </summary>
    void LoadWorldRank()
    {
        PageOptions pageOptions = new PageOptions();
        pageOptions.Add("sort_type", "world");

        PageManager.Instance.ShowPage(PageState.Page_Fan_Franchise_Ranks, pageOptions);
    }

    /// <summary>
    /// Uses the first ranked club's country as the sort type. It is null until a reply with ranked
    /// clubs has arrived.
    /// </summary>
    void LoadCountryRank()
    {
        PageOptions pageOptions = new PageOptions();
        pageOptions.Add("sort_type", _clubCountry);

        PageManager.Instance.ShowPage(PageState.Page_Fan_Franchise_Ranks, pageOptions);
    }

    /// <summary>
    /// Passes the franchise id and name from the last reply, not FranchiseIDGotten. They are 0 and
    /// null until a franchise block is received.
    /// </summary>
    void ShowMoreManagerRanks()
    {
        PageOptions pageOptions = new PageOptions().Add("franchise_id", this.linkFranchise).Add("club_name", this.linkClubName);

        PageManager.Instance.ShowPage(PageState.Page_Fan_Manager_Ranks, pageOptions);        
    }

    /// <summary>
    /// Same options as ShowMoreManagerRanks, but opens the newest managers page.
    /// </summary>
    void ShowMoreNewManagerRanks() {
        PageOptions pageOptions = new PageOptions().Add("franchise_id", this.linkFranchise).Add("club_name", this.linkClubName);

        PageManager.Instance.ShowPage(PageState.Page_New_Managers, pageOptions);
    }
}
