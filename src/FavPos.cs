/*
 * Shows a player's favoured field position as a short label on a background tinted by position
 * group. SetFavPos turns the enum into its name and GetString shortens that name. The enum's
 * numeric value alone picks one of five hex colours through UtilityFunctions.HexToColor.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Privelia;

public class FavPos : MonoBehaviour
{
    public Image image_Background;
    public TextMeshProUGUI text_PlayerPosition;

    public void SetFavPos(MatchPlayer.FieldPositions position)
    {
        text_PlayerPosition.text = GetString(position.ToString());

        // Colours are banded by integer value: 2–6, 7–21, 22–24 and 25–29 each get their own
        // colour, while 0, 1, negatives and 30 or more all fall to the last branch.
        if ((int)position > 1 && (int)position < 7)
        {
            image_Background.color = UtilityFunctions.HexToColor("29abe2");
        }
        else if ((int)position > 6 && (int)position < 22)
        {
            image_Background.color = UtilityFunctions.HexToColor("f7931e");
        }
        else if ((int)position > 21 && (int)position < 25)
        {
            image_Background.color = UtilityFunctions.HexToColor("c1272d");
        }
        else if ((int)position > 24 && (int)position < 30)
        {
            image_Background.color = UtilityFunctions.HexToColor("606060");
        }
        else
        {
            image_Background.color = UtilityFunctions.HexToColor("93278f");
        }
    }

    private string GetString(string position)
    {
        if (position == null)
        {
            return string.Empty;
        }
        // Order matters here: a name containing both "SUB" and "F" returns "SUB", and the "F" test
        // runs before "GK", so any name with an F never reaches the GK check.
        if (position.Contains("SUB"))
            return "SUB";
        if (position.Contains("F"))
            return "F";
        if (position.Contains("GK"))
            return "GK";
        // Any four-character name drops every L, or every R if it has no L; Replace removes all
        // occurrences, not just one.
        if (position.Length == 4)
        {
            if (position.Contains("L"))
            {
                position = position.Replace("L", string.Empty);
                return position;
            }
            else if (position.Contains("R"))
            {
                position = position.Replace("R", string.Empty);
                return position;
            }
            else
                return position;
        }
        // Names of other lengths that contain "DC" or "MC" are stripped of L or R the same way;
        // anything else is returned unchanged.
        if (position.Contains("DC"))
        {
            if (position.Contains("L"))
            {
                position = position.Replace("L", string.Empty);
                return position;
            }
            else if (position.Contains("R"))
            {
                position = position.Replace("R", string.Empty);
                return position;
            }
            else
                return position;
        }
        else if (position.Contains("MC"))
        {
            if (position.Contains("L"))
            {
                position = position.Replace("L", string.Empty);
                return position;
            }
            else if (position.Contains("R"))
            {
                position = position.Replace("R", string.Empty);
                return position;
            }
            else
                return position;
        }
        return position;
    }
}
