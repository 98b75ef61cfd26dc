using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;

/// <summary>
/// Localized texts for values the server sends as codes or numbers: countries, achievements,
/// staff, tactics and fan section quests; and the list of languages the game offers.
/// </summary>
public static class LocalizeHelper
{
    /// <summary>
    /// A two-letter country code, e.g. "gb", looked up as "Misc/Countries/gb".
    /// </summary>
    public static string CountryName(string countryCode)
    {
        if (string.IsNullOrEmpty(countryCode))
        {
            return string.Empty;
        }
        return ScriptLocalization.Get("Misc/Countries/" + countryCode.Trim().ToLowerInvariant());
    }

    /// <summary>
    /// The achievement's title, "Clubs/Achievements/" plus its type, e.g. "tikitaka".
    /// </summary>
    public static string AchievementsTitle(string achievementType)
    {
        return ScriptLocalization.Get("Clubs/Achievements/" + achievementType);
    }

    /// <summary>
    /// The achievement's description, "Clubs/Achievements/" plus its type plus "_desc".
    /// </summary>
    public static string AchievementsDescription(string achievementType)
    {
        return ScriptLocalization.Get("Clubs/Achievements/" + achievementType + "_desc");
    }

    /// <summary>
    /// The staff member's job title; NONE has no title.
    /// </summary>
    public static string StaffTitle(PersonnelTypes personnelType)
    {
        switch (personnelType)
        {
            case PersonnelTypes.PRESIDENT:
                return ScriptLocalization.Get("Staff/Stafftitle/president");
            case PersonnelTypes.SPORTING_DIRECTOR:
                return ScriptLocalization.Get("Staff/Stafftitle/sporting");
            case PersonnelTypes.FINANCIAL_DIRECTOR:
                return ScriptLocalization.Get("Staff/Stafftitle/financial");
            case PersonnelTypes.ASSISTANT_MANAGER:
                return ScriptLocalization.Get("Staff/Stafftitle/assman");
            case PersonnelTypes.PHYSIO:
                return ScriptLocalization.Get("Staff/Stafftitle/physio");
            case PersonnelTypes.STADIUM_MANAGER:
                return ScriptLocalization.Get("Staff/Stafftitle/stadiumman");
            case PersonnelTypes.YOUTH_ACADEMY_COACH:
                return ScriptLocalization.Get("Staff/Stafftitle/youthcoach");
            case PersonnelTypes.SECRETARY:
                return ScriptLocalization.Get("Staff/Stafftitle/secretary");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// As above for the server's personnel_type number (1 to 8).
    /// </summary>
    public static string StaffTitle(int personnelType)
    {
        return StaffTitle((PersonnelTypes)personnelType);
    }

    /// <summary>
    /// Attacking style 1 to 6: balanced, wings, through balls, direct, long balls, short passing.
    /// Any other value reads as balanced, as on the match field.
    /// </summary>
    public static string AttackingStyle(int attackingStyle)
    {
        switch (attackingStyle)
        {
            case 2:
                return ScriptLocalization.Get("Matches/AttackStyle/Wing");
            case 3:
                return ScriptLocalization.Get("Matches/AttackStyle/ThroughBalls");
            case 4:
                return ScriptLocalization.Get("Matches/AttackStyle/Direct");
            case 5:
                return ScriptLocalization.Get("Matches/AttackStyle/LongBalls");
            case 6:
                return ScriptLocalization.Get("Matches/AttackStyle/Shortpassing");
            default:
                return ScriptLocalization.Get("Matches/Balanced");
        }
    }

    /// <summary>
    /// Attack focus 1 to 4: balanced, left, central, right. Any other value reads as balanced.
    /// </summary>
    public static string FocusSide(int focusSide)
    {
        switch (focusSide)
        {
            case 2:
                return ScriptLocalization.Get("Matches/FocusSide/Left");
            case 3:
                return ScriptLocalization.Get("Matches/FocusSide/Central");
            case 4:
                return ScriptLocalization.Get("Matches/FocusSide/Right");
            default:
                return ScriptLocalization.Get("Matches/Balanced");
        }
    }

    /// <summary>
    /// Mentality 1 to 7, the stances of the tactics slider from catenaccio (1) to all-out attack
    /// (7); any other value reads as normal.
    /// </summary>
    public static string Mentality(int mentality)
    {
        switch (mentality)
        {
            case 1:
                return ScriptLocalization.Get("Matches/Mentality/Catenaccio");
            case 2:
                return ScriptLocalization.Get("Matches/Mentality/Defensive");
            case 3:
                return ScriptLocalization.Get("Matches/Mentality/SlightlyDefensive");
            case 5:
                return ScriptLocalization.Get("Matches/Mentality/SlightlyAttacking");
            case 6:
                return ScriptLocalization.Get("Matches/Mentality/Attacking");
            case 7:
                return ScriptLocalization.Get("Matches/Mentality/AllOutAttack");
            default:
                return ScriptLocalization.Get("Matches/Mentality/Normal");
        }
    }

    /// <summary>
    /// The text of a fan section quest, "Clubs/FanSection/Quests/" plus the quest type. Its
    /// placeholders are filled in by the caller from the quest's "replace" values.
    /// </summary>
    public static string FanSectionQuestDescription(string questType)
    {
        return ScriptLocalization.Get("Clubs/FanSection/Quests/" + questType);
    }

    /// <summary>
    /// A language the game offers, as user/get-languages and the settings list it: suffix is the
    /// code the server and DataManager.LANGUAGE use ("en-GB"), name the name shown, nameUnity the
    /// I2 language name and country the flag sprite's name.
    /// </summary>
    public class Language
    {
        public string suffix;
        public string name;
        public string nameUnity;
        public string country;

        /// <summary>
        /// Reads an array of {"suffix", "name", "name_unity", "country"} objects. A language
        /// without name_unity uses its name, and one without country takes the last two letters
        /// of its suffix ("en-GB" gives "gb"). Entries without a suffix are skipped.
        /// </summary>
        public static List<Language> CreateList(JToken token)
        {
            List<Language> languages = new List<Language>();
            if (!JsonUtilityFunctions.CheckIfJTokenExists(token))
            {
                return languages;
            }

            foreach (JToken entry in token.Children())
            {
                JToken item = entry is JProperty ? ((JProperty)entry).Value : entry;
                if (item.Type != JTokenType.Object || !JsonUtilityFunctions.CheckIfJTokenExists(item["suffix"]))
                {
                    continue;
                }

                Language language = new Language();
                language.suffix = item["suffix"].ToObject<string>();
                language.name = JsonUtilityFunctions.CheckIfJTokenExists(item["name"]) ? item["name"].ToObject<string>() : language.suffix;
                language.nameUnity = JsonUtilityFunctions.CheckIfJTokenExists(item["name_unity"]) ? item["name_unity"].ToObject<string>() : language.name;
                if (JsonUtilityFunctions.CheckIfJTokenExists(item["country"]))
                {
                    language.country = item["country"].ToObject<string>();
                }
                else
                {
                    string suffix = language.suffix.ToLowerInvariant();
                    language.country = suffix.Length > 2 ? suffix.Substring(suffix.Length - 2) : suffix;
                }
                languages.Add(language);
            }
            return languages;
        }

        public override string ToString()
        {
            return suffix + " (" + name + ")";
        }
    }
}
