/*
 * Page whose title is the fixed, unlocalized string Champions League.
 */
using I2.Loc;
using Privelia;
using UnityEngine;

public class ChampionsLeagueNotQualified_Page : TalbeTo
{
    public override string GetPageName()
    {
        return "Champions League";
    }
}
