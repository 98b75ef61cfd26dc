/*
 * Draws one row of a league fixture list, which is either a matchday header or a match between two
 * clubs. For a match it shows names, managers and shirts, and colours the player's own club
 * yellow. It also shows either a pulsing play button for playable or live matches or a score text
 * for the rest. Pressing the row opens the match redirect page unless another live match blocks
 * it. Scroller cells are reused, so the match path sets every label, colour and button state again
 * on each call, while the header path hides the match content.
 */
using UnityEngine;
using Privelia;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine.UI;
using I2.Loc;

public class LeagueFixtureCellView : EnhancedScrollerCellView
{
    public MainButton buttonGoToMatch;
    
    public TextMeshProUGUI clubName1;
    public TextMeshProUGUI clubName2;
    public TextMeshProUGUI managerName1;
    public TextMeshProUGUI managerName2;
    public TextMeshProUGUI scoreLabel;
    public TextMeshProUGUI dateLabel;

    public Image teamBackground1;
    public Image teamBackground2;
    public Image managerIcon1;
    public Image managerIcon2;

    public GameObject playMatchButton;
    public GameObject fixtureHolder;

    public PhotoShootRequester homeShirt;
    public PhotoShootRequester awayShirt;

    public GameObject playMatchButtonSprite;

    public Sprite matchIsLiveSprite;
    public Sprite matchIsAvailableSprite;

    private long clubId1;
    private long clubId2;
    private long matchId;
    /// <summary>
    /// Copied from the row data; when true, the play button is invisible and presses do nothing.
    /// </summary>
    private bool matchIsBlocked = false;

    /// <summary>
    /// Stops the looping scale tween on the play button when the cell is disabled.
    /// </summary>
    void OnDisable() 
    {
        LeanTween.cancel(playMatchButton);        
    }

    public void SetData(LeagueFixtureCellData data)
    {
        if(data.isHeader)
        {
            fixtureHolder.SetActive(false);
            // The header text is the localised matchday label, a colon, two spaces and the
            // matchday number.
            dateLabel.text = ScriptLocalization.Get ("Tournaments/Matchday") + ":  " + (data.matchDayIntNumber);
            dateLabel.gameObject.SetActive(true);
        }
        else
        {
            // Assigning with = replaces any click handler set for an earlier row in this reused
            // cell.
            buttonGoToMatch.ButtonClick = delegate {
                ButtonPress ();
            };

            matchIsBlocked = data.liveMatchBlock;

            fixtureHolder.SetActive(true);
            dateLabel.gameObject.SetActive(false);
            
            clubId1 = data.clubId1;
            clubId2 = data.clubId2;
            matchId = data.matchId;
            clubName1.text = data.clubName1;
            clubName2.text = data.clubName2;
            managerName1.text = data.clubManagerName1;
            managerName2.text = data.clubManagerName2;

            teamBackground1.sprite = ConfigManager.Instance.colorConfig.buttonGreen;
            teamBackground2.sprite = ConfigManager.Instance.colorConfig.buttonGreen;

            // Cleared first, so a reused cell shows no old score while the play button is visible.
            scoreLabel.text = string.Empty;

            // Each side is compared with the signed-in club's id; a match colours its name,
            // manager and icon yellow, otherwise white.
            if (clubId1 == DataManager.Instance.CLUBID)
            {
                clubName1.color = ColorSwatches.GetTextColor (TextColorPresets.YELLOW);
                managerName1.color = ColorSwatches.GetTextColor (TextColorPresets.YELLOW);
                managerIcon1.color = ColorSwatches.GetTextColor (TextColorPresets.YELLOW);
            }
            else
            {
                clubName1.color = ColorSwatches.GetTextColor (TextColorPresets.DEFAULT_WHITE);
                managerName1.color = ColorSwatches.GetTextColor (TextColorPresets.DEFAULT_WHITE);
                managerIcon1.color = ColorSwatches.GetTextColor (TextColorPresets.DEFAULT_WHITE);
            }

            if (clubId2 == DataManager.Instance.CLUBID)
            {
                clubName2.color = ColorSwatches.GetTextColor (TextColorPresets.YELLOW);
                managerName2.color = ColorSwatches.GetTextColor (TextColorPresets.YELLOW);
                managerIcon2.color = ColorSwatches.GetTextColor (TextColorPresets.YELLOW);
            }
            else
            {
                clubName2.color = ColorSwatches.GetTextColor (TextColorPresets.DEFAULT_WHITE);
                managerName2.color = ColorSwatches.GetTextColor (TextColorPresets.DEFAULT_WHITE);
                managerIcon2.color = ColorSwatches.GetTextColor (TextColorPresets.DEFAULT_WHITE);
            }
            
            // Playable or live matches show the play button at full alpha and pulse its scale
            // between 0.9 and 1 in 0.3-second ping-pong steps.
            if (data.matchReadyToBePlayed || data.matchIsLive)
            {
                playMatchButtonSprite.GetComponent<Image>().sprite = matchIsAvailableSprite;
                playMatchButtonSprite.GetComponent<RectTransform>().sizeDelta = new Vector2(62.4f, 44.6f);

                playMatchButton.SetActive(true);
                playMatchButton.GetComponent<Image>().color = new Color(
                    playMatchButton.GetComponent<Image>().color.r,
                    playMatchButton.GetComponent<Image>().color.g,
                    playMatchButton.GetComponent<Image>().color.b,
                    1f);
                playMatchButton.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                LeanTween.scale(playMatchButton, new Vector3(1f, 1f, 1f), 0.3f).setLoopPingPong().setEase(LeanTweenType.easeOutQuad);

                // Live matches swap to the live sprite and widen the image from 62.4 to 87 units.
                if (data.matchIsLive) 
                {
                    playMatchButtonSprite.GetComponent<Image>().sprite = matchIsLiveSprite;
                    playMatchButtonSprite.GetComponent<RectTransform>().sizeDelta = new Vector2(87f, 44.6f);
                }
                // A blocked match keeps the button active but sets its alpha to 0.
                if (matchIsBlocked)
                {
                    playMatchButton.GetComponent<Image>().color = new Color(
                    playMatchButton.GetComponent<Image>().color.r,
                    playMatchButton.GetComponent<Image>().color.g,
                    playMatchButton.GetComponent<Image>().color.b,
                    0f);
                }
            }
            else
            {
                playMatchButton.SetActive(false);
                // Shows "X-X" while scores are hidden, otherwise home then away, e.g. "2-1".
                if (!data.showScore)
                {
                    scoreLabel.text = "X-X";
                }
                else
                {
                    scoreLabel.text = data.teamScore1 + "-" + data.teamScore2;
                }
            }
            
            homeShirt.SetTexture(data.club1Kit, true);
            awayShirt.SetTexture(data.club2Kit, true);
        }
    }

    private void ButtonPress () 
    {
        if (!matchIsBlocked)
        {
            PageManager.Instance.ShowPage(PageState.Page_MatchRedirect, PageOptions.GetInstance ("matchId", matchId));
        }
    }
}
