/*
 * Fan section page. Its title is the localized fan section label with the franchise's medium name
 * in the [franchise] placeholder. It also defines key-name constants for sorting, franchise id and
 * club name.
 */
using I2.Loc;

public class FanSection_Page : TalbeTo
{
	public const string OPTS_RANK_SORT                 = "sort_type";
	public const string OPTS_FRANCHISE_ID              = "franchise_id";
	public const string OPTS_CLUB_NAME                 = "club_name";
	
	public override string GetPageName ()
	{
		string label = ScriptLocalization.Get ("Clubs/FanSection/[franchise] Fan Section");
		label = label.Replace ("[franchise]", DataManager.Instance.FRANCHISENAMEMED + "");
		return label;
	}
}
