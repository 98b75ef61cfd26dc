/// <summary>
/// Tutorial part of an analytics tutorial event: part 2 is staff, tactics and the pre-match.
/// </summary>
public enum TutorialStageEnum
{
    TUTORIAL_STAGE_TWO = 2
}
