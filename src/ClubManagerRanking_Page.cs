/*
 * Ranking page titled Club Manager Ranking, with a sort-type option key.
 */
using UnityEngine;
using UnityEngine.Events;

public class ClubManagerRanking_Page : TalbeTo
{
    public const string OPTS_SORT_TYPE = "sort_type";
    public override string GetPageName() { return "Club Manager Ranking"; }
}
