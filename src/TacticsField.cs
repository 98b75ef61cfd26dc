using System;
using System.Collections.Generic;
using Privelia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TacticsTools = Privelia.Tools.Tactics;

/// <summary>
/// The pitch and bench of the tactics screens: the tactics slide (saved line-up) and the live
/// tactics modal (a running match, on cloned players). It places players in their boxes, moves
/// and swaps them, colours the boxes by how well the picked player fits, lays the rows out by
/// mentality and reports every change: OnFieldChange after any change, OnPlayerChange (live only)
/// with the two players involved. Outside a live match each change is saved to the server at once.
/// </summary>
public class TacticsField : MonoBehaviour
{
    [Header("Parent")]
    public Tactics_Slide parentSlide;

    [Header("Public Values")]
    public TacticsPlayerBox playerBoxPrefab;
    public PlayerPositionChart playerPositionChart;
    public List<FieldPositionBox> fieldPositions = new List<FieldPositionBox>();

    [Header("Forwards")]
    public RectTransform row_Forewards;
    public FieldPositionBox FCL;
    public FieldPositionBox FC;
    public FieldPositionBox FCR;

    [Header("OffensiveMids")]
    public RectTransform row_OffensiveMids;
    public RectTransform row_OffensiveMids_Center;
    public FieldPositionBox OML;
    public FieldPositionBox OMCL;
    public FieldPositionBox OMCR;
    public FieldPositionBox OMR;

    [Header("Midfielders")]
    public RectTransform row_Midfielders;
    public RectTransform row_Midfielders_Center;
    public FieldPositionBox ML;
    public FieldPositionBox MCL;
    public FieldPositionBox MC;
    public FieldPositionBox MCR;
    public FieldPositionBox MR;

    [Header("DefensiveMids")]
    public RectTransform row_DefensiveMids;
    public RectTransform row_DefensiveMids_Center;
    public FieldPositionBox DML;
    public FieldPositionBox DMCL;
    public FieldPositionBox DMCR;
    public FieldPositionBox DMR;

    [Header("Defenders")]
    public RectTransform row_Defenders;
    public RectTransform row_Defenders_Center;
    public FieldPositionBox DL;
    public FieldPositionBox DCL;
    public FieldPositionBox DC;
    public FieldPositionBox DCR;
    public FieldPositionBox DR;

    [Header("Goalkeeper")]
    public RectTransform row_Goalkeeper;
    public FieldPositionBox GK;

    [Header("Bench")]
    public FieldPositionBox SUB1;
    public FieldPositionBox SUB2;
    public FieldPositionBox SUB3;
    public FieldPositionBox SUB4;
    public FieldPositionBox SUB5;

    [Header("Strength")]
    public TextMeshProUGUI strengthChangeLabel;

    [Header("Tutorial")]
    public GameObject transferTutorialArrow;

    public Action OnFieldChange;
    public Action<MatchPlayer, MatchPlayer> OnPlayerChange;
    public Action<FieldPositionBox> OnPositionClickedOnField;

    private const float ROW_HEIGHT = 104f;
    // Extra height of the goalkeeper row and shift of the centre slots per mentality 1 to 7, in
    // Tools.Tactics.STANCE_STEP units (the rows themselves move by Tools.Tactics.StanceShift).
    private static readonly int[] GOALKEEPER_ROW_STEPS = { 0, 1, 2, 2, 2, 3, 4 };
    private static readonly int[] CENTER_STEPS = { 0, 0, 0, 0, -2, -3, -6 };

    private List<MatchPlayer> _players = new List<MatchPlayer>();
    private bool _liveMatch;
    private bool _boxesSet;
    private Vector3 _strengthLabelRest;
    private bool _strengthLabelRestStored;

    #region Field setup

    /// <summary>
    /// Puts every player holding a pitch or bench slot into that slot's box: at most eleven on the
    /// pitch and one per box. A player left over, or holding no slot, is off the field; a left
    /// over player also loses the slot. Finishes with OnFieldChange, so the screen gets its
    /// starting strength. liveMatch marks the live tactics of a running match: nothing is saved,
    /// changes go to OnPlayerChange and the boxes show no injury or card icons.
    /// </summary>
    public void InitField(List<MatchPlayer> playersList, bool liveMatch = false)
    {
        _players = playersList ?? new List<MatchPlayer>();
        _liveMatch = liveMatch;

        if (!_boxesSet)
        {
            SetFieldBoxPositions();
            AddBoxesToList();
            _boxesSet = true;
        }

        foreach (FieldPositionBox box in fieldPositions)
        {
            ClearBox(box);
        }

        int starters = 0;
        foreach (MatchPlayer player in _players)
        {
            MatchPlayer.FieldPositions position = player.fieldPositionEnum;
            bool pitch = TacticsTools.IsPitchPosition(position);
            bool bench = TacticsTools.IsBenchPosition(position);
            FieldPositionBox box = null;
            if ((pitch && starters < PositionConstants.MAX_STARTERS) || bench)
            {
                box = fieldPositions.Find(b => b.GetBoxPosition() == position && !b.boxSet);
            }

            if (box != null)
            {
                PlaceInBox(box, player);
                if (pitch)
                {
                    starters++;
                }
            }
            else
            {
                player.onField = false;
                if (pitch || bench)
                {
                    player.fieldPositionEnum = MatchPlayer.FieldPositions.NONE;
                    player.fieldPosition = string.Empty;
                }
            }
        }

        foreach (FieldPositionBox box in fieldPositions)
        {
            AddButtonClick(box);
        }

        SetMidAndDefSpacing();

        if (OnFieldChange != null)
        {
            OnFieldChange();
        }
    }

    void SetFieldBoxPositions()
    {
        FCL.SetBoxPosition(MatchPlayer.FieldPositions.FCL);
        FC.SetBoxPosition(MatchPlayer.FieldPositions.FC);
        FCR.SetBoxPosition(MatchPlayer.FieldPositions.FCR);

        OML.SetBoxPosition(MatchPlayer.FieldPositions.OML);
        OMCL.SetBoxPosition(MatchPlayer.FieldPositions.OMCL);
        OMCR.SetBoxPosition(MatchPlayer.FieldPositions.OMCR);
        OMR.SetBoxPosition(MatchPlayer.FieldPositions.OMR);

        ML.SetBoxPosition(MatchPlayer.FieldPositions.ML);
        MCL.SetBoxPosition(MatchPlayer.FieldPositions.MCL);
        MC.SetBoxPosition(MatchPlayer.FieldPositions.MC);
        MCR.SetBoxPosition(MatchPlayer.FieldPositions.MCR);
        MR.SetBoxPosition(MatchPlayer.FieldPositions.MR);

        DML.SetBoxPosition(MatchPlayer.FieldPositions.DML);
        DMCL.SetBoxPosition(MatchPlayer.FieldPositions.DMCL);
        DMCR.SetBoxPosition(MatchPlayer.FieldPositions.DMCR);
        DMR.SetBoxPosition(MatchPlayer.FieldPositions.DMR);

        DL.SetBoxPosition(MatchPlayer.FieldPositions.DL);
        DCL.SetBoxPosition(MatchPlayer.FieldPositions.DCL);
        DC.SetBoxPosition(MatchPlayer.FieldPositions.DC);
        DCR.SetBoxPosition(MatchPlayer.FieldPositions.DCR);
        DR.SetBoxPosition(MatchPlayer.FieldPositions.DR);

        GK.SetBoxPosition(MatchPlayer.FieldPositions.GK);

        SUB1.SetBoxPosition(MatchPlayer.FieldPositions.SUB1);
        SUB2.SetBoxPosition(MatchPlayer.FieldPositions.SUB2);
        SUB3.SetBoxPosition(MatchPlayer.FieldPositions.SUB3);
        SUB4.SetBoxPosition(MatchPlayer.FieldPositions.SUB4);
        SUB5.SetBoxPosition(MatchPlayer.FieldPositions.SUB5);
    }

    /// <summary>
    /// Every box, pitch and bench, goes through fieldPositions: lookups, clicks, colours and the
    /// screens' show and hide loops.
    /// </summary>
    void AddBoxesToList()
    {
        fieldPositions.Clear();
        fieldPositions.AddRange(new FieldPositionBox[]
        {
            FCL, FC, FCR,
            OML, OMCL, OMCR, OMR,
            ML, MCL, MC, MCR, MR,
            DML, DMCL, DMCR, DMR,
            DL, DCL, DC, DCR, DR,
            GK,
            SUB1, SUB2, SUB3, SUB4, SUB5
        });
    }

    /// <summary>
    /// A tap on a box goes to the screen, which decides between picking and dropping. Listeners
    /// are replaced, so a second InitField does not add a second one.
    /// </summary>
    void AddButtonClick(FieldPositionBox box)
    {
        Button button = box.GetComponent<Button>();
        if (button == null)
        {
            return;
        }
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            if (OnPositionClickedOnField != null)
            {
                OnPositionClickedOnField(box);
            }
        });
    }

    #endregion

    #region Placing players

    /// <summary>
    /// Puts the player into the box. A player already in another box leaves it; whoever sat in
    /// the target box takes the player's old box (a swap), or leaves the field when the player came
    /// from the list. A player from the list or bench cannot become a twelfth starter on an empty
    /// pitch box. Dropping a player on their own box changes nothing. initField only places the
    /// player, as InitField does.
    /// </summary>
    public void SetPlayerFieldBox(FieldPositionBox fieldBox, MatchPlayer player, bool initField = false, bool liveMatch = false)
    {
        if (fieldBox == null || player == null)
        {
            return;
        }
        if (initField)
        {
            PlaceInBox(fieldBox, player);
            return;
        }

        FieldPositionBox fromBox = FindBoxOfPlayer(player);
        if (fromBox == fieldBox)
        {
            return;
        }

        MatchPlayer occupant = fieldBox.playerbox != null ? fieldBox.playerbox.player : null;
        bool joinsPitch = TacticsTools.IsPitchPosition(fieldBox.GetBoxPosition()) && (fromBox == null || !TacticsTools.IsPitchPosition(fromBox.GetBoxPosition()));
        if (occupant == null && joinsPitch && CountStarters() >= PositionConstants.MAX_STARTERS)
        {
            return;
        }

        ClearBox(fieldBox);
        if (fromBox != null)
        {
            ClearBox(fromBox);
        }
        if (occupant != null)
        {
            if (fromBox != null)
            {
                PlaceInBox(fromBox, occupant);
            }
            else
            {
                TakeOffField(occupant);
            }
        }
        PlaceInBox(fieldBox, player);
        SetMidAndDefSpacing();

        if (liveMatch || _liveMatch)
        {
            // Raised after the move, so each player's position is the new one: a player now on
            // the bench is the one who went off.
            if (OnPlayerChange != null)
            {
                OnPlayerChange(player, occupant);
            }
        }
        else
        {
            SaveLineup();
        }

        if (OnFieldChange != null)
        {
            OnFieldChange();
        }
    }

    /// <summary>
    /// Takes the player off the pitch or bench back to the squad list.
    /// </summary>
    public void RemovePlayerFromField(MatchPlayer player)
    {
        if (player == null)
        {
            return;
        }
        FieldPositionBox box = FindBoxOfPlayer(player);
        if (box != null)
        {
            MatchPlayer boxPlayer = box.playerbox.player;
            ClearBox(box);
            TakeOffField(boxPlayer);
        }
        TakeOffField(player);
        SetMidAndDefSpacing();

        if (!_liveMatch)
        {
            SaveLineup();
        }

        if (OnFieldChange != null)
        {
            OnFieldChange();
        }
    }

    /// <summary>
    /// The player box is made once per placement and sized as on the match field. The player's
    /// position becomes the box's, its text the enum name in lower case ("dcl").
    /// </summary>
    void PlaceInBox(FieldPositionBox fieldBox, MatchPlayer player)
    {
        TacticsPlayerBox newPlayerBox = Instantiate(playerBoxPrefab);
        newPlayerBox.transform.SetParent(fieldBox.transform);
        newPlayerBox.transform.localScale = new Vector3(0.53f, 0.53f, 0.53f);
        newPlayerBox.transform.localPosition = new Vector3(0, 10, 0);
        newPlayerBox.gameObject.SetActive(true);

        player.onField = true;
        player.fieldPositionEnum = fieldBox.GetBoxPosition();
        player.fieldPosition = (fieldBox.GetBoxPosition() + string.Empty).ToLower();
        newPlayerBox.SetPlayerBox(player, _liveMatch);

        fieldBox.playerbox = newPlayerBox;
        fieldBox.boxSet = true;
        fieldBox.gameObject.SetActive(true);
    }

    void ClearBox(FieldPositionBox box)
    {
        if (box.playerbox != null)
        {
            box.playerbox.transform.SetParent(null);
            Destroy(box.playerbox.gameObject);
        }
        box.playerbox = null;
        box.boxSet = false;
    }

    void TakeOffField(MatchPlayer player)
    {
        player.onField = false;
        player.fieldPositionEnum = MatchPlayer.FieldPositions.NONE;
        player.fieldPosition = string.Empty;
    }

    FieldPositionBox FindBoxOfPlayer(MatchPlayer player)
    {
        return fieldPositions.Find(b => b.playerbox != null && b.playerbox.player != null && b.playerbox.player.id == player.id);
    }

    int CountStarters()
    {
        int starters = 0;
        foreach (FieldPositionBox box in fieldPositions)
        {
            if (box.boxSet && TacticsTools.IsPitchPosition(box.GetBoxPosition()))
            {
                starters++;
            }
        }
        return starters;
    }

    /// <summary>
    /// Saves the whole line-up as it stands: one "players[id]" field per player on the pitch or
    /// bench holding the position ("dcl", "sub1"). Players not sent are off the field.
    /// </summary>
    public void SaveLineup()
    {
        Dictionary<string, string> lineup = new Dictionary<string, string>();
        foreach (FieldPositionBox box in fieldPositions)
        {
            if (box.playerbox != null && box.playerbox.player != null)
            {
                lineup["players[" + box.playerbox.player.id + "]"] = (box.GetBoxPosition() + string.Empty).ToLower();
            }
        }
        APICallManager.Instance.Post(lineup, "tactics/set-lineup", OnLineupSaved);
    }

    void OnLineupSaved(Newtonsoft.Json.Linq.JObject data)
    {
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            AlreRix.Log("Line-up not saved: " + data["error"]);
        }
    }

    #endregion

    #region Highlights

    /// <summary>
    /// While a player is picked: the box they come from shows as selected, bench boxes keep the
    /// normal highlight and every pitch box is green where the player's type plays well, yellow
    /// where it gets by and red elsewhere.
    /// </summary>
    public void ColorForPlayerPositions(MatchPlayer player, FieldPositionBox pickedBox = null)
    {
        if (player == null)
        {
            return;
        }
        foreach (FieldPositionBox box in fieldPositions)
        {
            if (box == pickedBox)
            {
                box.SelectedCircle();
            }
            else if (box.bench)
            {
                box.NormalCircle();
            }
            else
            {
                box.ColoredCircle(PositionColor(player, box));
            }
        }
    }

    public void ColorAllHighlightsNormal()
    {
        foreach (FieldPositionBox box in fieldPositions)
        {
            box.NormalCircle();
        }
    }

    /// <summary>
    /// The position chart decides when it has an entry for the player's type. Without one the
    /// player's line decides: their own line is green, the next line yellow (defence and midfield,
    /// midfield and attack), the rest red; a goalkeeper fits only in goal.
    /// </summary>
    Color PositionColor(MatchPlayer player, FieldPositionBox box)
    {
        ColorConfig colors = ConfigManager.Instance.colorConfig;
        if (playerPositionChart != null && playerPositionChart.ChartOverPlayerTypes != null)
        {
            PlayerChartType chart = playerPositionChart.GetChartsForType(player.type_int);
            bool hasChart = chart.greenPositions != null && chart.yellowPositions != null
                && (chart.greenPositions.Count > 0 || chart.yellowPositions.Count > 0);
            if (hasChart)
            {
                if (chart.greenPositions.Contains(box.GetBoxPosition()))
                {
                    return colors.greenPositionColor;
                }
                if (chart.yellowPositions.Contains(box.GetBoxPosition()))
                {
                    return colors.yellowPositionColor;
                }
                return colors.redPositionColor;
            }
        }

        PlayerPosition playerLine = TacticsTools.LineOfPlayerType(player.type_int);
        PlayerPosition boxLine = TacticsTools.LineOfPosition(box.GetBoxPosition());
        if (playerLine == boxLine)
        {
            return colors.greenPositionColor;
        }
        if (playerLine != PlayerPosition.Goalkeeper && boxLine != PlayerPosition.Goalkeeper && Mathf.Abs((int)playerLine - (int)boxLine) == 1)
        {
            return colors.yellowPositionColor;
        }
        return colors.redPositionColor;
    }

    #endregion

    #region Strength

    /// <summary>
    /// Shows the strength change next to the total: "+20" rising in green, "-20" in red. No change
    /// shows nothing.
    /// </summary>
    public void AnimateTeamStrength(bool increased, float change)
    {
        GameObject label = strengthChangeLabel.gameObject;
        if (!_strengthLabelRestStored)
        {
            _strengthLabelRest = label.transform.localPosition;
            _strengthLabelRestStored = true;
        }

        LeanTween.cancel(label);
        label.transform.localPosition = _strengthLabelRest;
        label.transform.localScale = Vector3.one;

        if (Mathf.Approximately(change, 0f))
        {
            label.SetActive(false);
            return;
        }

        strengthChangeLabel.text = (change > 0 ? "+" : string.Empty) + change.ToString("n0");
        strengthChangeLabel.color = increased ? ConfigManager.Instance.colorConfig.greenPositionColor : ConfigManager.Instance.colorConfig.redPositionColor;
        label.SetActive(true);

        LeanTween.scale(label, Vector3.one * 1.3f, 0.4f).setEase(LeanTweenType.punch);
        LeanTween.moveLocalY(label, _strengthLabelRest.y + 30f, 1f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
        {
            label.SetActive(false);
            label.transform.localPosition = _strengthLabelRest;
        });
    }

    #endregion

    #region Layout

    /// <summary>
    /// While a player is being placed the centre spacing is 0, so all three centre slots line up;
    /// otherwise it is 30 when exactly two of the three centre slots are filled, else 0.
    /// </summary>
    public void SetMidAndDefSpacing(bool placingNew = false)
    {
        if (placingNew)
        {
            row_Midfielders_Center.GetComponent<HorizontalLayoutGroup>().spacing = 0;
            row_Defenders_Center.GetComponent<HorizontalLayoutGroup>().spacing = 0;
        }
        else
        {
            row_Midfielders_Center.GetComponent<HorizontalLayoutGroup>().spacing = FixPaddingForCenterPlayers(MCL, MC, MCR);
            row_Defenders_Center.GetComponent<HorizontalLayoutGroup>().spacing = FixPaddingForCenterPlayers(DCL, DC, DCR);
        }
    }

    int FixPaddingForCenterPlayers(FieldPositionBox cl, FieldPositionBox c, FieldPositionBox cr)
    {
        int amountSet = (cl.boxSet ? 1 : 0) + (c.boxSet ? 1 : 0) + (cr.boxSet ? 1 : 0);
        return amountSet == 2 ? 30 : 0;
    }

    /// <summary>
    /// Lays the rows out for a mentality, 1 (catenaccio) to 7 (all-out attack), as the match
    /// field does: each row is 104 high with the goalkeeper as row 0, the outfield rows move by
    /// the stance shift (the forwards less than the rest), the goalkeeper row grows and the
    /// centre slots move down inside their row on attacking stances. Other values change nothing.
    /// </summary>
    public void SetFieldStance(int stance)
    {
        if (stance < 1 || stance > 7)
        {
            return;
        }
        float forwardShift = TacticsTools.StanceShift(stance, true);
        float rowShift = TacticsTools.StanceShift(stance, false);
        float goalkeeperTop = ROW_HEIGHT + GOALKEEPER_ROW_STEPS[stance - 1] * TacticsTools.STANCE_STEP;
        float centerShift = CENTER_STEPS[stance - 1] * TacticsTools.STANCE_STEP;

        SetRowOffsets(row_Forewards, 5 * ROW_HEIGHT + forwardShift, 6 * ROW_HEIGHT + forwardShift);
        SetRowOffsets(row_OffensiveMids, 4 * ROW_HEIGHT + rowShift, 5 * ROW_HEIGHT + rowShift);
        SetRowOffsets(row_Midfielders, 3 * ROW_HEIGHT + rowShift, 4 * ROW_HEIGHT + rowShift);
        SetRowOffsets(row_DefensiveMids, 2 * ROW_HEIGHT + rowShift, 3 * ROW_HEIGHT + rowShift);
        SetRowOffsets(row_Defenders, 1 * ROW_HEIGHT + rowShift, 2 * ROW_HEIGHT + rowShift);
        SetRowOffsets(row_Goalkeeper, 0, goalkeeperTop);

        SetPositionOffsets(row_OffensiveMids_Center, -150, 150, centerShift, ROW_HEIGHT + centerShift);
        SetPositionOffsets(row_Midfielders_Center, -154, 154, centerShift, ROW_HEIGHT + centerShift);
        SetPositionOffsets(row_DefensiveMids_Center, -150, 150, centerShift, ROW_HEIGHT + centerShift);
        SetPositionOffsets(row_Defenders_Center, -154, 154, centerShift, ROW_HEIGHT + centerShift);
    }

    void SetRowOffsets(RectTransform row, float miny, float maxy)
    {
        row.offsetMax = new Vector2(280, maxy);
        row.offsetMin = new Vector2(-280, miny);
    }

    void SetPositionOffsets(RectTransform pos, float minx, float maxx, float miny, float maxy)
    {
        pos.offsetMax = new Vector2(maxx, maxy);
        pos.offsetMin = new Vector2(minx, miny);
    }

    #endregion

    #region Transfer tutorial

    /// <summary>
    /// Points the tutorial arrow at the box the new signing should take: the box of the player the
    /// transfer search replaced, or, without one on the field, the weakest starter's box (the
    /// lowest skill for their slot, the goalkeeper left out).
    /// </summary>
    public void TransferTutorialActivate()
    {
        FieldPositionBox target = null;
        Player replaced = DataManager.Instance.CURRENTTRANSFERSEARCHCOMPARISON;
        if (replaced != null)
        {
            target = fieldPositions.Find(b => b.playerbox != null && b.playerbox.player != null && b.playerbox.player.id == replaced.id);
        }
        if (target == null)
        {
            int weakest = int.MaxValue;
            foreach (FieldPositionBox box in fieldPositions)
            {
                if (box.playerbox == null || box.playerbox.player == null || box.bench || box.GetBoxPosition() == MatchPlayer.FieldPositions.GK)
                {
                    continue;
                }
                int skill = TacticsTools.SkillForPosition(box.playerbox.player, box.GetBoxPosition());
                if (skill < weakest)
                {
                    weakest = skill;
                    target = box;
                }
            }
        }
        if (target == null)
        {
            EndTransferTutorial();
            return;
        }

        LeanTween.cancel(transferTutorialArrow);
        transferTutorialArrow.SetActive(true);
        transferTutorialArrow.transform.position = target.transform.position;
        Vector3 rest = transferTutorialArrow.transform.localPosition + new Vector3(0f, 60f, 0f);
        transferTutorialArrow.transform.localPosition = rest;
        LeanTween.moveLocal(transferTutorialArrow, rest + new Vector3(0f, 20f, 0f), 0.6f).setEase(LeanTweenType.easeInQuad).setLoopPingPong(-1);
    }

    public void EndTransferTutorial()
    {
        LeanTween.cancel(transferTutorialArrow);
        transferTutorialArrow.SetActive(false);
    }

    #endregion
}
