/*
 * Stadium page that reports the localized stadium title as its name.
 */
using I2.Loc;

public class ClubOwnStadium_Page : TalbeTo
{
    public override string GetPageName()
    {
        return ScriptLocalization.Get("Clubs/Stadiums/stadium");
    }
}
