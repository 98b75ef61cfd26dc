/*
 * Builds league table rows from a clubs JSON array and shows them in a recycling scroller, one row
 * per club in array order. The controller turns each club into a plain row object with standing,
 * goal text and goal difference already worked out, then becomes the scroller's delegate and
 * answers its requests for count, a fixed row height and a cell per index. Each cell view clears
 * its reused state, fills its labels, highlights the user's own club, picks trophy, background and
 * marker from the position, and opens the club page when tapped.
 */
using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using System;
using Privelia;


public class SuperLeagueTableCellView : EnhancedScrollerCellView
{
    public TextMeshProUGUI positionLabel;
    public TextMeshProUGUI clubNameLabel;
    public TextMeshProUGUI clubOwnerLabel;
    public TextMeshProUGUI goalPointsLabel;
    public TextMeshProUGUI winsLabel;
    public TextMeshProUGUI drawsLabel;
    public TextMeshProUGUI lossesLabel;
    public TextMeshProUGUI goalsForGoalsAgainstLabel;
    public TextMeshProUGUI goalDifferenceLabel;
    public TextMeshProUGUI playedLabel;

    //RecentForm
    public Image rec1;
    public Image rec2;
    public Image rec3;
    public Image rec4;
    public Image rec5;

    public Image leftSideBackground;
    public Image managerIcon;

    public GameObject goldTrophy;
    public GameObject silverTrophy;

    public GameObject arrowUp;
    public GameObject arrowDown;
    public GameObject neutralDash;

    public PhotoShootRequester shirtTexture;

    public MainButton rowButton;

    /// <summary>
    /// Set from the row data on each SetData call and used only to choose the background band.
    /// </summary>
    public bool isPremierLeague = false;

    /// <summary>
    /// Kept so the row button can open this club after the row data object is gone.
    /// </summary>
    private long clubId;

    public void SetData(SuperLeagueTableCellData data)
    {
        // Cells are reused by the scroller, so trophies, markers and yellow highlighting left from
        // a previous row are cleared first.
        ResetCell();
        // Assigned rather than added, so a reused cell keeps a single click handler.
        rowButton.ButtonClick = delegate ()
        {
            GoToClub();
        };

        isPremierLeague = data.premierLeague;

        clubId = data.clubId;
        positionLabel.text = data.position + "";
        clubNameLabel.text = data.clubName;
        clubOwnerLabel.text = data.clubOwner;
        // goalPointsLabel receives games played and playedLabel receives points, as assigned here.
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

        // The club whose user id equals DataManager's USERID gets a yellow name, owner and manager
        // icon.
        if (data.userId == DataManager.Instance.USERID)
        {
            clubNameLabel.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            clubOwnerLabel.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
            managerIcon.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
        }
        // Position 1 shows the gold trophy and positions 2 to 4 the silver one.
        if (data.position == 1)
        {
            goldTrophy.SetActive(true);
        }
        else if (data.position < 5)
        {
            silverTrophy.SetActive(true);
        }

        // Outside the premier league positions 1-2 are green and 3-4 blue; inside it only position
        // 1 is green and 2-4 blue. Any position above 10 is red with a down arrow, and positions 5
        // to 10 are black with a dash. Position 2 with isPremierLeague true fails the first three
        // tests and lands on blue.
        if (data.position < 3 && !isPremierLeague)
        {
            leftSideBackground.sprite = ConfigManager.Instance.colorConfig.buttonGreenSpecial;
        }
        else if (data.position < 5 && !isPremierLeague)
        {
            leftSideBackground.sprite = ConfigManager.Instance.colorConfig.buttonBlue;
        }
        else if (data.position < 2 && isPremierLeague)
        {
            leftSideBackground.sprite = ConfigManager.Instance.colorConfig.buttonGreenSpecial;
        }
        else if (data.position < 5 && isPremierLeague)
        {
            leftSideBackground.sprite = ConfigManager.Instance.colorConfig.buttonBlue;
        }
        else if (data.position > 10)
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

    private void SetRecColor(Image img, Club.outcome result)
    {
        // na hides the box; win, draw and loss show it in their configured colour, and any other
        // value shows it without changing its colour.
        if (result == Club.outcome.na)
            img.gameObject.SetActive(false);
        else
            img.gameObject.SetActive(true);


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

    private void GoToClub()
    {
        PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", clubId), true, 0);
    }

    /// <summary>
    /// The background sprite is not reset here because every branch in SetData sets it.
    /// </summary>
    private void ResetCell()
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

/// <summary>
/// Plain row values prepared by the controller so the cell view needs no JSON; rec1 to rec5 are the
/// five recent-form outcomes, and goalsForAgainst and goalDifference arrive as ready-made text.
/// </summary>
public class SuperLeagueTableCellData
{
    public int position;
    public string clubName;
    public string clubOwner;
    public int gamesPlayed;
    public int wins;
    public int draws;
    public int losses;
    public string goalsForAgainst;
    public string goalDifference;
    public int points;

    public Club.outcome rec1;
    public Club.outcome rec2;
    public Club.outcome rec3;
    public Club.outcome rec4;
    public Club.outcome rec5;
    public long userId;
    public long clubId;
    public ClubKit clubkit;
    public bool premierLeague;
}

public class SuperLeagueTableScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public SuperLeagueTableCellView superLeagueTableCellView;
    public EnhancedScroller myReportScroller;
    /// <summary>
    /// Rebuilt by each FillData call; the scroller reads it through the handler methods.
    /// </summary>
    List<SuperLeagueTableCellData> listData = new List<SuperLeagueTableCellData>();
    int goalDifference;
    int standingPos;


    public void FillData(JObject data, bool forcedPremierDivision = false)
    {
        listData = new List<SuperLeagueTableCellData>();

        // Without a scroller nothing is built and the list stays empty.
        if (myReportScroller != null)
        {
            JToken clubsToken = data["data"]["clubs"];
            // Standing comes from the order of the response array alone, starting at 1.
            standingPos = 1;
            foreach (var clubToken in clubsToken.ToObject<JToken[]>())
            {
                SuperLeagueTableCellData cellData = new SuperLeagueTableCellData();
                Club clubData = Club.ClubFromToken(clubToken);

                cellData.position = standingPos;
                standingPos++;
                cellData.clubName = clubData.name;
                cellData.clubOwner = clubData.managerName;
                cellData.userId = clubData.userId;
                cellData.clubId = clubData.id;
                cellData.gamesPlayed = clubData.league_info.games_played;
                cellData.wins = clubData.league_info.won;
                cellData.draws = clubData.league_info.drawn;
                cellData.losses = clubData.league_info.lost;
                cellData.clubkit = clubData.kit;
                cellData.goalsForAgainst = clubData.league_info.goals + "-" + clubData.league_info.goals_against;
                // A row counts as premier when its club has a gold league type, or for every row
                // when forcedPremierDivision is set.
                if ((clubData.hasLeagueType && clubData.league_type == Club.LeaguelLevelType.gold) || forcedPremierDivision)
                {
                    cellData.premierLeague = true;
                }
                else
                {
                    cellData.premierLeague = false;
                }

                // For 12 scored and 8 conceded the text is "12-8" and the difference "+4"; 5 and 9
                // give "-4", and equal goals give "0" with no sign.
                goalDifference = clubData.league_info.goals - clubData.league_info.goals_against;

                if (goalDifference > 0)
                    cellData.goalDifference = "+" + goalDifference;
                else
                    cellData.goalDifference = goalDifference + "";

                cellData.points = clubData.league_info.points;
                
                cellData.rec1 = clubData.club_form.Match1;
                cellData.rec2 = clubData.club_form.Match2;
                cellData.rec3 = clubData.club_form.Match3;
                cellData.rec4 = clubData.club_form.Match4;
                cellData.rec5 = clubData.club_form.Match5;
                listData.Add(cellData);
            }
            // Assigning the delegate links the scroller to this controller, so it reads rows
            // through the handlers below.
            myReportScroller.Delegate = this;
        }
    }

    #region EnhancedScroller Handlers

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return listData.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 75;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // The scroller hands back a recycled or new cell made from the prefab reference, and the
        // cell is filled before it is returned.
        SuperLeagueTableCellView cellView = scroller.GetCellView(superLeagueTableCellView) as SuperLeagueTableCellView;
        cellView.SetData(listData[dataIndex]);
        return cellView;
    }

    #endregion
}
