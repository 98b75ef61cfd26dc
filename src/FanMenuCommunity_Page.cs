/*
 * Gives the localized Community label as this page's title.
 */
using I2.Loc;
using Newtonsoft.Json.Linq;
using UnityEngine;


public class FanMenuCommunity_Page : TalbeTo
{
	public override string GetPageName ()
	{
		string label = ScriptLocalization.Get ("Clubs/FanSection/Community");
		return label;
	}
}
