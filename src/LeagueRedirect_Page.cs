/*
 * A page type deriving from TalbeTo that reports an empty page name.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeagueRedirect_Page : TalbeTo {

	public override string GetPageName() {
		return string.Empty;
	}
}
