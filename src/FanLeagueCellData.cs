/*
 * Holds one fan-league standings row: the club's identity and kit, match counts, rank, reputation,
 * season goal, points and fan score, as parsed from the standings JSON.
 */
using Privelia;

public class FanLeagueCellData
{
    public long id;
    public string country;
    public string name;
    public string name_short;
    public string name_medium;
    public string nickname;
    public string league;
    public int reputation;
    public int reputation_level;
    public int draw;
    public int lost;
    public int won;
    public int rank;
    public string points;
    public Privelia.ClubKit kitForTshirt;
    public int thisSeasonsGoal;
    public string fanScore;
}
