/*
 * Draws one row of the fixture list from a ManagerHubCellData. SetData picks one of three layouts:
 * a show-more button that opens the club page on its fixtures slide, a matchday header, or a full
 * fixture with names, kits, score and a play button. It stores the match id and a block flag on
 * the cell, and ButtonPress reads them later when the go-to-match button is tapped. Each branch
 * sets the active state of the fixture, date and show-more objects, because the scroller reuses
 * cells across rows.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class ManagerHubFixtureCell : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView {
    public MainButton buttonGoToMatch;
    public TextMeshProUGUI clubName1;
    public TextMeshProUGUI clubName2;
    public TextMeshProUGUI scoreLabel;
    public Image teamBackground1;
    public Image teamBackground2;
    public Image managerIcon1;
    public Image managerIcon2;
    public GameObject playMatchButton;
    long clubId1;
    long clubId2;
    long matchId;
    
    public TextMeshProUGUI managerName1;
    public TextMeshProUGUI managerName2;
    public TextMeshProUGUI dateLabel;
    public GameObject fixtureHolder;
    public PhotoShootRequester homeShirt;
    public PhotoShootRequester awayShirt;
    public TextMeshProUGUI matchType;

    public GameObject ShowMoreObj;
    public MainButton showMoreBtn;

    public GameObject playMatchButtonSprite;
    public Sprite matchIsLiveSprite;
    public Sprite matchIsAvailableSprite;

    /// <summary>
    /// Copied from the row's liveMatchBlock in SetData; when true, ButtonPress does nothing.
    /// </summary>
    bool matchIsBlocked = false;

    /// <summary>
    /// Stops the looping pulse so a disabled cell does not keep tweening; SetData starts it again
    /// when a playable or live row is bound.
    /// </summary>
    private void OnDisable() {
        LeanTween.cancel(playMatchButton);
    }

    public void SetData(ManagerHubCellData data ) {

        if (data.isShowMore) {
            fixtureHolder.SetActive(false);
            dateLabel.gameObject.SetActive(false);
            ShowMoreObj.SetActive(true);
            // Assigning the handler replaces any earlier one, so a reused cell keeps only a single
            // click action.
            showMoreBtn.ButtonClick = delegate {
                DataManager.Instance.SetClubSlideToOpen("Fixtures");
                PageManager.Instance.ShowPage(PageState.Page_Club);
            };
            
        }
        else if (data.isHeader) {
            fixtureHolder.SetActive(false);
            // Example: matchDayIntNumber 5 gives the localized matchday word followed by ":  5".
            dateLabel.text = ScriptLocalization.Get("Tournaments/Matchday") + ":  " + data.matchDayIntNumber;
            dateLabel.gameObject.SetActive(true);
            ShowMoreObj.SetActive(false);
        }
        else {
            // Goes through ButtonPress so the block flag is checked when the button is tapped, not
            // when the row is bound.
            buttonGoToMatch.ButtonClick = delegate {
                ButtonPress();
            };

            matchIsBlocked = data.liveMatchBlock;

            fixtureHolder.SetActive(true);
            dateLabel.gameObject.SetActive(false);
            ShowMoreObj.SetActive(false);

            matchType.text = data.matchType;
            

            // Kept on the cell because ButtonPress needs matchId after SetData returns; the club
            // ids also drive the own-team coloring below.
            clubId1 = data.clubId1;
            clubId2 = data.clubId2;
            matchId = data.matchId;

            // team names
            clubName1.text = data.clubName1;
            clubName2.text = data.clubName2;

            // manager names
            managerName1.text = data.clubManagerName1;
            managerName2.text = data.clubManagerName2;

            // backgrounds
            teamBackground1.sprite = ConfigManager.Instance.colorConfig.buttonGreen;
            teamBackground2.sprite = ConfigManager.Instance.colorConfig.buttonGreen;

            // Score/MatchTime
            scoreLabel.text = string.Empty;

            // change color of own team
            if (clubId1 == DataManager.Instance.CLUBID) {
                clubName1.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                managerName1.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                managerIcon1.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            } else {
                clubName1.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                managerName1.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                managerIcon1.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
            }


            if (clubId2 == DataManager.Instance.CLUBID) {
                clubName2.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                managerName2.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
                managerIcon2.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            } else {
                clubName2.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                managerName2.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
                managerIcon2.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
            }
            
            // check match 
            if (data.matchReadyToBePlayed || data.matchIsLive) { // match ready to play or live
                // The available sprite and its width are set first; the live case below overrides
                // them with a wider sprite of 87 units.
                playMatchButtonSprite.GetComponent<Image>().sprite = matchIsAvailableSprite;
                playMatchButtonSprite.GetComponent<RectTransform>().sizeDelta = new Vector2(62.4f, 44.6f);
                    
                playMatchButton.SetActive(true);
                // Alpha goes back to 1 because a blocked row shown earlier in this reused cell may
                // have left it at 0.
                playMatchButton.GetComponent<Image>().color = new Color(playMatchButton.GetComponent<Image>().color.r, playMatchButton.GetComponent<Image>().color.g, playMatchButton.GetComponent<Image>().color.b, 1f);
                
                // lean tween for pulsing 
                playMatchButton.transform.localScale = new Vector3(.9f, .9f, .9f);
                LeanTween.scale(playMatchButton, new Vector3(1f, 1f, 1f), 0.3f).setLoopPingPong().setEase(LeanTweenType.easeOutQuad);

                if (data.matchIsLive) {
                    playMatchButtonSprite.GetComponent<Image>().sprite = matchIsLiveSprite;
                    playMatchButtonSprite.GetComponent<RectTransform>().sizeDelta = new Vector2(87f, 44.6f);
                }

                // Blocked rows keep the button active but fully transparent, and ButtonPress
                // ignores taps on them.
                if (matchIsBlocked) {
                    playMatchButton.GetComponent<Image>().color = new Color(playMatchButton.GetComponent<Image>().color.r, playMatchButton.GetComponent<Image>().color.g, playMatchButton.GetComponent<Image>().color.b, 0f);
                }
            }
            else { // match is not Ready to be played
                playMatchButton.SetActive(false);

                // Example: showScore false gives "X-X"; true with scores 2 and 1 gives "2-1".
                if (!data.showScore) {
                    scoreLabel.text = "X-X";
                } else {
                    scoreLabel.text = data.teamScore1 + "-" + data.teamScore2;
                }
            }


            // Kits are applied in every fixture row, whether or not the match is playable.
            homeShirt.SetTexture(data.club1Kit);
            awayShirt.SetTexture(data.club2Kit);
        }        
    }

    void ButtonPress() {
        // Opens the match redirect page with this cell's matchId unless SetData marked the row as
        // blocked.
        if(!matchIsBlocked) {
            PageManager.Instance.ShowPage(PageState.Page_MatchRedirect, PageOptions.GetInstance("matchId", matchId));
        }
    }
}
