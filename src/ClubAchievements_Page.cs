/*
 * Builds the page title by joining the localized club and achievements strings with a dash.
 */
using EnhancedUI.EnhancedScroller;
using EnhancedUiScroller;
using I2.Loc;
using UnityEngine;

public class ClubAchievements_Page : TalbeTo 
{	
	public override string GetPageName()
	{
		return ScriptLocalization.Get("Clubs/Club") + " - " + ScriptLocalization.Get("Clubs/Achievements");
	}
}
