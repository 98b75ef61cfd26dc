/*
 * Builds one Champions League group's table and fixture list from a JSON group token, and the same
 * object is reused for every group slide. SetupScroller releases the previous shirt textures,
 * clears the club-id map, moves this object under the requested slide, fills it from the page's
 * per-slide data and then fades it in. FillData reads clubs and standings into clubsInGroup and
 * clubStandingIDs, fills the table rows in standings order, and then fills the fixtures. Fixture
 * shirt images subscribe to the table rows' shirts through renderTexturesDic, which only the table
 * pass fills, so the fixture pass must run after it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Privelia;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChampionsLeagueGroupViewScroller : MonoBehaviour
{
    public ChampionsLeagueGroupView_Page groupViewPage;
    public CanvasGroup canvasGroup;
    public Pro11ScrollRect scrollRect;
    public TextMeshProUGUI groupNameLabel;

    [Header("GROUP VIEW")]
    public GameObject[] groupHolders;
    public MainButton[] groupViewButtons;
    public TextMeshProUGUI[] groupViewClubName;
    public TextMeshProUGUI[] groupViewClubOwner;
    public TextMeshProUGUI[] groupViewGamesPlayed;
    public TextMeshProUGUI[] groupViewWin;
    public TextMeshProUGUI[] groupViewLosses;
    public TextMeshProUGUI[] groupViewDraws;
    public TextMeshProUGUI[] groupViewGFGA;
    public TextMeshProUGUI[] groupViewDifference;
    public TextMeshProUGUI[] groupViewPoints;
    public PhotoShootRequester[] groupShirtsTextures;
    public Image[] groupViewManagerIcons;

    [Header("FIXTURES VIEW")]
    public GameObject fixtureListHolder;
    public Image[] fixturesBackgroundsHome;
    public Image[] fixturesBackgroundsAway;
    public MainButton[] fixturesButtons;
    public Image[] fixturesViewCalendars;
    public TextMeshProUGUI[] fixturesClubNameHome;
    public TextMeshProUGUI[] fixturesClubNameAway;
    public TextMeshProUGUI[] fixturesScoreLabel;
    public TextMeshProUGUI[] fixturesClubManagerHome;
    public TextMeshProUGUI[] fixturesClubManagerAway;
    public GameObject[] fixturesCanPlayButton;
    public GameObject[] fixturesIsLiveButton; 
    public GameObject[] fixturePlayButton;
    public PhotoShootRequester[] fixturesHomeShirts;
    public PhotoShootRequester[] fixturesAwayShirts;

    public Image[] fixturesHomeManagerIcons;
    public Image[] fixturesAwayManagerIcons;

    /// <summary>
    /// Four slots, so a group token with more than four clubs would index past these arrays and
    /// past clubStandingIDs.
    /// </summary>
    Club[] clubsInGroup = new Club[4];
    /// <summary>
    /// Twelve fixture slots; the fixture loop is also capped by the length of the fixture label
    /// arrays.
    /// </summary>
    Fixture[] clubFixtures = new Fixture[12];
    bool hasLiveMatch = false;
    long liveMatchId;
    /// <summary>
    /// Maps a club id to the shirt requester of that club's table row, so each fixture's home and
    /// away shirts can subscribe to the shirt already rendered for the table.
    /// </summary>
    Dictionary<long, PhotoShootRequester> renderTexturesDic = new Dictionary<long, PhotoShootRequester>();
    /// <summary>
    /// Club ids in table-row order: row i shows standings position i when standings exist,
    /// otherwise the club at index i.
    /// </summary>
    long[] clubStandingIDs = new long[4];

    public void SetupScroller(int slideIndex)
    {
        // The same shirt requesters serve every slide, so the previous group's render textures are
        // released before they are refilled.
        foreach(PhotoShootRequester ps in groupShirtsTextures)
        {
            ps.ReleaseRenderTexture();
        }
        // Must be cleared before FillData, because Dictionary.Add throws when it meets a club id
        // still left from the previous group.
        renderTexturesDic.Clear();

        // Resets the scroll to the top and hides the content, so the new group fades in from alpha
        // 0 to 1 over 0.3 seconds once FillData is done.
        scrollRect.verticalNormalizedPosition = 1f;
        canvasGroup.alpha = 0f;

        // Reparents the single shared scroller into the slide being shown; slideIndex indexes both
        // slides and dataForSlides, which the page keeps in the same order.
        transform.SetParent(groupViewPage.slides[slideIndex].transform);
        transform.localPosition = Vector3.zero;

        FillData(groupViewPage.dataForSlides[slideIndex]);

        LeanTween.alphaCanvas(canvasGroup, 1f, 0.3f);
    }

    void FillData(JToken data)
    {
        groupNameLabel.text = I2.Loc.ScriptLocalization.Get("Tournaments/Group") + " " + data["group_name"];

        // All rows are hidden first, then only as many as the group has clubs are shown again, so
        // no rows are left over from a larger group.
        for(int i = 0; i < groupHolders.Length; i++)
        {
            groupHolders[i].SetActive(false);
        }

        int clubCount = data["clubs"].ToObject<JArray>().Count;

        for (int i = 0; i < clubCount; i++)
        {
            groupHolders[i].SetActive(true);
            clubsInGroup[i] = Club.ClubFromToken(data["clubs"][i]);
            // Without standings, the clubs' own order gives the ids, since the name match below
            // relies on them.
            if (data["standings"].HasValues)
            {
                clubStandingIDs[i] = data["standings"][i]["club_id"].ToObject<long>();
            }
            else
            {
                clubStandingIDs[i] = clubsInGroup[i].id;
            }
        }

        // Runs over table rows and, for each, finds the club whose id matches the row's standing
        // id, so names follow the standings order rather than the clubs array order.
        for (int i = 0; i < clubCount; i++)
        {
            for (int j = 0; j < clubCount; j++)
            {
                if (clubStandingIDs[i] == clubsInGroup[j].id)
                {
                    groupViewClubName[i].text = clubsInGroup[j].name;
                    groupViewClubOwner[i].text = clubsInGroup[j].managerName;
                    
                    // Add throws if a standing id appears twice, so each club id may occur only
                    // once in the standings.
                    renderTexturesDic.Add(clubStandingIDs[i], groupShirtsTextures[i]);
                }
            }
            if (data["standings"].HasValues)
            {
                groupViewGamesPlayed[i].text = data["standings"][i]["matches"].ToObject<string>();
                groupViewWin[i].text = data["standings"][i]["won"].ToObject<string>();
                groupViewLosses[i].text = data["standings"][i]["lost"].ToObject<string>();
                groupViewDraws[i].text = data["standings"][i]["drawn"].ToObject<string>();
                groupViewGFGA[i].text = data["standings"][i]["goals"].ToObject<string>() + "-" + data["standings"][i]["goals_against"].ToObject<string>();
                // Goal difference is computed here rather than read from the token, e.g. goals 7
                // and goals_against 3 give "4", while 2 and 5 give "-3".
                groupViewDifference[i].text = ((data["standings"][i]["goals"].ToObject<int>()) - (data["standings"][i]["goals_against"].ToObject<int>())) + string.Empty;
                groupViewPoints[i].text = data["standings"][i]["points"].ToObject<string>();
            }
            // The player's own club (matched against DataManager's CLUBID) is shown in yellow;
            // every other row is reset to white because the labels are reused across groups.
            if (clubStandingIDs[i] == DataManager.Instance.CLUBID)
            {
                groupViewClubName[i].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                groupViewClubOwner[i].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                groupViewManagerIcons[i].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);

            }
            else
            {
                groupViewClubName[i].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                groupViewClubOwner[i].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                groupViewManagerIcons[i].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
            }
            // Copies the loop index, since a C# for-loop variable is shared across iterations and
            // a delegate capturing i directly would see its final value.
            var buttonIndexer = i;
            groupViewButtons[buttonIndexer].ButtonClick = delegate {
                PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", clubStandingIDs[buttonIndexer] + string.Empty));
            };
        }
            
        if(ChampionsLeagueGroupView_Page.hasLiveCLMatch)
        {
            hasLiveMatch = true;
        }

        // With no matches, the fixture list is hidden and scrolling is disabled, and the table
        // shirts are not given textures in this call.
        if(data["matches"].HasValues)
        {
            fixtureListHolder.SetActive(true);
            scrollRect.enabled = true;
            // Loops over the fixture slots, but never past the number of matches sent.
            for(int i = 0; i < Mathf.Min(fixturesClubNameHome.Length, data["matches"].ToObject<JArray>().Count); i++)
            {
                clubFixtures[i] = Fixture.FixtureFromToken(data["matches"][i]);
                fixturesClubNameHome[i].text = clubFixtures[i].homeTeam_Info.name_medium + InlineFlags.getFlag(clubFixtures[i].homeTeam_Info.country);
                fixturesClubNameAway[i].text = clubFixtures[i].awayTeam_Info.name_medium + InlineFlags.getFlag(clubFixtures[i].awayTeam_Info.country);
                fixturesClubManagerHome[i].text = clubFixtures[i].homeTeam_Info.manager_name;
                fixturesClubManagerAway[i].text = clubFixtures[i].awayTeam_Info.manager_name;
                fixturesScoreLabel[i].text = string.Empty;

                fixturePlayButton[i].SetActive(false);
                fixturesIsLiveButton[i].SetActive(false);

                // Four states: a live match shows the play and live buttons; a playable match
                // shows the play and can-play buttons; a home_score other than -1 shows the
                // result, e.g. 2 and 1 give "2 - 1"; otherwise "X - X" is shown.
                if (clubFixtures[i].is_live)
                {
                    fixturePlayButton[i].SetActive(true);
                    fixturesIsLiveButton[i].SetActive(true);
                }
                else if(!clubFixtures[i].is_live && clubFixtures[i].is_playable)
                {
                    fixturePlayButton[i].SetActive(true);
                    fixturesCanPlayButton[i].SetActive(true);
                }
                else if(clubFixtures[i].home_score != -1)
                {
                    fixturesCanPlayButton[i].SetActive(false);
                    fixturesIsLiveButton[i].SetActive(false);
                    fixturePlayButton[i].SetActive(false);
                    fixturesScoreLabel[i].text = clubFixtures[i].home_score + " - " + clubFixtures[i].away_score + string.Empty;
                }
                else
                {
                    fixturesCanPlayButton[i].SetActive(false);
                    fixturesIsLiveButton[i].SetActive(false);
                    fixturePlayButton[i].SetActive(false);
                    fixturesScoreLabel[i].text = "X - X";
                }
                // Resets the play button to full alpha, because a slot reused from a previous
                // slide may have been made transparent below.
                fixturePlayButton[i].GetComponent<Image>().color = new Color(fixturePlayButton[i].GetComponent<Image>().color.r, fixturePlayButton[i].GetComponent<Image>().color.g, fixturePlayButton[i].GetComponent<Image>().color.b, 1f);

                if (clubFixtures[i].is_live || clubFixtures[i].is_playable)
                {

                    // When a live match is flagged and this fixture is the player's own playable
                    // but not live match, the play button is made fully transparent.
                    if ((hasLiveMatch && !clubFixtures[i].is_live && clubFixtures[i].is_playable && clubFixtures[i].home_team_id == DataManager.Instance.CLUBID) ||
                        (hasLiveMatch && !clubFixtures[i].is_live && clubFixtures[i].is_playable && clubFixtures[i].away_team_id == DataManager.Instance.CLUBID))
                    {
                        fixturePlayButton[i].GetComponent<Image>().color = new Color(fixturePlayButton[i].GetComponent<Image>().color.r, fixturePlayButton[i].GetComponent<Image>().color.g, fixturePlayButton[i].GetComponent<Image>().color.b, 0f);
                    }
                }
                var buttonIndexer = i;
                // The click only leads anywhere under the same condition that hides the play
                // button, and then it opens the match redirect page with this fixture's match id.
                fixturesButtons[buttonIndexer].ButtonClick = delegate {
                    if ((hasLiveMatch && !clubFixtures[buttonIndexer].is_live && clubFixtures[buttonIndexer].is_playable && clubFixtures[buttonIndexer].home_team_id == DataManager.Instance.CLUBID) || 
                        (hasLiveMatch && !clubFixtures[buttonIndexer].is_live && clubFixtures[buttonIndexer].is_playable && clubFixtures[buttonIndexer].away_team_id == DataManager.Instance.CLUBID)) {
                        PageManager.Instance.ShowPage(PageState.Page_MatchRedirect, PageOptions.GetInstance("matchId", clubFixtures[buttonIndexer].match_id));
                    }
                };

                // Backgrounds and colours are set on every pass because the slots are shared by
                // all group slides.
                fixturesBackgroundsHome[i].sprite = ConfigManager.Instance.colorConfig.buttonGreen;
                fixturesBackgroundsAway[i].sprite = ConfigManager.Instance.colorConfig.buttonGreen;
                if(clubFixtures[i].home_team_id == DataManager.Instance.CLUBID)
                {
                    fixturesClubNameHome[i].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                    fixturesClubManagerHome[i].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                    fixturesHomeManagerIcons[i].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                }
                else
                {
                    fixturesClubNameHome[i].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                    fixturesClubManagerHome[i].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                    fixturesHomeManagerIcons[i].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                }

                if(clubFixtures[i].away_team_id == DataManager.Instance.CLUBID)
                {
                    fixturesClubNameAway[i].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                    fixturesClubManagerAway[i].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                    fixturesAwayManagerIcons[i].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                }
                else
                {
                    fixturesClubNameAway[i].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                    fixturesClubManagerAway[i].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                    fixturesAwayManagerIcons[i].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                }

                // Looks up both teams in the map the table pass filled, so every fixture team must
                // be one of this group's clubs, or the indexer throws.
                renderTexturesDic[clubFixtures[i].home_team_id].AddRenderTextureSubscriber(fixturesHomeShirts[i]);
                renderTexturesDic[clubFixtures[i].away_team_id].AddRenderTextureSubscriber(fixturesAwayShirts[i]);

                fixturesHomeShirts[i].SetBackgroundColor(ConfigManager.Instance.colorConfig.photoShootBackgroundGreen);
                fixturesAwayShirts[i].SetBackgroundColor(ConfigManager.Instance.colorConfig.photoShootBackgroundGreen);
            }

            // Runs after the fixture loop, so the table shirts receive their kit textures once the
            // fixture shirts are already subscribed to them.
            for (int i = 0; i < clubCount; i++)
            {
                for (int j = 0; j < clubCount; j++)
                {
                    if (clubStandingIDs[i] == clubsInGroup[j].id)
                    {
                        groupShirtsTextures[i].SetTexture(clubsInGroup[j].kit, ConfigManager.Instance.colorConfig.photoShootBackgroundGreen);
                    }
                }
            }
        }
        else
        {
            fixtureListHolder.SetActive(false);
            scrollRect.enabled = false;
        }
    }
}
