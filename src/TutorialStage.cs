/// <summary>
/// Tutorial part sent with DeltaDNAEventHelper.SendTutorialEvent when a manager picks a club on
/// the team select pages: those pages belong to part 1, the onboarding.
/// </summary>
public enum TutorialStage
{
    COMPLETE = 1
}
