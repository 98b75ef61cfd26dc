/// <summary>
/// Page whose title is the localized ladder-match tournament name.
/// </summary>
public class LadderMatch_Page : TalbeTo
{
    public override string GetPageName()
    {
        return I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Ladder Match");
    }
}
