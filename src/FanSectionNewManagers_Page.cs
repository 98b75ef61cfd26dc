/*
 * Names the manager-ranks page with the localized "Clubs/Manager Ranks" string.
 */
using I2.Loc;

public class FanSectionNewManagers_Page : TalbeTo
{

	public override string GetPageName()
	{
		return ScriptLocalization.Get("Clubs/Manager Ranks");
	}
}
