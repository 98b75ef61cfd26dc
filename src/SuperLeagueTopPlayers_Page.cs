using UnityEngine;
using Privelia;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

//This is the page for the Super League systel
public class SuperLeagueTopPlayers_Page : TalbeTo {
    /// <summary>
    /// The title is the Super League name and Top Players joined by a dash.
    /// </summary>
    public override string GetPageName()
    {
        return I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Super League") + " - " + I2.Loc.ScriptLocalization.Get("Players/Stats/Top Players");
    }
}
