/*
 * Supplies the localized title for the manager ranks page.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;



public class FanClubManagerRank_Page : TalbeTo
{
    public override string GetPageName()
    {
        return I2.Loc.ScriptLocalization.Get("Clubs/Manager Ranks");
    }
 
}
