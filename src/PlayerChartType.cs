using System;
using System.Collections.Generic;
using Privelia;

/// <summary>
/// One entry of the PlayerPositionChart asset: for a player type, the field slots where it plays
/// well (green) and where it gets by (yellow). Every other slot shows red while the player is
/// being placed.
/// </summary>
[Serializable]
public class PlayerChartType
{
    public Player.PlayerType ownType;
    public List<MatchPlayer.FieldPositions> greenPositions = new List<MatchPlayer.FieldPositions>();
    public List<MatchPlayer.FieldPositions> yellowPositions = new List<MatchPlayer.FieldPositions>();
}
