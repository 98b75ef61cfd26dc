/// <summary>
/// Names for the games this code base is built as, in the form Config.GAME is compared with.
/// </summary>
public static class TGGAME
{
    /// <summary>
    /// Pro 11, the soccer game (the other build is WSM).
    /// </summary>
    public const Config.GAMES PRIVELIA_SOCCER = Config.GAMES.PRIVELIA;
}
