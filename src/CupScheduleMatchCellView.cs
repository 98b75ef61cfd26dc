/*
 * Fills a recycled knockout-bracket cell for one cup match. SetData clears the cell through
 * ResetCells, then loads shirt textures from the parent slide's renderedShirts cache. It fills
 * each present side with its name, manager and a button that opens that club's page, and shows
 * scores with win and loss backgrounds for played matches. ColorName then recolors the user's own
 * club. Because SetData reads slideParent's cache, slideParent must be set before it is called.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Privelia;

public class CupScheduleMatchCellView : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
{
    // Slide
    [HideInInspector]
    public Cup_Schedule_Slide slideParent;
    public TextMeshProUGUI[] clubNames;
    public TextMeshProUGUI[] managerNames;
    public TextMeshProUGUI[] results;
    public PhotoShootRequester[] shirts;
    public Image[] clubBackgrounds;
    public Image[] managerIcons;
    public Image[] clubBackgroundsResults;
    public Image nextRoundArrow;

    public MainButton[] buttonColliders;

    /// <summary>
    /// SetData replaces these with the data's arrays. The click delegates read these fields at
    /// click time, so a recycled cell opens the club it currently shows.
    /// </summary>
    long[] clubIDs = new long[2];
    long[] franchiseIDs = new long[2];

    IEnumerator coroutine;

    public void SetData(CupScheduleMatchCellData data)
    {
        // The iterator is created before the fields below are assigned. Its body reads
        // franchiseIDs only once StartCoroutine runs it, so it sees this match's IDs.
        coroutine = InitialFetchShirtTexture();
        this.franchiseIDs = data.franchiseIDs;
        this.clubIDs = data.clubIDs;

        // Cell views are recycled, so the reset runs first; without it, texts and backgrounds from
        // the previous match would remain for a side that is absent here.
        ResetCells();

        // Sets the textures on the shirts in the cell if the texture is cached in the slide (renderedShirts).
        if (this.franchiseIDs != null && this.clubIDs != null)
        {
            // Placeholder cells built without team data have null arrays and skip shirts entirely.
            // Unity cannot start a coroutine on an object that is inactive in the hierarchy, so
            // the inactive branch takes whatever the cache holds right away instead of waiting.
            if (this.gameObject.activeInHierarchy)
            {
                for (int i = 0; i < shirts.Length; i++)
                {
                    // The coroutine waits only while a shirt has no texture, so the old texture
                    // has to be cleared first.
                    shirts[i].rawImage.texture = null;
                }
                StartCoroutine(coroutine);
            }
            else
            {
                for (int i = 0; i < shirts.Length; i++)
                {
                    shirts[i].rawImage.texture = null;
                    if (slideParent.renderedShirts.ContainsKey(franchiseIDs[i]))
                    {
                        shirts[i].rawImage.color = new Color(1f, 1f, 1f, 1f);
                        shirts[i].rawImage.texture = slideParent.renderedShirts[franchiseIDs[i]].texture;
                    }
                }
            }
        }

        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);

        // Sets the home teams cell content
        if (data.homeTeamPresent)
        {
            clubNames[0].text = data.clubNames[0];
            managerNames[0].text = data.managerNames[0];
            // The lambda reads the clubIDs field, not a copy, and the ID is turned into a string
            // for the page options.
            buttonColliders[0].ButtonClick = delegate { PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", clubIDs[0] + string.Empty), true); };

            clubNames[0].gameObject.SetActive(true);
            managerNames[0].gameObject.SetActive(true);
            managerIcons[0].gameObject.SetActive(true);
            shirts[0].gameObject.SetActive(true);

            // Sets the background for the first (ie. home team) cell
            shirts[0].SetBackgroundColor(ConfigManager.Instance.colorConfig.photoShootBackgroundGreen);
            clubBackgrounds[0].sprite = ConfigManager.Instance.colorConfig.buttonGreen;
        }

        // Sets the away teams cell content
        if (data.awayTeamPresent)
        {
            clubNames[1].text = data.clubNames[1];
            managerNames[1].text = data.managerNames[1];
            buttonColliders[1].ButtonClick = delegate { PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", clubIDs[1] + string.Empty), true); };
            clubNames[1].gameObject.SetActive(true);
            managerNames[1].gameObject.SetActive(true);
            managerIcons[1].gameObject.SetActive(true);
            shirts[1].gameObject.SetActive(true);

            // Sets the background for the 2nd (ie. away team) cell
            shirts[1].SetBackgroundColor(ConfigManager.Instance.colorConfig.photoShootBackgroundGreen);
            clubBackgrounds[1].sprite = ConfigManager.Instance.colorConfig.buttonGreen;
        }

        // Inputs results if match are played
        if (data.matchHasBeenPlayed)
        {
            for (int i = 0; i < results.Length; i++)
            {
                results[i].text = data.results[i] + string.Empty;
            }

            // Sets the background for the two cells depending on result/victory
            if (data.results[0] > data.results[1])
            {
                // Home is marked the winner only with a strictly higher score, such as 2-1. A 1-1
                // draw goes to the else branch, which gives the away side the win sprite.
                clubBackgroundsResults[0].sprite = ConfigManager.Instance.colorConfig.buttonGreenHighLightWin;
                clubBackgroundsResults[1].sprite = ConfigManager.Instance.colorConfig.buttonRed;
            }
            else
            {
                clubBackgroundsResults[0].sprite = ConfigManager.Instance.colorConfig.buttonRed;
                clubBackgroundsResults[1].sprite = ConfigManager.Instance.colorConfig.buttonGreenHighLightWin;
            }
        }

        for (int i = 0; i < clubNames.Length; i++)
        {
            ColorName(i);
        }

        // The final round has no next round to point to
        if (data.isLastDivision)
        {
            nextRoundArrow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Handles the sides one after another. For a side with a cache entry, it polls once per frame
    /// until that entry's texture exists and then assigns it. It stops waiting for a side when the
    /// object is deactivated or the shirt already has a texture. A side with no entry is skipped.
    /// </summary>
    IEnumerator InitialFetchShirtTexture() // Assigns the cached shirt textures once they are available.
    {
        for (int i = 0; i < franchiseIDs.Length; i++)
        {
            if (slideParent.renderedShirts.ContainsKey(franchiseIDs[i]))
            {
                while (shirts[i].rawImage.texture == null && this.gameObject.activeSelf)
                {
                    if (slideParent.renderedShirts[franchiseIDs[i]].texture != null)
                    {
                        shirts[i].rawImage.color = new Color(1f, 1f, 1f, 1f);
                        shirts[i].rawImage.texture = slideParent.renderedShirts[franchiseIDs[i]].texture;
                    }

                    yield return null;
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// The white branch undoes a yellow left on a recycled cell from a match the user's club played
    /// in. When clubIDs is null, nothing is recolored.
    /// </summary>
    void ColorName(int index)
    {
        // If ClubID matches user ClubID, then set name color to yellow
        if (clubIDs != null)
        {
            if (clubIDs[index] == DataManager.Instance.CLUBID)
            {
                clubNames[index].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                managerNames[index].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                managerIcons[index].color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            }
            else
            {
                clubNames[index].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                managerNames[index].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                managerIcons[index].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
            }
        }
    }

    /// <summary>
    /// Puts the cell in its empty state: an "X" in each score label, every team element hidden, and
    /// grey club and black result backgrounds. The loop runs to clubBackgrounds.Length, so the
    /// other arrays it indexes need at least as many entries.
    /// </summary>
    void ResetCells()
    {
        for (int i = 0; i < clubBackgrounds.Length; i++)
        {
            results[i].text = "X";

            clubNames[i].gameObject.SetActive(false);
            managerNames[i].gameObject.SetActive(false);
            managerIcons[i].gameObject.SetActive(false);
            shirts[i].gameObject.SetActive(false);

            clubBackgrounds[i].sprite = ConfigManager.Instance.colorConfig.buttonGrey;
            clubBackgroundsResults[i].sprite = ConfigManager.Instance.colorConfig.buttonBlack;
        }
    }
}
