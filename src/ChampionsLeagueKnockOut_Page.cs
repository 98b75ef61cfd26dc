/*
 * A page that only reports its name as "Champions League".
 */
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChampionsLeagueKnockOut_Page : TalbeTo
{
    public override string GetPageName()
    {
        return "Champions League";
    }
}
