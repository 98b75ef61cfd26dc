/*
 * Supplies the localized title for the fan rank page.
 */
using UnityEngine;

public class FanSectionClubFranchiseRank_Page : TalbeTo
{
    public override string GetPageName()
    {
        return I2.Loc.ScriptLocalization.Get("Clubs/Fan Rank");
    }
}
