/*
 * Plain data for one fixture row, filled by FixtureScrollerController and read by
 * FixtureCellView.SetData. Scores are strings so an unshown result can be held as "X", and the
 * three bool flags choose how the play button is drawn.
 */
using Privelia;

public class FixtureCellData
{
    public ClubKit clubKit1;

    public ClubKit clubKit2;

    public long club1ID;

    public long club2ID;

    public string team1Name;

    public string team2Name;

    public string team1ManagerName;

    public string team2ManagerName;

    public string team1Score;

    public string team2Score;

    public string matchType;

    public string matchDate;

    public bool matchReadyToBePlayed;

    public bool matchIsLive;

    public bool matchIsLiveBlocked;

    public long matchId;
}
