/*
 * Draws one fixture row: team names, managers, shirts, a score or play button, and the competition
 * name. SetData resets each visual it may change, because the scroller reuses views across rows.
 * It then picks a button state: hidden with a score when the match is neither playable nor live, a
 * pulsing available button, or a pulsing live button. A blocked match keeps its button but turns
 * it fully transparent. GoToMatch runs from that button and opens the match page only for rows
 * that are not blocked, while OnDisable stops the pulse tween on the button object.
 */
using System;
using TMPro;
using Privelia;
using EnhancedUI.EnhancedScroller;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FixtureCellView : EnhancedScrollerCellView
{
    public TextMeshProUGUI team1NameText;

    public TextMeshProUGUI team2NameText;

    public TextMeshProUGUI team1ManagerNameText;

    public TextMeshProUGUI team2ManagerNameText;

    public TextMeshProUGUI scoreText;

    public TextMeshProUGUI matchTypeText;

    public Image teamBackgroundA;

    public Image teamBackgroundB;

    public Image managerIcon1;

    public Image managerIcon2;

    public GameObject playMatchButton;

    public GameObject playMatchButtonSprite;

    public Sprite matchIsLiveSprite;

    public Sprite matchIsAvailableSprite;

    public MainButton buttonPlay;

    private long club1ID;

    private long club2ID;

    private long matchId;

    public PhotoShootRequester homeShirtTexture;

    public PhotoShootRequester awayShirtTexture;

    /// <summary>
    /// Copied from the data on each bind; GoToMatch checks it so a blocked row's button does
    /// nothing.
    /// </summary>
    private bool liveIsBlocked;

    private void OnDisable()
    {
        // Cancels the looping scale tween that SetData starts on this object.
        LeanTween.cancel(this.playMatchButton);
    }

    public void SetData(FixtureCellData data)
    {
        this.buttonPlay.ButtonClick = new MainButton.ButtonClickEvent(delegate()
        {
            this.GoToMatch();
        });
        this.homeShirtTexture.SetTexture(data.clubKit1, true);
        this.awayShirtTexture.SetTexture(data.clubKit2, true);
        this.team1NameText.text = data.team1Name;
        this.team2NameText.text = data.team2Name;
        this.team1ManagerNameText.text = data.team1ManagerName;
        this.team2ManagerNameText.text = data.team2ManagerName;
        this.club1ID = data.club1ID;
        this.club2ID = data.club2ID;
        this.liveIsBlocked = data.matchIsLiveBlocked;
        this.matchId = data.matchId;
        // Cleared first because only the not-playable branch writes a score, so playable and live
        // rows show no score text.
        this.scoreText.text = string.Empty;
        this.teamBackgroundA.sprite = ConfigManager.Instance.colorConfig.buttonGreen;
        this.teamBackgroundB.sprite = ConfigManager.Instance.colorConfig.buttonGreen;
        // The row for the user's own club, matched against DataManager's CLUBID, gets a yellow
        // name, manager name and icon, and other clubs get white. Both branches set all three, so
        // a reused view carries no colour over from its last row.
        if (this.club1ID == DataManager.Instance.CLUBID)
        {
            this.team1NameText.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            this.team1ManagerNameText.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            this.managerIcon1.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
        }
        else
        {
            this.team1NameText.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
            this.team1ManagerNameText.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
            this.managerIcon1.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
        }
        if (this.club2ID == DataManager.Instance.CLUBID)
        {
            this.team2NameText.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            this.team2ManagerNameText.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            this.managerIcon2.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
        }
        else
        {
            this.team2NameText.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
            this.team2ManagerNameText.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
            this.managerIcon2.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
        }
        // A live match also gets the button. The available sprite and 62.4 width are set first,
        // and a live match then overrides them with the live sprite and the wider 87 size.
        if (data.matchReadyToBePlayed || data.matchIsLive)
        {
            this.playMatchButtonSprite.GetComponent<RectTransform>().sizeDelta = new Vector2(62.4f, 44.6f);
            this.playMatchButtonSprite.GetComponent<Image>().sprite = this.matchIsAvailableSprite;
            this.playMatchButton.SetActive(true);
            // Forces alpha back to 1, undoing any transparency a blocked row left on this reused
            // view.
            this.playMatchButton.GetComponent<Image>().color = new Color(this.playMatchButton.GetComponent<Image>().color.r, this.playMatchButton.GetComponent<Image>().color.g, this.playMatchButton.GetComponent<Image>().color.b, 1f);
            // Starting at 0.9 scale and ping-ponging to 1 every 0.3 seconds gives a continuous
            // pulse.
            this.playMatchButton.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            LeanTween.scale(this.playMatchButton, new Vector3(1f, 1f, 1f), 0.3f).setLoopPingPong().setEase(LeanTweenType.easeOutQuad);
            if (data.matchIsLive)
            {
                this.playMatchButtonSprite.GetComponent<Image>().sprite = this.matchIsLiveSprite;
                this.playMatchButtonSprite.GetComponent<RectTransform>().sizeDelta = new Vector2(87f, 44.6f);
            }
            // A blocked row keeps its button active and pulsing but sets the image alpha to 0, and
            // GoToMatch ignores its clicks.
            if (data.matchIsLiveBlocked)
            {
                this.playMatchButton.GetComponent<Image>().color = new Color(this.playMatchButton.GetComponent<Image>().color.r, this.playMatchButton.GetComponent<Image>().color.g, this.playMatchButton.GetComponent<Image>().color.b, 0f);
            }
        }
        else
        {
            this.playMatchButton.SetActive(false);
            // A null home score shows "X-X"; otherwise scores of 2 and 1 show "2-1". The
            // controller stores "X" for each side of an unshown result, so those rows also read
            // "X-X".
            if (data.team1Score == null)
            {
                this.scoreText.text = "X-X";
            }
            else
            {
                this.scoreText.text = data.team1Score + "-" + data.team2Score;
            }
        }
        // Maps the competition code to a localized name, with "cl", "clknl" and "clf" all shown as
        // Champions League. Any other code leaves the text as it was.
        if (data.matchType.Equals("cl"))
        {
            this.matchTypeText.text = ScriptLocalization.Get("Tournaments/TourneyNames/Champions League");
            return;
        }
        if (data.matchType.Equals("c"))
        {
            this.matchTypeText.text = ScriptLocalization.Get("Tournaments/TourneyNames/Cup");
            return;
        }
        if (data.matchType.Equals("fl"))
        {
            this.matchTypeText.text = ScriptLocalization.Get("Tournaments/TourneyNames/Fan League");
            return;
        }
        if (data.matchType.Equals("l"))
        {
            this.matchTypeText.text = ScriptLocalization.Get("Tournaments/TourneyNames/League");
            return;
        }
        if (data.matchType.Equals("clknl"))
        {
            this.matchTypeText.text = ScriptLocalization.Get("Tournaments/TourneyNames/Champions League");
            return;
        }
        if (data.matchType.Equals("clf"))
        {
            this.matchTypeText.text = ScriptLocalization.Get("Tournaments/TourneyNames/Champions League");
            return;
        }
        if (data.matchType.Equals("f"))
        {
            this.matchTypeText.text = ScriptLocalization.Get("Tournaments/TourneyNames/Friendly");
        }
    }

    private void GoToMatch()
    {
        if (!this.liveIsBlocked)
        {
            // Opens the match redirect page with the stored match ID passed as the "matchId"
            // option.
            PageManager.Instance.ShowPage(PageState.Page_MatchRedirect, PageOptions.GetInstance("matchId", this.matchId), true, 0);
        }
    }
}
