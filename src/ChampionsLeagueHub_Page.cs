/*
 * A page whose name is empty and which adds nothing else.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChampionsLeagueHub_Page : TalbeTo
{
    public override string GetPageName()
    {
        return string.Empty;
    }
}
