/*
 * Holds one cup match for a schedule cell: both sides' names, IDs and scores, with flags for
 * presence, play and the final round.
 */
using Privelia;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CupScheduleMatchCellData {
    public string[] clubNames;
    public string[] managerNames;
    public int[] results;
    public long[] clubIDs;
    public long[] franchiseIDs;
    public bool homeTeamPresent;
    public bool awayTeamPresent;
    public bool matchHasBeenPlayed;
    public bool isLastDivision;
}
