/*
 * Renders one row of a league fixture list, which is either a matchday header or a match between
 * two clubs, together with the plain data object behind it. SetData colours the player's own club
 * yellow and shows a pulsing play button when the match is playable or live; otherwise it shows a
 * score or "X-X". It then applies both club kits. Pressing the button opens the match redirect
 * page for the stored match id unless the row is blocked.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using Privelia;

public class SuperLeagueFixtureCellView : EnhancedScrollerCellView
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
	private long clubId1;
	private long clubId2;
	private long matchId;
	public PhotoShootRequester homeShirt;
	public PhotoShootRequester awayShirt;

	public GameObject playMatchButtonSprite;
	public Sprite matchIsLiveSprite;
	public Sprite matchIsAvailableSprite;

	/// <summary>
	/// Copied from liveMatchBlock; it stops ButtonPress from navigating and makes the play button
	/// image fully transparent.
	/// </summary>
	private bool matchIsBlocked;

    /// <summary>
    /// Cancels the ping-pong scale tween so the button stops animating while the cell is disabled.
    /// </summary>
    private void OnDisable()
    {
		LeanTween.cancel(playMatchButton);
	}

    public void SetData(SuperLeagueFixtureCellData data)
	{
		// Header rows only hide the fixture content and show "Matchday: n"; the else branch turns
		// the fixture content back on when the cell is reused for a match.
		if(data.isHeader)
        {
			fixtureHolder.SetActive(false);
			dateLabel.text = I2.Loc.ScriptLocalization.Get("Tournaments/Matchday") + ":  " + data.matchDayIntNumber;
			dateLabel.gameObject.SetActive(true);
        }
		else
        {
			// The handler is reassigned on every call because the scroller reuses cell views for
			// different rows.
			this.buttonGoToMatch.ButtonClick = () => ButtonPress();
			
			this.matchIsBlocked = data.liveMatchBlock;
			this.fixtureHolder.SetActive(true);
			this.dateLabel.gameObject.SetActive(false);
            this.clubId1 = data.clubId1;
            this.clubId2 = data.clubId2;
            this.matchId = data.matchId;
			this.clubName1.text = data.clubName1;
			this.clubName2.text = data.clubName2;

			this.managerName1.text = data.clubManagerName1;
			this.managerName2.text = data.clubManagerName2;

			this.teamBackground1.sprite = ConfigManager.Instance.colorConfig.buttonGreen;
			this.teamBackground2.sprite = ConfigManager.Instance.colorConfig.buttonGreen;

			// The score is cleared first and stays empty whenever the play button is shown.
			this.scoreLabel.text = string.Empty;


			// Both sides are recoloured on every call, yellow for the player's own club and white
			// otherwise, so a reused cell does not keep an earlier row's highlight.
			if (this.clubId1 == DataManager.Instance.CLUBID)
			{
				this.clubName1.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
				this.managerName1.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
				this.managerIcon1.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
			}
			else
			{
				this.clubName1.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
				this.managerName1.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
				this.managerIcon1.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
			}

			if (this.clubId2 == DataManager.Instance.CLUBID)
			{
				this.clubName2.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
				this.managerName2.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
				this.managerIcon2.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
			}
			else
			{
				this.clubName2.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
				this.managerName2.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
				this.managerIcon2.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
			}


			//Check 1
			if (data.matchReadyToBePlayed || data.matchIsLive)
			{
				this.playMatchButtonSprite.GetComponent<Image>().sprite = matchIsAvailableSprite;
				this.playMatchButtonSprite.GetComponent<RectTransform>().sizeDelta = new Vector2(62.4f, 44.6f);

				this.playMatchButton.SetActive(true);
				this.playMatchButton.GetComponent<Image>().color = new Color(playMatchButton.GetComponent<Image>().color.r, playMatchButton.GetComponent<Image>().color.g, playMatchButton.GetComponent<Image>().color.b, 1);
				this.playMatchButton.transform.localScale = new Vector3(.9f, .9f, .9f);
				LeanTween.scale(playMatchButton, new Vector3(1, 1, 1), 0.3f).setLoopPingPong().setEase(LeanTweenType.easeOutQuad);
				
				if(data.matchIsLive)
                {
					this.playMatchButtonSprite.GetComponent<Image>().sprite = matchIsLiveSprite;
					this.playMatchButtonSprite.GetComponent<RectTransform>().sizeDelta = new Vector2(87f, 44.6f);
				}
				
				if(matchIsBlocked)
                {
					// Alpha 0 hides the image, but the button object stays active and still
					// receives clicks, which ButtonPress then ignores.
					this.playMatchButton.GetComponent<Image>().color = new Color(playMatchButton.GetComponent<Image>().color.r, playMatchButton.GetComponent<Image>().color.g, playMatchButton.GetComponent<Image>().color.b, 0);
				}
			}
			else
			{
				this.playMatchButton.SetActive(false);

				// Without showScore, a fixed "X-X" is shown instead of the team scores.
				if (!data.showScore)
				{
					this.scoreLabel.text = "X-X";
				}
				else
				{
					this.scoreLabel.text = data.teamScore1 + "-" + data.teamScore2;
				}
			}

			this.homeShirt.SetTexture(data.club1Kit, true);
			this.awayShirt.SetTexture(data.club2Kit, true);
		}
	}

	private void ButtonPress()
    {
		if(!this.matchIsBlocked)
        {
			PageManager.Instance.ShowPage(
				PageState.Page_MatchRedirect, PageOptions.GetInstance("matchId", this.matchId)
			);
        }
	}
}

/// <summary>
/// Built by SuperLeagueFixtureScrollerController; header rows set only isHeader and
/// matchDayIntNumber.
/// </summary>
public class SuperLeagueFixtureCellData
{
	//team names
	public string clubName1;
	public string clubName2;

	public long clubId1;
	public long clubId2;

	public ClubKit club1Kit;
	public ClubKit club2Kit;

	//team scores
	public string teamScore1;
	public string teamScore2;

	//manaagers name
	public string clubManagerName1;
	public string clubManagerName2;

	//day
	public string calenderDate;

	public bool showScore;
	public bool matchReadyToBePlayed;
	/// <summary>
	/// Set by the controller when the league has a live match and this match is playable but not
	/// itself live.
	/// </summary>
	public bool liveMatchBlock;

	public long matchId;
	public bool matchIsLive;

	public bool isHeader = false;
	public int matchDayIntNumber;
}
