/// <summary>
/// Step of an analytics tutorial event within its part: the first youth pull is step 4 of part 3.
/// </summary>
public enum TutorialStepCode
{
    YOUTH_PULL = 4
}
