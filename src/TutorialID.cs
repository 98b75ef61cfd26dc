/// <summary>
/// Tutorial part of an analytics tutorial event: the youth academy is taught in part 3, after the
/// first match.
/// </summary>
public enum TutorialID
{
    YOUTH = 3
}
