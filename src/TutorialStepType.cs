/// <summary>
/// Sent in the version slot of an analytics tutorial event; the tutorial events are version 2.
/// </summary>
public enum TutorialStepType
{
    SINGLE_STEP_TUTORIAL = 2
}
