/// <summary>
/// Substep of an analytics tutorial event; a single finished step is sent as substep 10.
/// </summary>
public enum TutorialState
{
    COMPLETED = 10
}
