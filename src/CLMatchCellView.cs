/*
 * Renders one entry of a bracket scroller in one of two layouts: a two-club match-up (a two-leg
 * tie or the final) or a four-club group table. SetData takes a CLMatchCellData, switches between
 * the two layout roots, points each club button at that club's page, and fills in names, colours,
 * scores and background sprites. Shirt images come from the parent slide's renderedShirts
 * dictionary, keyed by franchise ID. On an active cell a coroutine polls that dictionary until
 * each texture exists; on an inactive cell the textures already there are copied in directly.
 * slideParent must be set before SetData runs, which the scroller controller's GetCellView does.
 */
using I2.Loc;
using System.Collections;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CLMatchCellView : EnhancedScrollerCellView
{
    /// <summary>
    /// Supplies the renderedShirts lookup. SetData and the shirt coroutine both dereference it, so
    /// it has to be assigned before data is set.
    /// </summary>
    [HideInInspector] public ChampionsLeagueKnockOut_Slide slideParent;

    /// <summary>
    /// Root of the two-club layout. SetData turns on exactly one of this and cellGroup.
    /// </summary>
    public GameObject cellMatchUp;

    public GameObject cellGroup;

    /// <summary>
    /// In the match-up layout index 0 is the home club and 1 the away club. The naming loop in
    /// SetData runs to clubBackgrounds.Length, so these arrays must be at least that long.
    /// </summary>
    public TextMeshProUGUI[] clubNames;
    public TextMeshProUGUI[] managerNames;

    /// <summary>
    /// Slot 0 of each two-result row shows that club's first-leg score. The other slots keep
    /// symbolForUnplayedMatch.
    /// </summary>
    public TextMeshProUGUI[] resultsTwoClubA;
    public TextMeshProUGUI[] resultsTwoClubB;
    /// <summary>
    /// Slots are first leg, second leg and aggregate. Entry [2] is the sum of the first two.
    /// </summary>
    public TextMeshProUGUI[] resultsThreeClubA;
    public TextMeshProUGUI[] resultsThreeClubB;
    /// <summary>
    /// For the final, [0] is the home score and [1] the away score.
    /// </summary>
    public TextMeshProUGUI[] resultsFinal;
    /// <summary>
    /// Containers for the three result layouts. ResetMatchCell hides all of them, and SetData then
    /// shows one set.
    /// </summary>
    public GameObject[] matchTwoResults;
    public GameObject[] matchThreeResults;
    public GameObject[] matchFinalResults;
    public Image[] clubBackgrounds;
    /// <summary>
    /// Set to black on reset, then to the win highlight or red according to winningTeam.
    /// </summary>
    public Image[] clubBackgroundsResults;
    public Image[] clubBackgroundsGroupView;
    /// <summary>
    /// Group rows 0 and 1 get the win highlight and rows 2 and 3 get red.
    /// </summary>
    public Image[] clubBackgroundsGroupResults;
    public Image[] managerIcons;
    public Image nextRoundArrow;

    public TextMeshProUGUI groupName;
    public TextMeshProUGUI[] groupClubNames;
    public TextMeshProUGUI[] groupManagerNames;
    public TextMeshProUGUI[] groupResultsModifier;
    public TextMeshProUGUI[] groupResultsTotal;
    public Image[] groupManagerIcons;


    /// <summary>
    /// Two requesters for home and away, index-aligned with franchiseIDs. groupShirtTextures holds
    /// four, in standings order.
    /// </summary>
    public PhotoShootRequester[] matchShirtTextures;
    public PhotoShootRequester[] groupShirtTextures;

    /// <summary>
    /// Button i opens the club page for clubIDs[i] of the data last wired by SetUpButtons.
    /// </summary>
    public MainButton[] buttonCollidersMatch;
    public MainButton[] buttonCollidersGroup;

    /// <summary>
    /// Placeholder text written to every result field that has no score to show.
    /// </summary>
    public string symbolForUnplayedMatch;

    /// <summary>
    /// Copied from the data in SetData. The coroutine reads it later, when it runs, so it must stay
    /// index-aligned with the shirt requester arrays.
    /// </summary>
    private long[] franchiseIDs;
    /// <summary>
    /// A fresh iterator is created on every SetData call, but it is only started when the cell is
    /// active in the hierarchy.
    /// </summary>
    IEnumerator coroutine;

    /// <summary>
    /// Assigns ButtonClick, rather than adding to it, so a recycled cell drops its previous club's
    /// handler. The temp copy is needed because a C# for-loop variable is shared across iterations.
    /// Without it every delegate would read the final i, which equals Length, and index past
    /// clubIDs. The club ID is turned into a string by concatenating string.Empty and passed as the
    /// "club_id" page option.
    /// </summary>
    private void SetUpButtons(long[] clubIDs, bool isGroup)
    {
        if (!isGroup)
        {
            for (int i = 0; i < buttonCollidersMatch.Length; i++)
            {
                int temp = i;
                buttonCollidersMatch[i].ButtonClick = delegate
                {
                    PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", clubIDs[temp] + string.Empty), true, 0);
                };
            }
        }
        else
        {
            for (int i = 0; i < buttonCollidersGroup.Length; i++)
            {
                int temp = i;
                buttonCollidersGroup[i].ButtonClick = delegate
                {
                    PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", clubIDs[temp] + string.Empty), true, 0);
                };
            }
        }
    }

    /// <summary>
    /// Stops the shirt-polling coroutine when this cell's GameObject is disabled.
    /// </summary>
    void OnDisable()
    {
        StopCoroutine(coroutine);
    }

    /// <summary>
    /// The match-up branch resets the cell and then fills either placeholders (isEmpty) or real
    /// clubs and one of four score layouts. The group branch fills a fixed four-row table. Shirts
    /// in both branches go through the same active/inactive split.
    /// </summary>
    public void SetData(CLMatchCellData data)
    {

        //handle kits first, different based on group or match
        cellMatchUp.SetActive(!data.isGroupPlay);
        cellGroup.SetActive(data.isGroupPlay);
        franchiseIDs = data.franchiseIDs;


        // Building the iterator does not run any of it. It only runs if StartCoroutine is reached
        // further down.
        if (data.isGroupPlay)
        {
            coroutine = InitialFetchShirtTextures(groupShirtTextures);
        }
        else
        {
            coroutine = InitialFetchShirtTextures(matchShirtTextures);
        }

        // Placeholder cells built by the controller carry no clubIDs, so button wiring is skipped
        // for them.
        if (data.clubIDs != null)
        {
            SetUpButtons(data.clubIDs, data.isGroupPlay);
        }

        //Set up match cell if data isn't group
        if (!data.isGroupPlay)
        {
            //if it's empty then there's no club team, no club kit, and create empty matches
            if (data.isEmpty)
            {
                // With no clubs there is nothing to show but placeholders. The final shows its
                // single result row, and earlier rounds show the two-leg row.
                ResetMatchCell();
                if (data.isLastDivision)
                {
                    foreach (GameObject result in matchFinalResults)
                    {
                        result.SetActive(true);
                    }
                    foreach (TextMeshProUGUI matchResults in resultsFinal)
                    {
                        matchResults.text = symbolForUnplayedMatch;
                    }
                }
                else
                {
                    foreach (GameObject result in matchTwoResults)
                    {
                        result.SetActive(true);
                    }
                    foreach (TextMeshProUGUI matchResults in resultsTwoClubA)
                    {
                        matchResults.text = symbolForUnplayedMatch;
                    }
                    foreach (TextMeshProUGUI matchResults in resultsTwoClubB)
                    {
                        matchResults.text = symbolForUnplayedMatch;
                    }
                }
                // Names, manager icons and shirts are hidden because an empty slot has no club.
                foreach (TextMeshProUGUI club in clubNames)
                {
                    club.gameObject.SetActive(false);
                }
                foreach (TextMeshProUGUI manager in managerNames)
                {
                    manager.gameObject.SetActive(false);
                }
                foreach (Image manager in managerIcons)
                {
                    manager.gameObject.SetActive(false);
                }
                foreach (PhotoShootRequester shirt in matchShirtTextures)
                {
                    shirt.gameObject.SetActive(false);
                }
            }
            else
            {
                ResetMatchCell();
                // Unity cannot start a coroutine on an inactive GameObject, so inactive cells copy
                // whatever textures are already rendered instead of polling.
                if (gameObject.activeInHierarchy)
                {
                    foreach (PhotoShootRequester shirt in matchShirtTextures)
                    {
                        // Textures are cleared first because the coroutine waits while a texture
                        // is null. A texture left over from a recycled cell would end the wait at
                        // once and keep the wrong shirt.
                        shirt.rawImage.texture = null;
                    }
                    StartCoroutine(coroutine);
                }
                else
                {
                    for(int i=0;i<matchShirtTextures.Length;i++)
                    {
                        matchShirtTextures[i].rawImage.texture = null;
                        // Only franchise IDs already present in renderedShirts get a texture, and
                        // the others stay empty. The opaque white tint shows the texture with its
                        // own colours.
                        if (slideParent.renderedShirts.ContainsKey(franchiseIDs[i]))
                        {
                            matchShirtTextures[i].rawImage.color = new Color(1, 1, 1, 1);
                            matchShirtTextures[i].rawImage.texture = slideParent.renderedShirts[franchiseIDs[i]].texture;
                        }
                    }
                }
                // A present club gets green backgrounds. A missing one keeps the grey set by
                // ResetMatchCell.
                if (data.homeExists)
                {
                    matchShirtTextures[0].SetBackgroundColor(ConfigManager.Instance.colorConfig.photoShootBackgroundGreen);
                    clubBackgrounds[0].sprite = ConfigManager.Instance.colorConfig.buttonGreen;
                }
                if (data.awayExists)
                {
                    matchShirtTextures[1].SetBackgroundColor(ConfigManager.Instance.colorConfig.photoShootBackgroundGreen);
                    clubBackgrounds[1].sprite = ConfigManager.Instance.colorConfig.buttonGreen;
                }
                //Set fields to text fields using the cell match reference data object
                for (int i = 0; i < clubBackgrounds.Length; i++)
                {
                    clubNames[i].text = data.clubNames[i];
                    managerNames[i].text = data.managerNames[i];
                    //set the club to yellow if it's the user's club.
                    if (data.clubIDs[i] == DataManager.Instance.CLUBID)
                    {
                        clubNames[i].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                        managerNames[i].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                        managerIcons[i].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                    }
                    else
                    {
                        clubNames[i].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                        managerNames[i].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                        managerIcons[i].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                    }
                }
                //handle matches that are the last division because they have 1 result.
                if (data.isLastDivision)
                {
                    foreach (GameObject result in matchFinalResults)
                    {
                        result.SetActive(true);
                    }
                    if (data.showScoreA)
                    {
                        resultsFinal[0].text = data.resultsClubA[0] + string.Empty;            
                        resultsFinal[1].text = data.resultsClubA[1] + string.Empty;
                        if (data.winningTeam == 1)
                        {
                            clubBackgroundsResults[0].sprite = ConfigManager.Instance.colorConfig.buttonGreenHighLightWin;
                            clubBackgroundsResults[1].sprite = ConfigManager.Instance.colorConfig.buttonRed;
                        }
                        else if (data.winningTeam == 2)
                        {
                            clubBackgroundsResults[0].sprite = ConfigManager.Instance.colorConfig.buttonRed; ;
                            clubBackgroundsResults[1].sprite = ConfigManager.Instance.colorConfig.buttonGreenHighLightWin;
                        }
                    }
                    // The final has no next round, so the arrow is hidden.
                    nextRoundArrow.gameObject.SetActive(false);
                }
                else if (data.showScoreA && data.showScoreB)
                {
                    foreach (GameObject result in matchThreeResults)
                    {
                        result.SetActive(true);
                    }
                    resultsThreeClubA[0].text = data.cellMatchA[0] + string.Empty;
                    resultsThreeClubA[1].text = data.cellMatchB[0] + string.Empty;
                    resultsThreeClubA[2].text = (data.cellMatchA[0] + data.cellMatchB[0]) + string.Empty;
                    resultsThreeClubB[0].text = data.cellMatchA[1] + string.Empty;
                    resultsThreeClubB[1].text = data.cellMatchB[1] + string.Empty;
                    resultsThreeClubB[2].text = (data.cellMatchA[1] + data.cellMatchB[1]) + string.Empty;
                    if (data.winningTeam == 1)
                    {
                        clubBackgroundsResults[0].sprite = ConfigManager.Instance.colorConfig.buttonGreenHighLightWin;
                        clubBackgroundsResults[1].sprite = ConfigManager.Instance.colorConfig.buttonRed;
                    }
                    else if (data.winningTeam == 2)
                    {
                        clubBackgroundsResults[0].sprite = ConfigManager.Instance.colorConfig.buttonRed; ;
                        clubBackgroundsResults[1].sprite = ConfigManager.Instance.colorConfig.buttonGreenHighLightWin;
                    }
                }
                //if it's one result, then earlier in the bracket
                else if (data.showScoreA)
                {
                    foreach (GameObject result in matchTwoResults)
                    {
                        result.SetActive(true);
                    }
                    //fill in initial results for the score he currently has
                    resultsTwoClubA[0].text = data.cellMatchA[0] + string.Empty;
                    resultsTwoClubB[0].text = data.cellMatchA[1] + string.Empty;
                }
                else
                {
                    //no result yet, but show results anyway
                    foreach (GameObject result in matchTwoResults)
                    {
                        result.SetActive(true);
                    }
                }
                //Disable club name and manager name if there's no club
                if (!data.homeExists)
                {
                    clubNames[0].gameObject.SetActive(false);
                    managerNames[0].gameObject.SetActive(false);
                    managerIcons[0].gameObject.SetActive(false);
                    matchShirtTextures[0].gameObject.SetActive(false);
                }
                else
                {
                    clubNames[0].gameObject.SetActive(true);
                    managerNames[0].gameObject.SetActive(true);
                    managerIcons[0].gameObject.SetActive(true);
                    matchShirtTextures[0].gameObject.SetActive(true);
                }
                if (!data.awayExists)
                {
                    clubNames[1].gameObject.SetActive(false);
                    managerNames[1].gameObject.SetActive(false);
                    managerIcons[1].gameObject.SetActive(false);
                    matchShirtTextures[1].gameObject.SetActive(false);
                }
                else
                {
                    clubNames[1].gameObject.SetActive(true);
                    managerNames[1].gameObject.SetActive(true);
                    managerIcons[1].gameObject.SetActive(true);
                    matchShirtTextures[1].gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // Builds the heading from the localized "Tournaments/Group" term followed by the group
            // letter from the data.
            groupName.text = ScriptLocalization.Get("Tournaments/Group") + " " + data.groupLetter;
            //changing the name color for where the club data should be displayed.
            for (int i = 0; i < groupClubNames.Length; i++)
            {
                if (data.clubIDs[i] == DataManager.Instance.CLUBID)
                {
                    groupClubNames[i].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                    groupManagerNames[i].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                    groupManagerIcons[i].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                }
                else
                {
                    groupClubNames[i].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                    groupManagerNames[i].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                    groupManagerIcons[i].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                }
            }
            // Slot j holds the club in standings position j, so the first two positions get the
            // win highlight.
            for (int i = 0; i < clubBackgroundsGroupView.Length; i++)
            {
                clubBackgroundsGroupView[i].sprite = ConfigManager.Instance.colorConfig.buttonGreen;
                groupShirtTextures[i].SetBackgroundColor(ConfigManager.Instance.colorConfig.photoShootBackgroundGreen);
                if (i == 0 || i == 1)
                {
                    clubBackgroundsGroupResults[i].sprite = ConfigManager.Instance.colorConfig.buttonGreenHighLightWin;
                }
                else
                {
                    clubBackgroundsGroupResults[i].sprite = ConfigManager.Instance.colorConfig.buttonRed; ;
                }
            }




            // The same active/inactive split as the match-up shirts, applied to the four group
            // shirts.
            if (gameObject.activeInHierarchy)
            {
                foreach (PhotoShootRequester shirt in groupShirtTextures)
                {
                    shirt.rawImage.texture = null;
                }
                StartCoroutine(coroutine);
            }
            else
            {
                for (int i = 0; i < groupShirtTextures.Length; i++)
                {
                    groupShirtTextures[i].rawImage.texture = null;
                    if (slideParent.renderedShirts.ContainsKey(franchiseIDs[i]))
                    {
                        groupShirtTextures[i].rawImage.color = new Color(1, 1, 1, 1);
                        groupShirtTextures[i].rawImage.texture = slideParent.renderedShirts[franchiseIDs[i]].texture;
                    }
                }
            }
            // The four rows are fixed, so every data array read here needs at least four entries.
            groupClubNames[0].text = data.clubNames[0];
            groupClubNames[1].text = data.clubNames[1];
            groupClubNames[2].text = data.clubNames[2];
            groupClubNames[3].text = data.clubNames[3];

            groupManagerNames[0].text = data.managerNames[0];
            groupManagerNames[1].text = data.managerNames[1];
            groupManagerNames[2].text = data.managerNames[2];
            groupManagerNames[3].text = data.managerNames[3];

            // Entry [0] is goal difference. The format "+#;-#;0" renders 5 as "+5", -3 as "-3" and
            // 0 as "0".
            groupResultsModifier[0].text = data.resultsClubA[0].ToString("+#;-#;0");
            groupResultsModifier[1].text = data.resultsClubB[0].ToString("+#;-#;0");
            groupResultsModifier[2].text = data.resultsClubC[0].ToString("+#;-#;0");
            groupResultsModifier[3].text = data.resultsClubD[0].ToString("+#;-#;0");

            // Entry [1] is points, followed by the localized abbreviation. For example 7 becomes
            // "7" plus the abbreviation text.
            groupResultsTotal[0].text = data.resultsClubA[1] + string.Empty + ScriptLocalization.Get("Tournaments/Points.abbreviated");            
            groupResultsTotal[1].text = data.resultsClubB[1] + string.Empty + ScriptLocalization.Get("Tournaments/Points.abbreviated");
            groupResultsTotal[2].text = data.resultsClubC[1] + string.Empty + ScriptLocalization.Get("Tournaments/Points.abbreviated");
            groupResultsTotal[3].text = data.resultsClubD[1] + string.Empty + ScriptLocalization.Get("Tournaments/Points.abbreviated");
         }
    }

    /// <summary>
    /// Walks franchiseIDs in order. For each ID that is already a key in renderedShirts, it yields
    /// a frame at a time until that entry's texture is non-null, then assigns it. IDs missing from
    /// the dictionary are skipped without waiting. Because the walk is sequential, a later slot
    /// waits behind any earlier slot whose shirt is still rendering. requesters must have at least
    /// franchiseIDs.Length entries.
    /// </summary>
    IEnumerator InitialFetchShirtTextures(PhotoShootRequester[] requesters)
    {
            for (int i = 0; i < franchiseIDs.Length; i++)
            {
                if (slideParent.renderedShirts.ContainsKey(franchiseIDs[i]))
                {
                    // The wait ends once a texture is assigned or once this GameObject is
                    // deactivated itself (activeSelf).
                    while (requesters[i].rawImage.texture == null && gameObject.activeSelf)
                    {
                        if (slideParent.renderedShirts[franchiseIDs[i]].texture != null)
                        {
                            requesters[i].rawImage.color = new Color(1, 1, 1, 1);
                            requesters[i].rawImage.texture = slideParent.renderedShirts[franchiseIDs[i]].texture;
                        }
                        yield return null;
                    }
                }
            }
        yield return null;
    }

    /// <summary>
    /// Returns the match-up layout to its unplayed state: grey club backgrounds, black result
    /// backgrounds, the placeholder on two-leg and final texts, and all result rows hidden. The
    /// three-result texts are left alone because that row is only shown after all six of them are
    /// written.
    /// </summary>
    private void ResetMatchCell()
    {
        foreach (Image background in clubBackgrounds)
        {
            background.sprite = ConfigManager.Instance.colorConfig.buttonGrey;
        }
        foreach (Image background in clubBackgroundsResults)
        {
            background.sprite = ConfigManager.Instance.colorConfig.buttonBlack;
        }
        foreach (TextMeshProUGUI matchResults in resultsTwoClubA)
        {
            matchResults.text = symbolForUnplayedMatch;
        }
        foreach (TextMeshProUGUI matchResults in resultsTwoClubB)
        {
            matchResults.text = symbolForUnplayedMatch;
        }
        foreach (TextMeshProUGUI matchResults in resultsFinal)
        {
            matchResults.text = symbolForUnplayedMatch;
        }
        foreach (GameObject result in matchTwoResults)
        {
            result.SetActive(false);
        }
        foreach (GameObject result in matchThreeResults)
        {
            result.SetActive(false);
        }
        foreach (GameObject result in matchFinalResults)
        {
            result.SetActive(false);
        }
    }

  }

/// <summary>
/// Data for one scroller cell, built by the scroller controller and read by
/// CLMatchCellView.SetData. Arrays are indexed 0 = home, 1 = away in match cells, and by standings
/// position 0–3 in group cells.
/// </summary>
public class CLMatchCellData
{
    /// <summary>
    /// isEmpty marks a placeholder with no fixture data. isLastDivision marks the final, which has
    /// a single result.
    /// </summary>
    public bool isEmpty;
    public bool isGroupPlay;
    public bool isLastDivision;
    /// <summary>
    /// showScoreA and showScoreB are true only when both clubs exist and the first or second leg
    /// has a score to show.
    /// </summary>
    public bool showScoreA;
    public bool showScoreB;
    public bool homeExists;
    public bool awayExists;

    public string[] clubNames;
    public string[] managerNames;
    /// <summary>
    /// For the final, resultsClubA holds [home score, away score]. In group cells resultsClubA to
    /// resultsClubD hold [goal difference, points] for standings positions 0 to 3.
    /// </summary>
    public int[] resultsClubA;
    public int[] resultsClubB;
    public int[] resultsClubC;
    public int[] resultsClubD;
    public long[] clubIDs;
    public long[] franchiseIDs;
    /// <summary>
    /// cellMatchA holds the first leg as [home, away]. cellMatchB holds the second leg stored
    /// away-first, so both arrays start with the first-leg home club.
    /// </summary>
    public int[] cellMatchA;
    public int[] cellMatchB;
    /// <summary>
    /// 0 means no winner set, 1 the home club and 2 the away club.
    /// </summary>
    public int winningTeam;
    public string groupLetter;
    public Privelia.ClubKit[] clubKits;
}
