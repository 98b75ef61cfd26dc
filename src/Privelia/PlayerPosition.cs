namespace Privelia
{
    /// <summary>
    /// The line a squad player is listed under, numbered as Player.FieldPosToInt numbers them (1
    /// forward to 4 goalkeeper). The squad list sorts higher numbers first, so keepers come before
    /// defenders, midfielders and attackers.
    /// </summary>
    public enum PlayerPosition
    {
        Attacker = 1,
        Midfielder = 2,
        Defender = 3,
        Goalkeeper = 4
    }
}
