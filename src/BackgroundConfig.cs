/// <summary>
/// The backdrops a page can ask for; a page's TalbeTo and its PageConfig entry name one.
/// </summary>
public class BackgroundConfig
{
    public enum Backgrounds
    {
        Default
    }
}
