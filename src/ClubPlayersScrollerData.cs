/*
 * Holds one club player's row data and defines how rows sort. CompareTo ranks rows by games
 * played, then position value, then highest quality, each from largest to smallest. Sorting a list
 * of these therefore puts the most-played players first.
 */
using System;
using Privelia;

public class ClubPlayersScrollerData : IComparable<ClubPlayersScrollerData>
{
    public bool isAKeeper;

    public bool isRetiring;

    public int attackSkill;

    public int midSkill;

    public int defenceSkill;

    public int keeperSkill;

    public int potentialValue;

    public string countryID;

    public Player playerData;

    public int gamesPlayed;

    public int playerPosition;

    public int highestQuality;

    /// <summary>
    /// Returns 1 when this row has the smaller value, so larger values sort first: a row with 30
    /// games comes before one with 12. Rows equal on all three keys return 0.
    /// </summary>
    public int CompareTo(ClubPlayersScrollerData other)
    {
        if (this.gamesPlayed < other.gamesPlayed)
        {
            return 1;
        }
        if (this.gamesPlayed > other.gamesPlayed)
        {
            return -1;
        }
        if (this.playerPosition < other.playerPosition)
        {
            return 1;
        }
        if (this.playerPosition > other.playerPosition)
        {
            return -1;
        }
        if (this.highestQuality < other.highestQuality)
        {
            return 1;
        }
        if (this.highestQuality > other.highestQuality)
        {
            return -1;
        }
        return 0;
    }
}
