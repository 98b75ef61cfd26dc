/// <summary>
/// Sent in the version slot of the team select tutorial events; the tutorial events are version 2.
/// </summary>
public enum ClubGenerationType
{
    MANUALLY_RECONNECTED = 2
}
