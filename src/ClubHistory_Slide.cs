/*
 * Shows a club's history summary: trophy counts, match statistics, club info, achievement
 * progress, biggest-win record and the latest transfer. OnEnable hides the content and wires four
 * buttons to detail pages for the current clubID, and OnShow shows a loading overlay and calls
 * LoadData. LoadData reads the club id from the page options, picks the own-club or other-club
 * layout and posts the id to "club/get-history2". The reply reaches OnDataSuccess, which fills
 * each section whose JSON token exists, fades the sections in and hides the overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using TMPro;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Privelia;

public class ClubHistory_Slide : Slide
{
    /// <summary>
    /// Set in LoadData. The button delegates read this field when clicked, not when assigned, so
    /// they always open pages for the club of the latest load.
    /// </summary>
    long clubID;
    /// <summary>
    /// Set in LoadData before the request goes out. OnDataSuccess and NoTransfersToShow read it to
    /// pick label positions and to skip the achievements section for the player's own club.
    /// </summary>
    bool isOwnClubHistory;
    public GameObject noTransfersLabel;
    public GameObject playerCardHolder;
    public GameObject showMoreButton;
    public GameObject priceTag;
    public TextMeshProUGUI transferPrice;
    /// <summary>
    /// Filled only when a reply carries a "transfers" token. While it is null the transfer card is
    /// left untouched; an empty list shows the no-transfers state instead.
    /// </summary>
    List<Player> transferPlayers;

    public MainButton buttonStats;
    public MainButton buttonAchievements;
    public MainButton buttonRecords;
    public MainButton buttonTransfers;

    public CanvasGroup[] fadeParents;
    public CanvasGroup clubHistoryCanvas;

    /// <summary>
    /// Receives the card built by PlayerCard.GeneratePlayerCard2D for the first transfer in the
    /// reply.
    /// </summary>
    PlayerCardController2D generatedPlayerCard;

    //Trophies
    [Header("Trophies")]
    public TextMeshProUGUI leagueTrophiesGold;
    [Header("Trophies")]
    public TextMeshProUGUI leagueTrophiesSilver;
    [Header("Trophies")]
    public TextMeshProUGUI leagueTrophiesBronze;
    public TextMeshProUGUI cupTrophiesGold;
    public TextMeshProUGUI cupTrophiesSilver;
    public TextMeshProUGUI clTrophiesGold;
    public TextMeshProUGUI clTrophiesSilver;

    //Achievements
    [Header("Achievements")]
    public GameObject achObj;
    public TextMeshProUGUI achProgress;
    public Image achIcon;
    public Image achIconBorder;
    /// <summary>
    /// Overwritten with the reply's "total" whenever an achievement block is present.
    /// </summary>
    int achMaxAmount = 28;
    int achCount;
    public TextMeshProUGUI achievementName;

    public TextMeshProUGUI statsGoalsLabel;
    public TextMeshProUGUI statsWinLabel;
    public TextMeshProUGUI statsDrawLabel;
    public TextMeshProUGUI statsLostLabel;
    public TextMeshProUGUI statsGDLabel;
    public TextMeshProUGUI statsGoalDiffLabel;
    public TextMeshProUGUI statsPointsLabel;
    public TextMeshProUGUI statsFoundedLabel;
    public TextMeshProUGUI statsLastLoginLabel;

    //Transfers
    [Header("Transfers")]
    public GameObject transfersObj;
    public GameObject transfersHeaderLabel;
    public RectTransform transfersBG;
    public RectTransform transfersHeader;

    //Records
    [Header("Records")]
    public TextMeshProUGUI recordsBiggestWinLabel;
    public TextMeshProUGUI recordsScoreLabel;
    public TextMeshProUGUI recordsOpponentLabel;
    public TextMeshProUGUI recordsDateLabel;
    public GameObject recordsBackground;
    public GameObject recordsHeader;
    public GameObject recordsObj;


    public override string GetSlideName()
    {
        // The title is two localized terms joined by " - ".
        return ScriptLocalization.Get("Clubs/Club") + " - " + ScriptLocalization.Get("Clubs/History");
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Everything starts invisible so that stale values from the last club never flash before
        // the new data arrives. clubHistoryCanvas is reset here, but nothing in this slide fades it
        // back in.
        clubHistoryCanvas.alpha = 0f;

        foreach (var fade in fadeParents)
        {
            fade.alpha = 0f;
        }

        // Plain assignment replaces any handler set on an earlier enable, so handlers do not pile
        // up. Each delegate passes clubID to the target page under the "club_id" option.
        buttonStats.ButtonClick = delegate ()
        {
            PageManager.Instance.ShowPage(PageState.Page_Club_HistoryStats, PageOptions.GetInstance("club_id", clubID));
        };

        buttonAchievements.ButtonClick = delegate ()
        {
            PageManager.Instance.ShowPage(PageState.Page_Achievements, PageOptions.GetInstance("club_id", clubID));
        };

        buttonRecords.ButtonClick = delegate ()
        {
            PageManager.Instance.ShowPage(PageState.Page_ClubRecords, PageOptions.GetInstance("club_id", clubID));
        };

        buttonTransfers.ButtonClick = delegate ()
        {
            PageManager.Instance.ShowPage(PageState.Page_Club_Transfers, PageOptions.GetInstance("club_id", clubID));
        };
    }

    protected override void OnShow()
    {
        // The overlay stays up until OnDataSuccess hides it.
        ShowLoadingOverlay();
        LoadData();
    }

    void LoadData()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        // A missing "club_id" option yields 0, which the next check treats as the player's own
        // club.
        clubID = PageManager.Instance.GetPageOptions().GetLong("club_id", 0); //Get the target's ID from the pageoptions

        // Example: with CLUBID 42, an option of 42 or no option gives the own-club layout, while
        // an option of 7 gives the other-club layout.
        if (clubID == DataManager.Instance.CLUBID || clubID == 0)
        {
            isOwnClubHistory = true;
            // The own-club layout is applied before the request, so it is already in place when
            // the data is written into the labels.
            SetupOwnHistoryLayout();
        }
        else
        {
            isOwnClubHistory = false;
        }
            

        //Set the target ID in data
        data["club_id"] = clubID + "";
        // The request body holds club_id as text, so a missing option posts "0". The reply is
        // handled by OnDataSuccess.
        Debug.Log("MY ID: " + DataManager.Instance.CLUBID + "        page id: " + clubID);
        //Call the API for club history
        APICallManager.Instance.Post(data, "club/get-history2", OnDataSuccess);
    }

    /// <summary>
    /// A null reply, a reply with an "error" token or one without "data" skips every section. Only
    /// the overlay is then hidden, and the sections stay at alpha 0. Within "data", each section is
    /// written only if its own token exists, so a missing section keeps whatever its labels already
    /// showed.
    /// </summary>
    void OnDataSuccess(JObject data)
    {
        if (data != null)
        {
            if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
            {
                if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
                {
                    if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["transfers"]))
                    {
                        transferPlayers = Privelia.Player.PlayersFromToken(data["data"]["transfers"]);
                    }

                    // An empty list shows the no-transfers state. A non-empty list shows a card
                    // and price for element 0 only.
                    if (transferPlayers != null && transferPlayers.Count == 0)
                    {
                        NoTransfersToShow();
                    }
                    else if (transferPlayers != null)
                    {
                        // The first transfer is parsed again from the raw token. Its
                        // "transfer_history.price" is formatted by CashToString behind a
                        // TextMeshPro inline sprite tag.
                        Player p = Privelia.Player.PlayerFromToken(data["data"]["transfers"][0]);
                        PlayerCard.GeneratePlayerCard2D(Vector2.zero, 0.6f, playerCardHolder.transform, p, out generatedPlayerCard);
                        transferPrice.text = "<sprite=3>" + UtilityFunctions.CashToString(data["data"]["transfers"][0]["transfer_history"]["price"].ToObject<float>());
                        priceTag.SetActive(true);
                        if (isOwnClubHistory)
                        {
                            // In the own-club layout the header label moves to x 140 beside the
                            // card. NoTransfersToShow puts it at x 0 instead.
                            transfersHeaderLabel.gameObject.transform.localPosition = new Vector3(140, 4);
                        }
                    }

                    #region TROPHIES
                    if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["trophies"]))
                    {
                        // trophy_count is keyed first by competition ("1" league, "2" cup, "3" the
                        // cl fields) and then by placement ("1" gold, "2" silver, "3" bronze).
                        // Appending "" turns each token into its text.
                        leagueTrophiesGold.text = data["data"]["trophies"]["trophy_count"]["1"]["1"] + "";
                        leagueTrophiesSilver.text = data["data"]["trophies"]["trophy_count"]["1"]["2"] + "";
                        leagueTrophiesBronze.text = data["data"]["trophies"]["trophy_count"]["1"]["3"] + "";

                        cupTrophiesGold.text = data["data"]["trophies"]["trophy_count"]["2"]["1"] + "";
                        cupTrophiesSilver.text = data["data"]["trophies"]["trophy_count"]["2"]["2"] + "";

                        clTrophiesGold.text = data["data"]["trophies"]["trophy_count"]["3"]["1"] + "";
                        clTrophiesSilver.text = data["data"]["trophies"]["trophy_count"]["3"]["2"] + "";
                    }
                    #endregion

                    #region Performance
                    if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["performance_history"]))
                    {
                        // statsGoalsLabel shows the "matches" value, not a goal count.
                        statsGoalsLabel.text = data["data"]["performance_history"]["matches"] + "";
                        statsWinLabel.text = data["data"]["performance_history"]["won"] + "";
                        statsDrawLabel.text = data["data"]["performance_history"]["drawn"] + "";
                        statsLostLabel.text = data["data"]["performance_history"]["lost"] + "";
                        // Goals for and against are joined with a dash, so 12 and 5 give "12-5".
                        statsGDLabel.text = data["data"]["performance_history"]["goals"] + "-" + data["data"]["performance_history"]["goals_against"] + "";

                        // Only positive differences get a sign added: 7 shows "+7", 0 shows "0"
                        // and -3 keeps its own "-3".
                        int goalDiff = data["data"]["performance_history"]["goals_diff"].ToObject<int>();
                        if (goalDiff > 0)
                            statsGoalDiffLabel.text = "+" + goalDiff + "";
                        else
                            statsGoalDiffLabel.text = goalDiff + "";

                        statsPointsLabel.text = data["data"]["performance_history"]["points"] + ""; ;
                    }
                    #endregion

                    #region Clubinfo
                    if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["club"]))
                    {
                        // Builds the localized "Founded" text, then the created date, then the
                        // club id in brackets after the localized "Club ID" label.
                        statsFoundedLabel.text = ScriptLocalization.Get("Clubs/Founded") + ": " + data["data"]["club"]["created_date"] + " (" + ScriptLocalization.Get("Users/Club ID") + ": " + data["data"]["club"]["id"] + ")";

                        // A missing or empty last_login_date both become "" here, and either one
                        // clears the label rather than showing the prefix with nothing after it.
                        if (data["data"]["club"]["last_login_date"] + "" == string.Empty)
                        {
                            statsLastLoginLabel.text = string.Empty;
                        }
                        else
                        {
                            statsLastLoginLabel.text = ScriptLocalization.Get("Misc/Last_login") + ": " + data["data"]["club"]["last_login_date"] + "";
                        }

                    }
                    #endregion

                    // Achievements are filled only for other clubs, because the own-club layout
                    // hides achObj.
                    if (!isOwnClubHistory)
                    {
                        #region Achievements
                        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["achievement"]))
                        {
                            JObject achData = data["data"]["achievement"].ToObject<JObject>();
                            achObj.SetActive(true);

                            // Progress shows as "complete / total", so 5 and 28 give "5 / 28".
                            achCount = achData["complete"].ToObject<int>();
                            achMaxAmount = achData["total"].ToObject<int>();
                            int maxLevel = achData["max_level"].ToObject<int>();
                            string achievementType = achData["type"] + "";

                            achievementName.text = LocalizeHelper.AchievementsTitle(achievementType);
                            achProgress.text = achCount + " / " + achMaxAmount;

                            //icon and levels
                            int claimedLevel = achData["claimed_level"].ToObject<int>();

                            // The type string is matched against the enum member names. The
                            // member's integer value indexes the icon array, and an unknown type
                            // falls back to icon 0.
                            if (System.Enum.IsDefined(typeof(Pro11Helper.AchievementIndex), achievementType))
                            {
                                achIcon.sprite = ConfigManager.Instance.iconsConfig.achievements[(int)System.Enum.Parse(typeof(Pro11Helper.AchievementIndex), achievementType)];
                            }
                            else
                            {
                                achIcon.sprite = ConfigManager.Instance.iconsConfig.achievements[0];
                            }

                            // Claimed levels 1 to 3 pick border sprites 0 to 2. Any other value,
                            // including 0, uses border 0.
                            switch (claimedLevel)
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
                        }
                        else
                        {
                            // With no achievement block the icon and border are hidden. The name
                            // label shows a no-data message and is resized and moved to (0, 10) to
                            // fill the space.
                            achIcon.gameObject.SetActive(false);
                            achIconBorder.gameObject.SetActive(false);
                            achievementName.text = ScriptLocalization.Get("Game/Error/NoDataAvailable");
                            achievementName.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(365.44f, 41.8f);
                            achievementName.gameObject.transform.localPosition = new Vector2(0f, 10f);
                            achProgress.text = string.Empty;
                        }
                        #endregion
                    }

                    #region Records
                    // The heading is set whenever the reply has data, even when no records are
                    // present.
                    recordsBiggestWinLabel.text = ScriptLocalization.Get("Clubs/Records/BiggestWin");


                    if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["records"]))
                    {
                        // Each record field is checked on its own. A missing score shows the
                        // no-data text, and a missing opponent or time leaves that label blank.
                        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["records"]["match"]["score"]))
                        {
                            recordsScoreLabel.text = data["data"]["records"]["match"]["score"].ToObject<string>();
                        }
                        else
                        {
                            recordsScoreLabel.text = ScriptLocalization.Get("Game/Error/NoDataAvailable");
                        }

                        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["records"]["match"]["opponent"]))
                        {
                            recordsOpponentLabel.text = "v " + data["data"]["records"]["match"]["opponent"].ToObject<string>();
                        }
                        else
                        {
                            recordsOpponentLabel.text = string.Empty;
                        }

                        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["records"]["match"]["time"]))
                        {
                            // The time value is read as a long and formatted by TimeConverter with
                            // the DateMonthAbbrYearAbbar option.
                            recordsDateLabel.text = Pro11Helper.TimeConverter(data["data"]["records"]["match"]["time"].ToObject<long>(), Pro11Helper.TimeConvertOptionsEnum.DateMonthAbbrYearAbbar, false);
                        }
                        else
                        {
                            recordsDateLabel.text = string.Empty;
                        }
                    }
                        
                    #endregion


                    // The sections fade from the 0 set in OnEnable to 1 over 0.2 seconds. This
                    // happens only on the path where the reply had data.
                    foreach (var fade in fadeParents)
                    {
                        LeanTween.alphaCanvas(fade, 1f, 0.2f);
                    }
                }
            }
        }

        // Runs on every path, so a failed reply still removes the overlay but leaves the content
        // invisible.
        HideLoadingOverlay();
    }

    /// <summary>
    /// If the user has no transfers to show
    /// </summary>
    private void NoTransfersToShow()
    {
        // The price tag is still shown. The no-transfers label replaces the card, and the
        // show-more button is hidden since there is nothing more to list.
        priceTag.SetActive(true);
        noTransfersLabel.SetActive(true);
        playerCardHolder.SetActive(false);
        showMoreButton.SetActive(false);
        if (isOwnClubHistory)
        {
            // With no card, the header label is placed at x 0 rather than the x 140 used when a
            // card is shown.
            transfersHeaderLabel.gameObject.transform.localPosition = new Vector3(0, 4);
        }
    }

    /// <summary>
    /// To nicely arrange the tab when the user is viewing their own tab. Remove the achievements class and move records up,
    /// transfers on the right
    /// </summary>
    private void SetupOwnHistoryLayout()
    {
        // The own-club layout fits without scrolling, so the scroll rect is turned off. Nothing
        // in this slide turns it back on when another club is viewed later.
        GetComponent<Pro11ScrollRect>().enabled = false;

        // Achievements are hidden for the own club, and OnDataSuccess also skips filling them.
        // Every position and size below is absolute, so running this again gives the same layout.
        achObj.SetActive(false);

        #region sets up AWARDS
        //move the records section to the left
        recordsObj.transform.localPosition = new Vector3(-313.9f, recordsObj.transform.localPosition.y, recordsObj.transform.localPosition.z);

        //increase the size of the background to mathc the transfers height
        recordsBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 265f);
        // The background is moved down by 62 units to follow its new 265 height.
        recordsBackground.gameObject.transform.localPosition = new Vector2(0f, 62f);

        //increase the size of the header to match as well
        recordsHeader.GetComponent<RectTransform>().sizeDelta = new Vector2(608, 58);

        //move the view records button up
        buttonRecords.gameObject.transform.localPosition = new Vector2(0f, -32f);

        //Move records to the top
        recordsScoreLabel.transform.localPosition = new Vector2(-102f, 83f);
        // Opponent and date labels are shrunk to 60 units wide as well as moved, so they fit the
        // right side of the wider panel.
        recordsOpponentLabel.transform.localPosition = new Vector2(265f, 75f);
        recordsOpponentLabel.GetComponent<RectTransform>().sizeDelta = new Vector2(60f, 32.15f);
        recordsDateLabel.transform.localPosition = new Vector2(180f, 48f);
        recordsDateLabel.GetComponent<RectTransform>().sizeDelta = new Vector2(60f, 22.6f);
        #endregion

        #region sets up TRANSFERS
        //move the transfer section to the right
        transfersObj.transform.localPosition = new Vector3(315f, transfersObj.transform.localPosition.y, transfersObj.transform.localPosition.z);

        //increase the size of the transfer button to match the record button
        buttonTransfers.gameObject.transform.localPosition = new Vector2(141f, 61f);
        // The button moves to (141, 61) and gets a 300 by 62 size.
        buttonTransfers.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 62f);

        //Change position of no transfers to show label
        noTransfersLabel.gameObject.transform.localPosition = new Vector2(0f, 61f);

        //Move the player card left
        playerCardHolder.gameObject.transform.localPosition = new Vector2(-150f, 100f);

        //increase the size of the transfer area to match the records height
        transfersBG.sizeDelta = new Vector2(600f, 448f);
        // Same 608 by 58 size that recordsHeader gets above, so the two panel headers line up.
        transfersHeader.sizeDelta = new Vector2(608f, 58f);
        #endregion
    }
}
