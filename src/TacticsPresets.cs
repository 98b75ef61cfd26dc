using System;
using System.Collections.Generic;
using Privelia;
using UnityEngine;
using TacticsTools = Privelia.Tools.Tactics;

/// <summary>
/// The line-up presets of the tactics slide as TacticsPresetSelect_Modal keeps them on the device:
/// formations as comma-terminated position names ("GK,DL,DCL,...,") under each slot's
/// savedFormationName, line-ups as comma-terminated player ids under "playerSavedLineup1" to
/// "playerSavedLineup3". Formation and line-up lists run in position order (GK first, bench last),
/// as the slide builds its current ones, so entry i of a line-up plays at entry i of a formation
/// and entries 11 to 15 sit on the bench.
/// </summary>
public static class TacticsPresets
{
    /// <summary>
    /// One list per formation slot, from the device or else the slot's preset in the view (empty
    /// when it has none), then the current formation.
    /// </summary>
    public static List<List<MatchPlayer.FieldPositions>> Formations(TacticsPresetFormation[] slots, List<MatchPlayer.FieldPositions> current)
    {
        List<List<MatchPlayer.FieldPositions>> formations = new List<List<MatchPlayer.FieldPositions>>();
        foreach (TacticsPresetFormation slot in slots)
        {
            List<MatchPlayer.FieldPositions> formation = new List<MatchPlayer.FieldPositions>();
            foreach (string position in PlayerPrefs.GetString(slot.savedFormationName, slot.savedFormation).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                formation.Add((MatchPlayer.FieldPositions)Enum.Parse(typeof(MatchPlayer.FieldPositions), position));
            }
            formations.Add(formation);
        }
        formations.Add(new List<MatchPlayer.FieldPositions>(current));
        return formations;
    }

    /// <summary>
    /// The three saved line-ups (empty where none is saved), then the current line-up.
    /// </summary>
    public static List<List<long>> LineUps(List<long> current)
    {
        List<List<long>> lineUps = new List<List<long>>();
        for (int i = 1; i <= 3; i++)
        {
            List<long> lineUp = new List<long>();
            foreach (string id in PlayerPrefs.GetString("playerSavedLineup" + i).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                lineUp.Add(long.Parse(id));
            }
            lineUps.Add(lineUp);
        }
        lineUps.Add(new List<long>(current));
        return lineUps;
    }

    /// <summary>
    /// Gives each player the position of the line-up applied to the formation: entry i of the
    /// line-up to entry i of the formation, the entries after it to SUB1 to SUB5. With best, each
    /// slot in turn (the keeper first, the bench last) takes the strongest player left for it, fit
    /// players before unfit ones. Everyone else is off the field; a saved player no longer in the
    /// squad leaves his slot empty.
    /// </summary>
    public static void Apply(List<MatchPlayer> players, List<MatchPlayer.FieldPositions> formation, List<long> lineUp, bool best)
    {
        List<MatchPlayer.FieldPositions> positions = new List<MatchPlayer.FieldPositions>(formation);
        positions.AddRange(PositionConstants.BENCH_POSITIONS);
        List<MatchPlayer> chosen = new List<MatchPlayer>();
        if (best)
        {
            List<MatchPlayer> left = new List<MatchPlayer>(players);
            foreach (MatchPlayer.FieldPositions position in positions)
            {
                MatchPlayer pick = null;
                foreach (MatchPlayer p in left)
                {
                    if (pick == null || Fit(p) && !Fit(pick)
                        || Fit(p) == Fit(pick) && TacticsTools.SkillForPosition(p, position) > TacticsTools.SkillForPosition(pick, position))
                    {
                        pick = p;
                    }
                }
                left.Remove(pick);
                chosen.Add(pick);
            }
        }
        else
        {
            foreach (long id in lineUp)
            {
                chosen.Add(players.Find(p => p.id == id));
            }
        }

        foreach (MatchPlayer p in players)
        {
            p.fieldPositionEnum = MatchPlayer.FieldPositions.NONE;
            p.fieldPosition = string.Empty;
        }
        for (int i = 0; i < positions.Count && i < chosen.Count; i++)
        {
            if (chosen[i] != null)
            {
                chosen[i].fieldPositionEnum = positions[i];
                chosen[i].fieldPosition = (positions[i] + string.Empty).ToLower();
            }
        }
    }

    static bool Fit(MatchPlayer player)
    {
        return player.status == null || player.status.isFit;
    }
}
