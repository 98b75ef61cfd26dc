/*
 * Gives the localized Fan League tournament name as this page's title.
 */
using I2.Loc;
using Newtonsoft.Json.Linq;
using UnityEngine;


public class FanLeague_Page : TalbeTo
{
	public override string GetPageName ()
	{
		return ScriptLocalization.Get ("Tournaments/TourneyNames/Fan League") ;
	}
}
