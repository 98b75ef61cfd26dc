/*
 * Draws one row of the league standings: position, club and manager, record, goals, points, the
 * last five results as coloured boxes, a zone marker chosen by position, and the club shirt.
 * Because the scroller recycles cells, SetData first resets the markers and text colours before it
 * applies the new row. Tapping the row opens the club page for the stored club id.
 */
using Privelia;
using UnityEngine;
using EnhancedUI.EnhancedScroller;

public class LeagueTableCellView : EnhancedScrollerCellView
{
    public TMPro.TextMeshProUGUI positionLabel;
    public TMPro.TextMeshProUGUI clubNameLabel, clubOwnerLabel, goalPointsLabel;
    public TMPro.TextMeshProUGUI winsLabel, drawsLabel, lossesLabel;
    public TMPro.TextMeshProUGUI goalsForGoalsAgainstLabel;
    public TMPro.TextMeshProUGUI goalDifferenceLabel;
    public TMPro.TextMeshProUGUI playedLabel;
    public UnityEngine.UI.Image rec1, rec2, rec3, rec4, rec5;
    public UnityEngine.UI.Image leftSideBackground;
    public UnityEngine.UI.Image managerIcon;
    public GameObject goldTrophy, silverTrophy, arrowUp, arrowDown, neutralDash;
    public PhotoShootRequester shirtTexture;
    public MainButton rowButton;

    private long clubId;

    public void SetData(LeagueTableCellData data)
    {
        if(Config.GAME == Config.GAMES.WSM)
        {
            // A negative scale on both axes is a half turn, here drawn at 70% size.
            goldTrophy.transform.localScale = new Vector3(-0.7f, -0.7f, 1);
        }

        // Clears the marker and yellow highlight left by the cell's previous row, because exactly
        // one marker is switched on below.
        ResetCell();

        // Replaces any earlier handler, so a recycled cell opens only its current club.
        rowButton.ButtonClick = () => { GoToClub(); };
        clubId = data.clubId;

        positionLabel.text = data.position + "";
        clubNameLabel.text = data.clubName;
        clubOwnerLabel.text = data.clubOwner;

        // The labels are filled by value, not by name: goalPointsLabel shows games played and
        // playedLabel shows points.
        goalPointsLabel.text = data.gamesPlayed + "";
        winsLabel.text = data.wins + "";
        drawsLabel.text = data.draws + "";
        lossesLabel.text = data.losses + "";
        goalsForGoalsAgainstLabel.text = data.goalsForAgainst;
        goalDifferenceLabel.text = data.goalDifference;
        playedLabel.text = data.points + "";

        SetRecColor(rec1, data.rec1);
        SetRecColor(rec2, data.rec2);
        SetRecColor(rec3, data.rec3);
        SetRecColor(rec4, data.rec4);
        SetRecColor(rec5, data.rec5);

        // Rows of the signed-in user's club are highlighted in yellow.
        if (data.userId == DataManager.Instance.USERID)
        {
            clubNameLabel.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            clubOwnerLabel.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            managerIcon.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
        }

        // Position 1 gets the gold trophy, positions 2 to 4 silver, and 5 to 7 an up arrow, all on
        // green. Positions 13 and below get red and a down arrow only when DIVISION is above 1.
        // Any other row, such as position 10, or 13 in division 1, gets black and a dash.
        if (data.position < 8)
        {
            leftSideBackground.sprite = ConfigManager.Instance.colorConfig.buttonGreenHighLightWin;

            if (data.position == 1)
            {
                goldTrophy.SetActive(true);
            }
            else if (data.position < 5)
            {
                silverTrophy.SetActive(true);
            }
            else
            {
                arrowUp.SetActive(true);
            }
        }
        else if (data.position > 12 && DataManager.Instance.DIVISION > 1)
        {
            leftSideBackground.sprite = ConfigManager.Instance.colorConfig.buttonRed;
            arrowDown.SetActive(true);
        }
        else
        {
            leftSideBackground.sprite = ConfigManager.Instance.colorConfig.buttonBlack;
            neutralDash.SetActive(true);
        }
        shirtTexture.SetTexture(data.clubkit, true);
    }

    /// <summary>
    /// A na result hides the box. Other results show it and set the win, draw or loss colour, and
    /// any other value keeps the previous colour.
    /// </summary>
    void SetRecColor(UnityEngine.UI.Image img, Club.outcome result)
    {
        if(result == Club.outcome.na)
        {
            img.gameObject.SetActive(false);
        }
        else
        {
            img.gameObject.SetActive(true);
        }

        if (result == Club.outcome.win)
        {
            img.color = ConfigManager.Instance.colorConfig.leagueTableBoxWin;
        }
        else if (result == Club.outcome.draw)
        {
            img.color = ConfigManager.Instance.colorConfig.leagueTableBoxDraw;
        }
        else if (result == Club.outcome.loss)
        {
            img.color = ConfigManager.Instance.colorConfig.leagueTableBoxLoss;
        }
    }

    void GoToClub()
    {
        PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", clubId), true);
    }

    void ResetCell()
    {
        goldTrophy.SetActive(false);
        silverTrophy.SetActive(false);
        arrowUp.SetActive(false);
        arrowDown.SetActive(false);
        neutralDash.SetActive(false);

        managerIcon.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
        clubNameLabel.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
        clubOwnerLabel.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
    }
}
