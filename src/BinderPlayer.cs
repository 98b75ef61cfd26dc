/*
 * Wraps a Player so that sorting puts higher field position numbers first and breaks ties by
 * higher best quality value.
 */
using UnityEngine;
using Privelia;

public class BinderPlayer : System.IComparable<BinderPlayer>
{
    public Player player;


    /// <summary>
    /// Compares field positions, then best quality values. 
    /// </summary>

    public int CompareTo(BinderPlayer other)
    {

        // Returning 1 when this position number is lower gives descending order, so positions 3
        // and 1 sort as 3 first.
        if(player.FieldPosToInt() < other.player.FieldPosToInt()){
            return 1;
        }
        else if(player.FieldPosToInt() > other.player.FieldPosToInt()){
            return -1;
        }
        else{
            if(player.GetBestQualityVal() < other.player.GetBestQualityVal()){
                return 1;
            }
            else if(player.GetBestQualityVal() > other.player.GetBestQualityVal()){
                return -1;
            }
            else{
                return 0;
            }
        }
    }
}
