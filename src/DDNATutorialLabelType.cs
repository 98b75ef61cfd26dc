/// <summary>
/// Substep numbers of analytics tutorial events, passed straight as the int substep argument of
/// DeltaDNAEventHelper.SendTutorialEvent: an event that is a single step is substep 10.
/// </summary>
public static class DDNATutorialLabelType
{
    public const int Event = 10;
}
