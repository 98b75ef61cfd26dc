/*
 * Drives one tactics-board position box. It records which field or bench position the box stands
 * for and restyles its highlight image in one of three modes: selected, colored or normal.
 * SetBoxPosition should run before the highlight methods, because the bench flag it sets decides
 * where the highlight is placed. When a TacticsPlayerBox is linked, each mode also recolors that
 * player's picture background through ConfigManager's color config.
 */
using UnityEngine;

public class FieldPositionBox : MonoBehaviour {
    
    public Privelia.MatchPlayer.FieldPositions _boxPos = Privelia.MatchPlayer.FieldPositions.NONE;
    
    [Header("highlight")]
    public Sprite normalHighLight;
    public Sprite selectedHighLight;
    public UnityEngine.UI.Image positionHighlight;
    
    public bool boxSet = false;
    public bool bench = false;
    public TacticsPlayerBox playerbox;

    ///<summary>
    ///Set position and substitute
    ///</summary>
    ///<param name="fieldPos"></param>
    public void SetBoxPosition(Privelia.MatchPlayer.FieldPositions fieldPos)
    {
        _boxPos = fieldPos;
        // Any of the five substitute positions SUB1 to SUB5 marks the box as a bench slot; other
        // positions leave bench as it was.
        if (fieldPos == Privelia.MatchPlayer.FieldPositions.SUB1 || fieldPos == Privelia.MatchPlayer.FieldPositions.SUB2 || 
            fieldPos == Privelia.MatchPlayer.FieldPositions.SUB3 || fieldPos == Privelia.MatchPlayer.FieldPositions.SUB4 || fieldPos == Privelia.MatchPlayer.FieldPositions.SUB5)
        {
            bench = true;
        }
    }

    /// <summary>
    /// Set position highlighted
    /// </summary>
    public void SelectedCircle()
    {
        if (playerbox != null)
        {
            // These offsets differ from the colored and normal modes, which use y 0 and -75, so
            // the selected sprite sits higher on the box.
            if (bench == true)
            {
                positionHighlight.rectTransform.localPosition = new Vector3(-2, 15, 0);
            }
            else
            {
                positionHighlight.rectTransform.localPosition = new Vector3(-1, -45, 0);
            }
            playerbox.playerPicture.SetBackgroundColor(ConfigManager.Instance.colorConfig.selectedPlayerColor);
        }

        // A white tint shows the selected sprite in its own colors; the other modes tint the
        // normal sprite instead.
        positionHighlight.color = Color.white;
        positionHighlight.sprite = selectedHighLight;

    }

    /// <summary>
    /// Set colored circle around highlights (swap, pressing, teamwork, offsides)
    /// </summary>
    /// <param name="cirlceColor"></param>
    public void ColoredCircle(Color cirlceColor)
    {
        if(bench == true)
        {
            positionHighlight.rectTransform.localPosition = new Vector3(-2, 0, 0);
        }
        else
        {
            positionHighlight.rectTransform.localPosition = new Vector3(-2, -75, 0);
        }

        if (playerbox != null)
        {           
            playerbox.playerPicture.SetBackgroundColor(ConfigManager.Instance.colorConfig.photoShootBackgroundGreen);
        }

        // Placement and background match NormalCircle; only the tint comes from the caller.
        positionHighlight.sprite = normalHighLight;
        positionHighlight.color = cirlceColor;

    }

    /// <summary>
    /// Normal Circle (recommendation, group, underdog, star player)
    /// </summary>
    public void NormalCircle()
    {
        if (bench == true)
        {
            positionHighlight.rectTransform.localPosition = new Vector3(-2, 0, 0);
        }
        else
        {
            positionHighlight.rectTransform.localPosition = new Vector3(-2, -75, 0);
        }

        if (playerbox != null)
        {
            playerbox.playerPicture.SetBackgroundColor(ConfigManager.Instance.colorConfig.photoShootBackgroundGreen);
        }

        positionHighlight.sprite = normalHighLight;
        // The orange tint is fixed here, unlike ColoredCircle, whose tint is passed in.
        positionHighlight.color = ConfigManager.Instance.colorConfig.orangePositionColor;

    }

    /// <summary>
    /// Returns field box position
    /// </summary>
    /// <returns></returns>
    public Privelia.MatchPlayer.FieldPositions GetBoxPosition()
    {
        return _boxPos;
    }
}
