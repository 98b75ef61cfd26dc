/*
 * Holds one formation slot's dot image, filled flag, player index and field position.
 */
using UnityEngine;
using Privelia;
using UnityEngine.UI;

public class TacticsFormationPlayer : MonoBehaviour
{
    public Image playerDot;
    public bool playerSet = false;
    public int playerIndex = 0;
    public MatchPlayer.FieldPositions playerPosition = MatchPlayer.FieldPositions.NONE;
}
