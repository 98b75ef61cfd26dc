using I2.Loc;

/// <summary>
/// The national cup page (PageState.Page_Tournaments_Cup): one slide holding the cup bracket.
/// </summary>
public class Cup_Schedule_Page : TalbeTo
{
    public override string GetPageName()
    {
        return ScriptLocalization.Get("Tournaments/TourneyNames/Cup");
    }
}
