/*
 * Page wrapper whose only behaviour is its localized tournaments title.
 */
using I2.Loc;
using UnityEngine;
using Privelia;
using Newtonsoft.Json;

public class Tournaments_Page : TalbeTo
{
	public override string GetPageName()
	{
		return ScriptLocalization.Get ("Tournaments/Tournaments");
	}
}
