/*
 * Club hub page that reports the localized club title as its name.
 */
using I2.Loc;

public class ClubOwnHub_Page : TalbeTo
{
    public override string GetPageName()
    {
        return ScriptLocalization.Get("Clubs/Club");
    }
}
