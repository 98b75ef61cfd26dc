/// <summary>
/// Tutorial step sent with the team select tutorial events: PROCEED continues step 1 that the
/// team select page starts, COMPLETED is step 12, the last step of part 1 (as the login reward
/// sends it), for a manager who already has a club.
/// </summary>
public enum StageProgress
{
    PROCEED = 1,
    COMPLETED = 12
}
