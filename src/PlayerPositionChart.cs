/*
 * Maps each PlayerType to a chart of field positions and answers whether a type suits a position
 * box. Both methods look the type up in ChartOverPlayerTypes the same way.
 */
using UnityEngine;
using static Privelia.Player;
using static Privelia.Tools.Tactics;

[CreateAssetMenu(fileName = "PlayerChart", menuName = "Trophy Slug/PlayerChart", order = 4)]
public class PlayerPositionChart : ScriptableObject
{
    public PlayerChartType[] ChartOverPlayerTypes;

    public PlayerChartType GetChartsForType(PlayerType type)
    {
        PlayerChartType pct = new PlayerChartType();
        pct.ownType = type;

        // The scan does not stop at a match, so if several entries share the type, the last one
        // wins. With no match, the new chart holding only ownType is returned.
        for (int i = 0; i < ChartOverPlayerTypes.Length; i++)
        {
            if (pct.ownType == ChartOverPlayerTypes[i].ownType)
                pct = ChartOverPlayerTypes[i];
        }

        return pct;
    }
    public bool PlayerFitsMatch(PlayerType type, FieldPositionBox fieldPos)
    {
        PlayerChartType pct = new PlayerChartType();

        pct.ownType = type;

        for (int i = 0; i < ChartOverPlayerTypes.Length; i++)
        {
            if (pct.ownType == ChartOverPlayerTypes[i].ownType)
                pct = ChartOverPlayerTypes[i];
        }

        // A box listed as green or yellow counts as a fit; any other box returns false.
        if (pct.greenPositions.Contains(fieldPos._boxPos))
            return true;

        if (pct.yellowPositions.Contains(fieldPos._boxPos))
            return true;

        return false;
    }
}
