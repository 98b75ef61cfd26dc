/*
 * Redirects to a league tournament page as soon as the slide is shown, choosing the super league
 * page for any league level other than normal and the normal league page otherwise. When the
 * current page options carry division_num, the division fields are read into fields, the level is
 * derived from them, and they are forwarded in fresh options. Without them, the target is chosen
 * from the user's stored league type and no options are passed.
 */
using UnityEngine;
using UnityEngine.UI;


using Privelia;
using I2.Loc;

public class LeagueRedirect_Slide : Slide {

    /// <summary>
    /// Filled from the incoming page options in OnShow and only read within that same call.
    /// </summary>
    int divisionNumber;
    int groupNumber;
    string leagueType;
    bool forcedPremierDivision;

    Club.LeaguelLevelType typeOfLeagueCurrent;

    public override string GetSlideName() {
        return string.Empty;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void OnShow()
    {
        PageOptions po = PageManager.Instance.GetPageOptions();

        if (po.Has("division_num"))
        {
            divisionNumber = po.GetInt("division_num");
            leagueType = po.GetString("division_type");
            groupNumber = po.GetInt("group");
            forcedPremierDivision = po.GetBool("forced_pd");

            // Derives the league level from the division type and number, and this level picks the
            // destination page.
            typeOfLeagueCurrent = Club.ClubLeagueTypeFromToken(leagueType, divisionNumber);

            PageOptions pageOptions = new PageOptions();
            pageOptions.Add("division_num", divisionNumber);
            pageOptions.Add("division_type", leagueType);
            pageOptions.Add("group", groupNumber);

            // forced_pd is forwarded only to the super league page; the normal league page
            // receives just division, type and group.
            if(typeOfLeagueCurrent != Club.LeaguelLevelType.normal)
            {
                pageOptions.Add("forced_pd", forcedPremierDivision);
                PageManager.Instance.ShowPage(PageState.Page_Tournaments_SuperLeague, pageOptions, false, 0);
            }
            else
            {
                PageManager.Instance.ShowPage(PageState.Page_Tournaments_League, pageOptions, false, 0);
            }
        }
        else
        {
            // No division was requested, so the user's own league type from DataManager decides
            // the destination.
            if(DataManager.Instance.LEAGUETYPE != Club.LeaguelLevelType.normal)
            {
                PageManager.Instance.ShowPage(PageState.Page_Tournaments_SuperLeague, false, 0);
            }
            else
            {
                PageManager.Instance.ShowPage(PageState.Page_Tournaments_League, false, 0);
            }
        }
    }
}
