/*
 * Supplies the squad page's title from the localization key Players/Squad.
 */
using UnityEngine;

public class Squad_Page : TalbeTo
{
	public override string GetPageName() { return I2.Loc.ScriptLocalization.Get("Players/Squad"); } // "Squad"
}
