/*
 * Fills one scorer-list row: SetRow records goals with the red-card icon hidden, and
 * SetAsRedCardRow shows a red-card entry without the ball icon.
 */
using UnityEngine;
using UnityEngine.UI;
using Privelia;
using TMPro;

public class PlayerScoredRow : MonoBehaviour
{
    public TextMeshProUGUI playerName;
    public TextMeshProUGUI gameMinute;
    public UnityEngine.UI.Image ball;
    public UnityEngine.UI.Image redCard;
    public long playerId;

    public void SetRow(Privelia.Match.Clubs lineups, MatchReport.Shot goal, int min)
    {
        redCard.gameObject.SetActive(false);

        // The name lookup runs only when the scorer changes, so repeat goals by the same player
        // just add minutes.
        if (playerId != goal.player)
        {
            playerId = goal.player;
            playerName.text = lineups.FindPlayer(goal.player).name.lastName;
        }
        string start = min.ToString();
        string sep = string.Empty;
        if (gameMinute.text != string.Empty)
        {
            sep = ",";
        }
        // Later minutes are appended with commas, e.g. "12'" followed by minute 40 gives
        // "12',40'".
        if (sep == string.Empty)
        {
            gameMinute.text = start + "'";
        }
        else
        {
            gameMinute.text = gameMinute.text + sep + start + "'";
        }
    }

    public void SetAsRedCardRow(string name, int min)
    {
        ball.gameObject.SetActive(false);
        playerName.text = name;
        // The minute shown is one more than the one passed in: min 44 displays "45'".
        gameMinute.text = min + 1 + "'";
    }
}
