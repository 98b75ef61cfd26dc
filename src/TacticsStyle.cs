/*
 * Lets the user cycle the team's attacking style through the values 1 to 6 with left and right
 * buttons. Each change updates a label, the matching indicator sprite and attack-arrow image, and
 * posts the new value to the server. InitStyle must run first, because it seeds the current index
 * from a Tactics object and wires the buttons. The nested Tactics class and its static parsers
 * build that object from a JSON token, copying only the keys that are present.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TacticsStyle : MonoBehaviour
{
    [Header("Texts")]
    public TMPro.TextMeshProUGUI text_Style;

    [Header("Attack Arrows")]
    public Image[] image_Attacks;


    [Header("Buttons")]
    public MainButton button_Left;
    public MainButton button_Right;


    [Header("Indicators")]
    public Image[] indicators;


    [Header("Sprites")]
    public Sprite indicatorOn;
    public Sprite indicatorOff;

    /// <summary>
    /// Current style, kept in the range 1 to 6 by ChangeStyle. InitStyle takes it straight from the
    /// loaded tactics without a range check.
    /// </summary>
    private int _currentStyleIndex;

    public void InitStyle(Tactics tactics)
    {
        _currentStyleIndex = tactics.playingStyle;
        SetStyleIndicator(_currentStyleIndex);
        text_Style.text = LocalizeHelper.AttackingStyle(tactics.playingStyle);

        button_Left.ButtonClick = () => { ChangeStyle(-1); };
        button_Right.ButtonClick = () => { ChangeStyle(1); };
    }

    /// <summary>
    /// Wraps around at both ends: from 6 with increment 1 the index becomes 7 and resets to 1, and
    /// from 1 with increment -1 it becomes 0 and resets to 6. Each click plays a sound, refreshes
    /// the UI and posts the new value.
    /// </summary>
    public void ChangeStyle(int increment)
    {
        SoundManager.Instance.soundConfig.tacticsChangeToAttackStyle.Play();
        _currentStyleIndex += increment;
        if (_currentStyleIndex > 6)
        {
            _currentStyleIndex = 1;
        }

        if (_currentStyleIndex < 1)
        {
            _currentStyleIndex = 6;
        }

        SetStyleIndicator(_currentStyleIndex);
        text_Style.text = LocalizeHelper.AttackingStyle(_currentStyleIndex);

        SavePlayingStyle(_currentStyleIndex);
    }

    /// <summary>
    /// Styles are 1-based while the arrays are 0-based, so style 3 lights indicators[2] and shows
    /// image_Attacks[2]. The loop length comes from image_Attacks, so indicators needs at least as
    /// many entries.
    /// </summary>
    private void SetStyleIndicator(int style)
    {
        style--;
        for (int i = 0; i < image_Attacks.Length; i++)
        {
            indicators[i].sprite = indicatorOff;
            if (i == style)
            {
                indicators[i].sprite = indicatorOn;
            }

            image_Attacks[i].gameObject.SetActive(false);
            if (i == style)
            {
                image_Attacks[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Sends the index as a string under attacking_style. The response goes to SetStyleSuccess,
    /// which does nothing with it.
    /// </summary>
    private void SavePlayingStyle(int index)
    {
        var filter = new Dictionary<string, string>();
        filter["attacking_style"] = index + "";
        APICallManager.Instance.Post(filter, "tactics/set-attacking-style", SetStyleSuccess);
    }
    private void SetStyleSuccess(JObject data)
    {
    }


    #region Tactics Class 
    public static Tactics TacticsFromToken(JToken tacticsData)
    {
        var tactics = new Tactics();

        TacticsFromJTokenConstructor(tacticsData, tactics);
        return tactics;
    }


    /// <summary>
    /// Each key is copied only when JsonUtilityFunctions reports that it exists, so absent keys
    /// keep whatever the passed object already holds. An exception stops parsing at that key and
    /// keeps the fields already set. It is logged only when Config.DEBUG is on.
    /// </summary>
    public static void TacticsFromJTokenConstructor(JToken tacticsData, Tactics tactics)
    {
        try

        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(tacticsData["mentality"]))
            {
                tactics.mentality = tacticsData["mentality"].ToObject<int>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(tacticsData["playing_style"]))
            {
                tactics.playingStyle = tacticsData["playing_style"].ToObject<int>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(tacticsData["focus_side"]))
            {
                tactics.focusSide = tacticsData["focus_side"].ToObject<int>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(tacticsData["captain"]))
            {
                tactics.captain = tacticsData["captain"].ToObject<int>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(tacticsData["corners"]))
            {
                tactics.corners = tacticsData["corners"].ToObject<int>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(tacticsData["penalty"]))
            {
                tactics.penalty = tacticsData["penalty"].ToObject<int>();
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists(tacticsData["freekick"]))
            {
                tactics.freekick = tacticsData["freekick"].ToObject<int>();
            }
           

        }
        catch (System.Exception ex)
        {
            if (Config.DEBUG)
            {
                Debug.LogError("Construct player error " + ex.StackTrace);
            }
        }

    }

    /// <summary>
    /// Parsed tactics shared by both tactics slides. Captain, corners, penalty and freekick are
    /// stored as long even though the parser reads them with ToObject&lt;int&gt;.
    /// </summary>
    public class Tactics
    {
        public int mentality { get; set; }
        public int playingStyle { get; set; }
        public int focusSide { get; set; }
        public long captain { get; set; }
        public long corners { get; set; }
        public long penalty { get; set; }
        public long freekick { get; set; }


    }
    #endregion



}
