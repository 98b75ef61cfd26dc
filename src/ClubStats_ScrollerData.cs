/*
 * Holds one season row for the stats table: league totals and placement, cup and CL ranks and
 * rounds, the row number used for striping, and the first listed season.
 */
using UnityEngine;

//for backend data (filling content)
public class ClubStats_ScrollerData  { 
    public int season;
    public string division;
    public string division_type;
    public int matches;
    public int win;
    public int draw;
    public int lost;
    public int goalsFor;
    public int goalsAgainst;
    public int goalDifference;
    public int points;
    public int placement;
    public int cupRank;
    public int clRank;
    public int cellNumber;

    public string cupRound;
    public string clRound;
    public int latestSeason;
}
