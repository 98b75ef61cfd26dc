using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Privelia;

/// <summary>
/// The logged-in user's and club's state, as the pages read it. The login code hands the loaded
/// data over with SetUser and SetClub; the identity values (ids, names, cash, credits, creation
/// date) are read from that Club and User. The league standing, kits, franchise and settings are
/// kept here and filled by SetClub/SetUser, since the pages also set them on their own. One-time
/// tutorial and analytics flags, and the sound setting, are kept in PlayerPrefs so they hold
/// across runs. When the instance is first used, it is created on a persistent GameObject that
/// survives scene loads.
/// </summary>
public class DataManager : MonoBehaviour
{
    // PlayerPrefs keys of the flags that last across runs.
    private const string PREF_SOUND_MUTED = "sound_muted";
    private const string PREF_APPSFLYER_TUTORIAL_DONE = "appsflyer_tutorial_done";
    private const string PREF_FIRST_PURCHASE = "first_purchase_done";
    private const string PREF_CASH_INJECT_TUT_EVENT = "cash_inject_tut_first_time";
    private const string PREF_DOUBLE_DRIBBLE_PLAYED = "double_dribble_played";
    private const string PREF_TRANSFERS_BOUGHT = "transfers_bought";
    private const string PREF_SECOND_PLAYER_SIGNED = "second_player_signed";
    private const string PREF_THIRD_PLAYER_SIGNED = "third_player_signed";
    private const string PREF_PROCEED_TO_FIRST_MATCH = "proceed_to_first_match";
    private const string PREF_PROCEED_TO_FIRST_WORLDTOUR_MATCH = "proceed_to_first_worldtour_match";
    private const string PREF_FIRST_FAN_OF_FRANCHISE = "first_fan_of_franchise";

    /// <summary>
    /// DOUBLEDRIBBLE10 and TRANSFERBOUGHT10 turn true once their counter reaches this.
    /// </summary>
    private const int COUNTER_LIMIT = 10;

    private const string DEFAULT_LANGUAGE = "en";

    static DataManager _instance = null;

    public static DataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DataManager>();
            }
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "DataManager";

                _instance = go.AddComponent<DataManager>();

                if (_instance != null)
                    DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Shown by LogoHelper for a manager with no profile picture. A blank sprite is made when none
    /// is assigned.
    /// </summary>
    public Sprite defaultProfileImage;

    // Login and session.
    public string ApiToken { get; set; }
    public string FacebookToken { get; set; }
    public bool IsIntestingMode { get; set; }

    /// <summary>
    /// Set by the login code when the server reports that the user's previous club was removed.
    /// </summary>
    public bool OldClubWasDeleted { get; set; }

    public Club Club { get; set; }
    public User User { get; private set; }

    // Kept here: the pages set these on their own, apart from the Club object.
    private ClubKit _clubKit;
    private ClubKit _franchiseKit;
    private string _franchiseName;
    private string _franchiseNameMed;
    private string _nationality;
    private string _language = DEFAULT_LANGUAGE;
    private string _facebookId;
    private int _division;
    private int _group;
    private Club.LeaguelLevelType _leagueType = Club.LeaguelLevelType.normal;
    private bool _hasLeagueType;

    // Franchise lists from public/get-franchises or club/get-franchises.
    private Dictionary<string, List<Franchise>> _franchisesByCountry;
    private List<Franchise> _allFranchiseClubs = new List<Franchise>();
    private long[] _popularFranchises = new long[0];
    private string[] _franchisesCountrySort;

    // Screen state handed from one page to another.
    private string _clubSlideToOpen = string.Empty;
    private int _inboxMessageId;
    private int _inboxMessageSelectionId;
    private Player _savedPlayer;
    private List<int> _availablePersonnel = new List<int>();
    private Player _transferSearchComparison;
    private TransferSearchParameters _transferParameters;
    private int _qualitySearchCap;

    public Binder.SortingOption SquadSortingOption { get; set; }
    public Squad_Slide.DisplayOption SquadDisplayOption { get; set; }
    public List<InvitableFriend> InvitableFriends { get; set; }
    public bool SL_ENABLED { get; set; }
    public bool HasCheckLeagueConnectedStatus { get; set; }
    public bool HasGottenRetetionRewards { get; set; }
    public bool HasBoughtStarterPack { get; set; }

    /// <summary>
    /// Time of the last store product refresh; starts at MinValue so the first shop visit
    /// refreshes.
    /// </summary>
    public DateTime shopTimer { get; set; }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        ResetState();
    }

    /// <summary>
    /// Clears everything the session held (login, club, user, lists and page state), as after a
    /// restart of the account. Flags kept in PlayerPrefs are read from there again.
    /// </summary>
    public void ResetDataManagerInstance()
    {
        AlreRix.Log("DataManager reset");
        ResetState();
    }

    private void ResetState()
    {
        ApiToken = string.Empty;
        FacebookToken = string.Empty;
        OldClubWasDeleted = false;
        Club = null;
        User = null;

        _clubKit = null;
        _franchiseKit = null;
        _franchiseName = null;
        _franchiseNameMed = null;
        _nationality = null;
        _language = DEFAULT_LANGUAGE;
        _facebookId = null;
        _division = 0;
        _group = 0;
        _leagueType = Club.LeaguelLevelType.normal;
        _hasLeagueType = false;

        _franchisesByCountry = null;
        _allFranchiseClubs = new List<Franchise>();
        _popularFranchises = new long[0];
        _franchisesCountrySort = null;

        _clubSlideToOpen = string.Empty;
        _inboxMessageId = 0;
        _inboxMessageSelectionId = 0;
        _savedPlayer = null;
        _availablePersonnel = new List<int>();
        _transferSearchComparison = null;
        _transferParameters = null;
        _qualitySearchCap = 0;

        SquadSortingOption = Binder.SortingOption.QUALITY;
        SquadDisplayOption = Squad_Slide.DisplayOption.BOOK;
        InvitableFriends = null;
        SL_ENABLED = false;
        HasCheckLeagueConnectedStatus = false;
        HasGottenRetetionRewards = false;
        HasBoughtStarterPack = false;
        shopTimer = DateTime.MinValue;

        if (defaultProfileImage == null)
        {
            Texture2D blank = new Texture2D(2, 2);
            defaultProfileImage = Sprite.Create(blank, new Rect(0, 0, blank.width, blank.height), new Vector2(0.5f, 0.5f));
        }
    }

    #region Login data

    /// <summary>
    /// Takes the logged-in user: USERID, credits (PRO), the tutorial and retention flags, the
    /// language and the Facebook id come from it.
    /// </summary>
    public void SetUser(User user)
    {
        User = user;
        if (user == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(user.language))
        {
            _language = user.language;
        }
        _facebookId = user.facebookId;
        HasGottenRetetionRewards = user.hasGottenRetentionRewards;
        HasBoughtStarterPack = user.hasPurchasedStarterPack;
        AlreRix.Log("DataManager user", user.id, user.managerName);
    }

    /// <summary>
    /// Takes the user's club: the id, names, country, cash and creation date are read from it,
    /// and the kit, franchise, nationality and league standing kept here are filled from it.
    /// </summary>
    public void SetClub(Club club)
    {
        Club = club;
        if (club == null)
        {
            return;
        }
        if (club.kit != null)
        {
            _clubKit = club.kit;
        }
        if (club.franchise != null)
        {
            _franchiseName = club.franchise.name;
            _franchiseNameMed = club.franchise.nameMed;
            if (club.franchiseId == 0)
            {
                club.franchiseId = club.franchise.id;
            }
            if (club.franchise.kit != null)
            {
                _franchiseKit = club.franchise.kit;
            }
            else
            {
                Franchise known = _allFranchiseClubs.FirstOrDefault(x => x.id == club.franchise.id);
                if (known != null && known.kit != null)
                {
                    _franchiseKit = known.kit;
                }
            }
        }
        if (!string.IsNullOrEmpty(club.managerCountry))
        {
            _nationality = club.managerCountry;
        }
        _division = club.league_division;
        _group = club.group;
        _hasLeagueType = club.hasLeagueType;
        _leagueType = club.hasLeagueType ? club.league_type : Club.LeaguelLevelType.normal;
        AlreRix.Log("DataManager club", club.id, club.name);
    }

    #endregion

    #region User

    public long USERID
    {
        get { return User != null ? User.id : 0; }
    }

    /// <summary>
    /// The user's credits.
    /// </summary>
    public long PRO
    {
        get { return User != null ? User.credits : 0; }
    }

    public void SetPro(long credits)
    {
        User.SetCredits(credits);
    }

    public bool TutorialHasBeenCompleted
    {
        get { return User != null && User.hasCompletedTutorial; }
    }

    public bool HasStartedTutorialFlow
    {
        get { return User != null && User.hasStartedRetentionFlow; }
    }

    /// <summary>
    /// Language suffix (e.g. "en") of the user's language.
    /// </summary>
    public string LANGUAGE
    {
        get { return _language; }
    }

    public void SetLanguage(string language)
    {
        _language = string.IsNullOrEmpty(language) ? DEFAULT_LANGUAGE : language;
    }

    public string NATIONALITY
    {
        get { return _nationality; }
    }

    public void SetNationality(string countryCode)
    {
        _nationality = countryCode;
        if (Club != null)
        {
            Club.managerCountry = countryCode;
        }
    }

    #endregion

    #region Facebook

    public string FACEBOOK_ID
    {
        get { return _facebookId; }
    }

    public void SetFacebookId(string facebookId)
    {
        _facebookId = facebookId;
    }

    /// <summary>
    /// True while a Facebook sign-in has handed over a token.
    /// </summary>
    public bool FacebookIsLoggedIn
    {
        get { return !string.IsNullOrEmpty(FacebookToken); }
    }

    /// <summary>
    /// True when the account is linked to a Facebook id.
    /// </summary>
    public bool FacebookIsConnected
    {
        get { return !string.IsNullOrEmpty(_facebookId); }
    }

    /// <summary>
    /// Whether links can open in the native Facebook app; there is none on this host, so links
    /// open in the browser.
    /// </summary>
    public bool FACEBOOK_APP_IS_PRESENT_ON_DEVICE
    {
        get { return false; }
    }

    #endregion

    #region Club

    public long CLUBID
    {
        get { return Club != null ? Club.id : 0; }
    }

    public void SetClubId(long clubId)
    {
        EnsureClub().id = clubId;
    }

    public string CLUBNAME
    {
        get { return Club != null ? Club.name : null; }
    }

    public void SetClubName(string name)
    {
        EnsureClub().name = name;
    }

    public string CLUBNAMEMED
    {
        get { return Club != null ? Club.nameMed : null; }
    }

    public void SetClubNameMed(string nameMed)
    {
        EnsureClub().nameMed = nameMed;
    }

    public void SetCountry(string country)
    {
        EnsureClub().country = country;
    }

    public long CLUBFRANCHISEID
    {
        get { return Club != null ? Club.franchiseId : 0; }
    }

    public void SetClubFranchiseID(long franchiseId)
    {
        EnsureClub().franchiseId = franchiseId;
    }

    public long CASH
    {
        get { return Club != null ? Club.cash : 0; }
    }

    public void SetCash(long cash)
    {
        EnsureClub().cash = cash;
    }

    /// <summary>
    /// Creation time of the club in seconds since 1970 (the user's when the club has none); 0 when
    /// unknown.
    /// </summary>
    public long CREATED_DATE
    {
        get
        {
            if (Club != null && Club.created != 0)
            {
                return Club.created;
            }
            return User != null ? User.userCreated : 0;
        }
    }

    /// <summary>
    /// The club's kit; a default kit until one is known.
    /// </summary>
    public ClubKit CLUBKIT
    {
        get
        {
            if (_clubKit != null)
            {
                return _clubKit;
            }
            if (Club != null && Club.kit != null)
            {
                return Club.kit;
            }
            return ClubKit.CreateDefault();
        }
    }

    public void SetClubKit(ClubKit kit)
    {
        _clubKit = kit;
        if (Club != null && kit != null)
        {
            Club.kit = kit;
        }
    }

    public int DIVISION
    {
        get { return _division; }
    }

    public void SetDivision(int division)
    {
        _division = division;
    }

    public int GROUP
    {
        get { return _group; }
    }

    public void SetGroup(int group)
    {
        _group = group;
    }

    public Club.LeaguelLevelType LEAGUETYPE
    {
        get { return _leagueType; }
    }

    public void SetLeagueType(Club.LeaguelLevelType leagueType)
    {
        _leagueType = leagueType;
    }

    public bool HASLEAGUETYPE
    {
        get { return _hasLeagueType; }
    }

    public void SetHasLeagueType(bool hasLeagueType)
    {
        _hasLeagueType = hasLeagueType;
    }

    private Club EnsureClub()
    {
        if (Club == null)
        {
            Club = new Club();
        }
        return Club;
    }

    #endregion

    #region Franchise

    public string FRANCHISENAMEMED
    {
        get { return _franchiseNameMed; }
    }

    public void SetFranchiseName(string name)
    {
        _franchiseName = name;
    }

    public void SetFranchiseNameMed(string nameMed)
    {
        _franchiseNameMed = nameMed;
    }

    /// <summary>
    /// Kit of the franchise the club is a fan of; null until one is known.
    /// </summary>
    public ClubKit FRANCHISEKIT
    {
        get { return _franchiseKit; }
    }

    public void SetFranchiseKit(ClubKit kit)
    {
        _franchiseKit = kit;
    }

    /// <summary>
    /// Franchises grouped by country code; null until a franchise list has been loaded.
    /// </summary>
    public Dictionary<string, List<Franchise>> franchisesByCountry
    {
        get { return _franchisesByCountry; }
    }

    public List<Franchise> allFranchiseClubs
    {
        get { return _allFranchiseClubs; }
    }

    /// <summary>
    /// Ids of the franchises shown first.
    /// </summary>
    public long[] PopularFranchises
    {
        get { return _popularFranchises; }
    }

    /// <summary>
    /// Country codes listed first, in this order; null to keep the alphabetical order.
    /// </summary>
    public string[] FranchisesCountrySort
    {
        get { return _franchisesCountrySort; }
    }

    /// <summary>
    /// Reads a franchise list reply's data: "franchises" is either an array of franchises (each
    /// with its "country") or an object of arrays keyed by country code; "popular" holds the ids
    /// shown first and "country_sort" the country codes listed first.
    /// </summary>
    public void SetFranchises(JToken data)
    {
        if (data == null || data.Type == JTokenType.Null)
        {
            return;
        }

        var byCountry = new Dictionary<string, List<Franchise>>();
        var all = new List<Franchise>();

        JToken franchises = data.Type == JTokenType.Array ? data : data["franchises"];
        if (franchises is JArray)
        {
            foreach (JToken entry in (JArray)franchises)
            {
                if (!JsonUtilityFunctions.CheckIfJTokenExists(entry) || !entry.HasValues)
                {
                    continue;
                }
                Franchise franchise = Franchise.FranchiseFromToken(entry);
                string country = string.IsNullOrEmpty(franchise.country) ? string.Empty : franchise.country.ToLower();
                AddFranchise(byCountry, all, country, franchise);
            }
        }
        else if (franchises is JObject)
        {
            foreach (KeyValuePair<string, JToken> pair in (JObject)franchises)
            {
                if (!(pair.Value is JArray))
                {
                    continue;
                }
                string country = pair.Key.ToLower();
                foreach (JToken entry in (JArray)pair.Value)
                {
                    if (!JsonUtilityFunctions.CheckIfJTokenExists(entry) || !entry.HasValues)
                    {
                        continue;
                    }
                    Franchise franchise = Franchise.FranchiseFromToken(entry);
                    if (string.IsNullOrEmpty(franchise.country))
                    {
                        franchise.country = country;
                    }
                    AddFranchise(byCountry, all, country, franchise);
                }
            }
        }

        _franchisesByCountry = byCountry;
        _allFranchiseClubs = all;

        if (data.Type == JTokenType.Object)
        {
            if (data["popular"] is JArray)
            {
                _popularFranchises = data["popular"].ToObject<long[]>();
            }
            if (data["country_sort"] is JArray)
            {
                _franchisesCountrySort = data["country_sort"].ToObject<string[]>();
            }
        }

        // A club loaded before the list may not have had its franchise kit yet.
        if (_franchiseKit == null && CLUBFRANCHISEID > 0)
        {
            Franchise own = _allFranchiseClubs.FirstOrDefault(x => x.id == CLUBFRANCHISEID);
            if (own != null)
            {
                _franchiseKit = own.kit;
            }
        }

        AlreRix.Log("DataManager franchises", all.Count, byCountry.Count);
    }

    private static void AddFranchise(Dictionary<string, List<Franchise>> byCountry, List<Franchise> all, string country, Franchise franchise)
    {
        List<Franchise> list;
        if (!byCountry.TryGetValue(country, out list))
        {
            list = new List<Franchise>();
            byCountry[country] = list;
        }
        list.Add(franchise);
        all.Add(franchise);
    }

    #endregion

    #region Page state

    /// <summary>
    /// Name of the Club page slide to open next ("Staff", "Fixtures", ...); Club_Page clears it
    /// once used.
    /// </summary>
    public string CLUBSLIDETOOPEN
    {
        get { return _clubSlideToOpen; }
    }

    public void SetClubSlideToOpen(string slideName)
    {
        _clubSlideToOpen = slideName ?? string.Empty;
    }

    public int InboxMessageID
    {
        get { return _inboxMessageId; }
    }

    public void SetInboxMessageID(int messageId)
    {
        _inboxMessageId = messageId;
    }

    public int InboxMessageSelectionID
    {
        get { return _inboxMessageSelectionId; }
    }

    public void SetInboxMessageSelectionID(int selectionId)
    {
        _inboxMessageSelectionId = selectionId;
    }

    /// <summary>
    /// The player given by the day-one retention reward, which the tactics tutorial points at.
    /// </summary>
    public Player SAVEDPLAYER
    {
        get { return _savedPlayer; }
    }

    public void SetSavedPlayer(Player player)
    {
        _savedPlayer = player;
    }

    /// <summary>
    /// Personnel type numbers the club has unlocked.
    /// </summary>
    public List<int> AVAILABLEPERSONNEL
    {
        get { return _availablePersonnel; }
    }

    public void SetAvailablePersonnel(List<int> personnel)
    {
        _availablePersonnel = personnel ?? new List<int>();
    }

    /// <summary>
    /// The player the transfer search compares against; null for a plain search.
    /// </summary>
    public Player CURRENTTRANSFERSEARCHCOMPARISON
    {
        get { return _transferSearchComparison; }
    }

    public void SetTransferSearchComparison(Player player)
    {
        _transferSearchComparison = player;
    }

    /// <summary>
    /// The last transfer search filters; null when none are set.
    /// </summary>
    public TransferSearchParameters CURRENT_TRANSFER_PARAMETERS
    {
        get { return _transferParameters; }
    }

    public void SetTransferParameters(TransferSearchParameters parameters)
    {
        _transferParameters = parameters;
    }

    /// <summary>
    /// Highest potential the transfer search may ask for, as the server last reported.
    /// </summary>
    public int QUALITYSEARCHCAP
    {
        get { return _qualitySearchCap; }
    }

    public void SetQualitySearchCap(int cap)
    {
        _qualitySearchCap = cap;
    }

    #endregion

    #region Sound

    public bool SOUNDMUTED
    {
        get { return PlayerPrefs.GetInt(PREF_SOUND_MUTED, 0) == 1; }
    }

    /// <summary>
    /// Stored in PlayerPrefs; SoundManager follows it.
    /// </summary>
    public void SetSoundMuted(bool muted)
    {
        PlayerPrefs.SetInt(PREF_SOUND_MUTED, muted ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void ToggleSoundMute()
    {
        SetSoundMuted(!SOUNDMUTED);
    }

    #endregion

    #region One-time flags

    public bool APPSFLYERTUTORIALDONE
    {
        get { return GetFlag(PREF_APPSFLYER_TUTORIAL_DONE); }
    }

    public void SetAppsFlyerTutorialDone(bool value)
    {
        SetFlag(PREF_APPSFLYER_TUTORIAL_DONE, value);
    }

    public bool FIRSTPURCHASE
    {
        get { return GetFlag(PREF_FIRST_PURCHASE); }
    }

    public void SetFirstPurchase(bool value)
    {
        SetFlag(PREF_FIRST_PURCHASE, value);
    }

    public bool CASH_INJECT_TUT_EVENT
    {
        get { return GetFlag(PREF_CASH_INJECT_TUT_EVENT); }
    }

    public void SetCashInjectTutFristTime(bool value)
    {
        SetFlag(PREF_CASH_INJECT_TUT_EVENT, value);
    }

    /// <summary>
    /// True once the double-dribble mini game has been started ten times.
    /// </summary>
    public bool DOUBLEDRIBBLE10
    {
        get { return PlayerPrefs.GetInt(PREF_DOUBLE_DRIBBLE_PLAYED, 0) >= COUNTER_LIMIT; }
    }

    /// <summary>
    /// Counts one more double-dribble game.
    /// </summary>
    public void SetDoubleDribbleValue()
    {
        PlayerPrefs.SetInt(PREF_DOUBLE_DRIBBLE_PLAYED, PlayerPrefs.GetInt(PREF_DOUBLE_DRIBBLE_PLAYED, 0) + 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// True once ten players have been bought on the transfer market.
    /// </summary>
    public bool TRANSFERBOUGHT10
    {
        get { return PlayerPrefs.GetInt(PREF_TRANSFERS_BOUGHT, 0) >= COUNTER_LIMIT; }
    }

    /// <summary>
    /// Counts one more bought player.
    /// </summary>
    public void SetTransferBoughtValue()
    {
        PlayerPrefs.SetInt(PREF_TRANSFERS_BOUGHT, PlayerPrefs.GetInt(PREF_TRANSFERS_BOUGHT, 0) + 1);
        PlayerPrefs.Save();
    }

    public bool SECOND_PLAYER_SIGNED
    {
        get { return GetFlag(PREF_SECOND_PLAYER_SIGNED); }
    }

    public void SetSecondPlayerSigned(bool value)
    {
        SetFlag(PREF_SECOND_PLAYER_SIGNED, value);
    }

    public bool THIRD_PLAYER_SIGNED
    {
        get { return GetFlag(PREF_THIRD_PLAYER_SIGNED); }
    }

    public void SetThirdsPlayerSigned(bool value)
    {
        SetFlag(PREF_THIRD_PLAYER_SIGNED, value);
    }

    public bool PROCEED_TO_FIRST_MATCH
    {
        get { return GetFlag(PREF_PROCEED_TO_FIRST_MATCH); }
    }

    public void SetProceedToFirstRealMatch(bool value)
    {
        SetFlag(PREF_PROCEED_TO_FIRST_MATCH, value);
    }

    public bool PROCEED_TO_FIRST_WORLDTOUR_MATCH
    {
        get { return GetFlag(PREF_PROCEED_TO_FIRST_WORLDTOUR_MATCH); }
    }

    public void SetProceedToWorldTourMatch(bool value)
    {
        SetFlag(PREF_PROCEED_TO_FIRST_WORLDTOUR_MATCH, value);
    }

    public bool FIRST_FAN_OF_FRANCHISE
    {
        get { return GetFlag(PREF_FIRST_FAN_OF_FRANCHISE); }
    }

    public void SetFirstFanOfFranchse(bool value)
    {
        SetFlag(PREF_FIRST_FAN_OF_FRANCHISE, value);
    }

    private static bool GetFlag(string key)
    {
        return PlayerPrefs.GetInt(key, 0) == 1;
    }

    private static void SetFlag(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }

    #endregion
}
