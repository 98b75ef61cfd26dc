/*
 * Page titled with localized "League" and "Top Players" strings joined by a dash.
 */
using UnityEngine;
using UnityEngine.UI;

using I2.Loc;

public class LeagueTopPlayers_Page : TalbeTo {

	public override string GetPageName() {
		return ScriptLocalization.Get("Tournaments/TourneyNames/League") + " - " + ScriptLocalization.Get("Players/Stats/Top Players");
	}
}
