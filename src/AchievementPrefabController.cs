/*
 * Fills one achievement card from a key and its JSON data. The key is parsed into the Achievements
 * enum, and that number picks the icon sprite from the config. The owned, time_earned and group
 * values are read from the JSON, and localized texts fill the header and description. The icon is
 * then resized and tinted, and unowned cards are dimmed and greyed.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;
using System;

using I2.Loc;

public class AchievementPrefabController : MonoBehaviour
{
    /// <summary>
    /// The numeric value indexes the achievements sprite list. No member has value 1, so tikitaka
    /// uses index 2 and the later members count on from there, with totti at 23.
    /// </summary>
    public enum Achievements
    {
        fairplay,
        tikitaka = 2,
        safesecure,
        ibracadabra,
        hattrickhero,
        uprising,
        easypeasy,
        fergietime,
        stonecold,
        giantkiller,
        champion,
        mvp,
        goldenboot,
        knockoutking,
        bigear,
        clough,
        steaua,
        treble,
        catenaccio,
        buffon,
        comebackkid,
        golazo,
        totti,
dynasty = 24,
majestic = 25,
        alien = 26,
        locked = 27
    }


    public UnityEngine.UI.Image icon;
    public TMPro.TextMeshProUGUI header;
    public TMPro.TextMeshProUGUI description;
    public int group;
    public long timeEarned;
    public bool owned;

    string thisAchievement;

    int test;

    public void SetupInfo(string key, JToken value, float size = 125){



         icon.GetComponent<UnityEngine.UI.Image>().enabled = true; 
         thisAchievement = key;
        // Enum.Parse is case-sensitive and throws on a key that is not a member name.
        icon.sprite = ConfigManager.Instance.iconsConfig.achievements[(int)Enum.Parse(typeof(Achievements), key)];


        JObject achievement = value.ToObject<JObject>();


        // Keys other than these three are ignored. A field whose key is absent keeps whatever
        // value it had before this call.
        foreach (KeyValuePair<string, JToken> achievementPair in achievement){
            if(achievementPair.Key.Equals("owned")){
                owned = achievementPair.Value.ToObject<bool>();
            }
            if(achievementPair.Key.Equals("time_earned")){
                timeEarned = achievementPair.Value.ToObject<long>();
            }

            if(achievementPair.Key.Equals("group")){
                group = achievementPair.Value.ToObject<int>();
            }
        }

        header.text = LocalizeHelper.AchievementsTitle(key);
        description.text = LocalizeHelper.AchievementsDescription(key);

        icon.GetComponent<RectTransform>().sizeDelta = new Vector2(size, size);

        // Unowned icons get alpha 100 of 255, about 39 percent opacity. The owned branch does not
        // reset the text colors.
        if(owned){
             icon.color = new Color32(255, 255, 255, 255);
        }
        else {
            icon.color = new Color32(255, 255, 255, 100);
            header.color = ColorSwatches.GetTextColor(TextColorPresets.GREY);
            description.color = ColorSwatches.GetTextColor(TextColorPresets.GREY);
        }

    }
    
}
