using System.Collections.Generic;
using Privelia;
using UnityEngine;
using UnityEngine.UI;
using TacticsTools = Privelia.Tools.Tactics;

/// <summary>
/// The club's starting eleven on a small pitch on the transfer select slide. Each starter sits in
/// the box of their line-up position; tapping one selects that player on the slide. The rows
/// move with the club's mentality the same way the tactics field moves them.
/// </summary>
public class PlayersOnField : MonoBehaviour
{
    public TacticsPlayerBox playerBoxPrefab;
    /// <summary>
    /// The pitch boxes, each with its position set in the view; left empty, the boxes below this
    /// object are used.
    /// </summary>
    public List<FieldPositionBox> fieldPositions = new List<FieldPositionBox>();

    [Header("Rows")]
    public RectTransform row_Forwards;
    public RectTransform[] row_Outfield;

    [Header("Tutorial")]
    public GameObject tutorialArrow;

    private TransferSelect_Slide _slide;
    private readonly List<MatchPlayer> _starters = new List<MatchPlayer>();
    private Vector3 _forwardsRest;
    private Vector3[] _outfieldRest;
    private bool _restStored;

    /// <summary>
    /// Only players in a pitch slot (GK to FCR) are shown, at most eleven; bench players and the
    /// rest of the squad are left out, and boxes nobody fills are hidden. formationType is the
    /// club's mentality (1 to 7).
    /// </summary>
    public void InitField(List<MatchPlayer> players, TransferSelect_Slide slide, int formationType)
    {
        _slide = slide;
        if (fieldPositions.Count == 0)
        {
            fieldPositions.AddRange(GetComponentsInChildren<FieldPositionBox>(true));
        }

        ClearBoxes();
        _starters.Clear();
        foreach (MatchPlayer player in players)
        {
            if (_starters.Count >= PositionConstants.MAX_STARTERS || !TacticsTools.IsPitchPosition(player.fieldPositionEnum))
            {
                continue;
            }
            FieldPositionBox box = fieldPositions.Find(b => b.GetBoxPosition() == player.fieldPositionEnum && b.playerbox == null);
            if (box == null)
            {
                continue;
            }
            PlaceInBox(box, player);
            _starters.Add(player);
        }

        foreach (FieldPositionBox box in fieldPositions)
        {
            box.gameObject.SetActive(box.boxSet);
            if (box.boxSet)
            {
                box.positionHighlight.gameObject.SetActive(false);
            }
        }

        SetStance(formationType);
    }

    /// <summary>
    /// Points the tutorial arrow at the weakest starter (the lowest skill for their own position,
    /// the goalkeeper left out) and returns that player's id, the only one the tutorial lets the
    /// manager pick; 0 when no outfield player is on the pitch.
    /// </summary>
    public long TransferSelectTutorial()
    {
        FieldPositionBox weakestBox = null;
        int weakestSkill = int.MaxValue;
        foreach (FieldPositionBox box in fieldPositions)
        {
            if (box.playerbox == null || box.playerbox.player == null || box.GetBoxPosition() == MatchPlayer.FieldPositions.GK)
            {
                continue;
            }
            int skill = TacticsTools.SkillForPosition(box.playerbox.player, box.GetBoxPosition());
            if (skill < weakestSkill)
            {
                weakestSkill = skill;
                weakestBox = box;
            }
        }

        if (weakestBox == null)
        {
            tutorialArrow.SetActive(false);
            return 0;
        }

        tutorialArrow.SetActive(true);
        tutorialArrow.transform.position = weakestBox.transform.position;
        Vector3 arrowRest = tutorialArrow.transform.localPosition + new Vector3(0f, 60f, 0f);
        tutorialArrow.transform.localPosition = arrowRest;
        LeanTween.moveLocal(tutorialArrow, arrowRest + new Vector3(0f, 20f, 0f), 0.6f).setEase(LeanTweenType.easeInQuad).setLoopPingPong(-1);
        weakestBox.positionHighlight.gameObject.SetActive(true);
        weakestBox.NormalCircle();
        return weakestBox.playerbox.player.id;
    }

    private void PlaceInBox(FieldPositionBox box, MatchPlayer player)
    {
        TacticsPlayerBox playerBox = Instantiate(playerBoxPrefab);
        playerBox.transform.SetParent(box.transform);
        playerBox.transform.localScale = new Vector3(0.53f, 0.53f, 0.53f);
        playerBox.transform.localPosition = new Vector3(0, 10, 0);
        playerBox.gameObject.SetActive(true);
        playerBox.SetPlayerBox(player, true);
        box.playerbox = playerBox;
        box.boxSet = true;

        Button button = box.GetComponent<Button>();
        if (button != null)
        {
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => SelectBox(box));
        }
    }

    /// <summary>
    /// The tapped box is highlighted as selected and the others lose their highlight; the slide
    /// decides whether the pick counts (in the tutorial only the weakest player does).
    /// </summary>
    private void SelectBox(FieldPositionBox selected)
    {
        if (selected.playerbox == null)
        {
            return;
        }
        foreach (FieldPositionBox box in fieldPositions)
        {
            if (box == selected)
            {
                box.positionHighlight.gameObject.SetActive(true);
                box.SelectedCircle();
            }
            else if (box.boxSet)
            {
                box.positionHighlight.gameObject.SetActive(false);
            }
        }
        _slide.SelectPlayer(selected.playerbox.player);
    }

    private void ClearBoxes()
    {
        foreach (FieldPositionBox box in fieldPositions)
        {
            if (box.playerbox != null)
            {
                Destroy(box.playerbox.gameObject);
            }
            box.playerbox = null;
            box.boxSet = false;
        }
    }

    /// <summary>
    /// Rows are moved from where the view placed them, so applying another mentality does not add
    /// up.
    /// </summary>
    private void SetStance(int mentality)
    {
        if (row_Outfield == null)
        {
            row_Outfield = new RectTransform[0];
        }
        if (!_restStored)
        {
            _forwardsRest = row_Forwards.localPosition;
            _outfieldRest = new Vector3[row_Outfield.Length];
            for (int i = 0; i < row_Outfield.Length; i++)
            {
                _outfieldRest[i] = row_Outfield[i].localPosition;
            }
            _restStored = true;
        }

        row_Forwards.localPosition = _forwardsRest + new Vector3(0f, TacticsTools.StanceShift(mentality, true), 0f);
        for (int i = 0; i < row_Outfield.Length && i < _outfieldRest.Length; i++)
        {
            row_Outfield[i].localPosition = _outfieldRest[i] + new Vector3(0f, TacticsTools.StanceShift(mentality, false), 0f);
        }
    }
}
