/*
 * Gives the localized Fan Section label as this page's title.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using I2.Loc;

public class FanMenu_Page : TalbeTo
{
	public override string GetPageName ()
	{
		string label = ScriptLocalization.Get ("Clubs/FanSection/Fan Section");
		return label;
	}
}
