/// <summary>
/// Numbers of the analytics tutorial events that are passed straight as the int arguments of
/// DeltaDNAEventHelper.SendTutorialEvent (part, step, substep, version). The first world tour
/// match is step 8 of part 3; the tutorial events are version 2.
/// </summary>
public static class TutorialManager
{
    public static class Tutorials
    {
        public const int FIRST_WORLD_TOUR_MATCH = 3;
    }

    public static class Steps
    {
        public const int FIRST_WORLD_TOUR_MATCH_PLAYED = 8;
    }

    public static class Reward
    {
        public const int FIRST_WORLD_TOUR_MATCH_PLAYED = 10;
    }

    public static class Tutorial_Status
    {
        public const int COMPLETED = 2;
    }
}
