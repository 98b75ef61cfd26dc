/*
 * Holds one row of the manager hub fixture list: a fixture, a matchday header, or a show-more row.
 */
using UnityEngine;
using Privelia;

public class ManagerHubCellData  {
    public string clubName1;
    public string clubName2;
    public long clubId1;
    public long clubId2;
    public ClubKit club1Kit;
    public ClubKit club2Kit;
    public string teamScore1;
    public string teamScore2;
    public string clubManagerName1;
    public string clubManagerName2;
    public string calenderDate;
    public bool showScore;
    public bool matchReadyToBePlayed;
    public bool liveMatchBlock;
    public long matchId;
    public bool matchIsLive;
    public bool isHeader;

    public string matchType;
    public int matchDayIntNumber;


    /// <summary>
    /// When true, the cell ignores every other field and shows only the show-more button.
    /// </summary>
    public bool isShowMore;
}
