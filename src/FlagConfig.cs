/*
 * Finds a flag sprite in flagSprites by name, either from a country ID or from a language tag cut
 * down to its last two letters.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "FlagConfig", menuName = "Trophy Slug/FlagConfig", order = 1)]
public class FlagConfig : ScriptableObject
{
    public Sprite[] flagSprites;

    /// <summary>
    /// The first exact, case-sensitive name match in array order wins; null when none matches.
    /// </summary>
    public Sprite GetFlagSprite(string countryID)
    {
        Sprite retSprite = null;
        foreach (Sprite s in flagSprites)
        {
            if (s.name == countryID)
            {
                retSprite = s;
                break;
            }
        }
        return retSprite;
    }

    public Sprite GetFlagSpriteFromLanguage(string languageID)
    {
        Sprite retSprite = null;
        // The ID is lowercased and then only its last two characters are kept: "en-GB" becomes
        // "en-gb", and Remove(0, 3) leaves "gb". A match needs a sprite named in lowercase.
        string countryCode = languageID.ToLower();
        if (languageID.Length > 2)
            countryCode = countryCode.Remove(0, languageID.Length - 2);
        Debug.Log(countryCode);
        foreach (Sprite s in flagSprites)
        {
            if (s.name == countryCode)
            {
                retSprite = s;
                break;
            }
        }
        return retSprite;
    }
}
