/*
 * Modal that lists a team's players on the field so one can be picked as corner, free kick or
 * penalty taker or as captain. InitPlayerSelect sets the header and tip for the type, spawns a
 * button for each eligible player and highlights the current one; a click reports that player's id
 * through OnButtonClicked and closes the modal. Spawned buttons are tracked so their photo
 * textures can be released.
 */
using System.Collections.Generic;
using UnityEngine;
using Privelia;
using TMPro;

public class TacticsPlayerSelect_ModalContent : MonoBehaviour
{
    public enum TacticsPlayerModalType
    {
        CORNER,
        FREEKICKS, 
        PENALTY, 
        CAPTAIN
    }

    public TextMeshProUGUI text_Header;
    public TextMeshProUGUI text_Tip;
    
    public MainButton button_Close;
    /// <summary>
    /// Gets the chosen player's id; with no listener a click does nothing.
    /// </summary>
    public System.Action<long> OnButtonClicked;

    public TacticsPlayerSelectButton button_Player;

    public Transform listContainer;

    List<TacticsPlayerSelectButton> spawnedButtons = new List<TacticsPlayerSelectButton>();

    /// <summary>
    /// Reaches only buttons from the latest InitPlayerSelect call, because that call empties the
    /// list without releasing textures.
    /// </summary>
    public void ReleaseAllPictures(){
        foreach(TacticsPlayerSelectButton b in spawnedButtons){
            b.playerCircle.ReleaseRenderTexture();
        }
    }

    public void InitPlayerSelect(List<MatchPlayer> players, long currentSelected, TacticsPlayerModalType type)
    {
        Debug.Log("INIT!");
        listContainer.Clear();
        spawnedButtons.Clear();

        SetModalTexts(type);

        button_Close.ButtonClick = delegate { Modal.Instance.Hide(); };

        foreach (MatchPlayer matchPlayer in players)
        {
            // Only players on the field who are not substitutes are listed; goalkeepers are left
            // out for every type except captain.
            if (matchPlayer.onField && !matchPlayer.IsSub())
            {
                if (type == TacticsPlayerModalType.CORNER && matchPlayer.isGoalkeeper == false
                    || type == TacticsPlayerModalType.FREEKICKS && matchPlayer.isGoalkeeper == false
                    || type == TacticsPlayerModalType.PENALTY && matchPlayer.isGoalkeeper == false
                    || type == TacticsPlayerModalType.CAPTAIN)
                {
                    TacticsPlayerSelectButton newButton = Instantiate(button_Player);
                    newButton.GetComponent<Transform>().SetParent(listContainer);
                    // Resets the scale after reparenting so the row keeps its prefab size in the
                    // container.
                    newButton.transform.localScale = new Vector3(1f, 1f, 1f);
                    newButton.Init(matchPlayer, type);
                    newButton.thisButton.ButtonClick = delegate {
                        if (OnButtonClicked != null)
                        {
                            OnButtonClicked(newButton.id);
                            Modal.Instance.Hide();
                        }
                    };

                    // The current choice gets a blue button and photo background, all others
                    // green.
                    if (matchPlayer.id == currentSelected)
                    {
                        newButton.thisButton.ButtonColor = MainButton.ButtonColors.Blue;
                        newButton.playerCircle.SetBackgroundColor(ConfigManager.Instance.colorConfig.photoShootBackgroundBlue);
                    }
                    else
                    {
                        newButton.thisButton.ButtonColor = MainButton.ButtonColors.Green;
                        newButton.playerCircle.SetBackgroundColor(ConfigManager.Instance.colorConfig.photoShootBackgroundGreen);
                    }

                    spawnedButtons.Add(newButton);
                }
            }
        }
    }

    /// <summary>
    /// The tip names the two stats that TacticsPlayerSelectButton.Init shows for the same type; the
    /// default covers any value outside the four named.
    /// </summary>
    void SetModalTexts(TacticsPlayerModalType type)
    {
        switch (type)
        {
            case TacticsPlayerModalType.CORNER:
                text_Header.text = I2.Loc.ScriptLocalization.Get("Matches/Tactics/SelectCornerKickTaker");
                text_Tip.text = (I2.Loc.ScriptLocalization.Get("Matches/Tactics/ShowingValues") + " " + I2.Loc.ScriptLocalization.Get("Players/Attributes/Crossing") + " & " + I2.Loc.ScriptLocalization.Get("Players/Attributes/Technique"));
                break;
            case TacticsPlayerModalType.FREEKICKS:
                text_Header.text = I2.Loc.ScriptLocalization.Get("Matches/Tactics/SelectFreeKickTaker");
                text_Tip.text = (I2.Loc.ScriptLocalization.Get("Matches/Tactics/ShowingValues") + " " + I2.Loc.ScriptLocalization.Get("Players/Attributes/Finishing") + " & " + I2.Loc.ScriptLocalization.Get("Players/Attributes/Technique"));
                break;
            case TacticsPlayerModalType.PENALTY:
                text_Header.text = I2.Loc.ScriptLocalization.Get("Matches/Tactics/SelectPenaltyTaker");
                text_Tip.text = (I2.Loc.ScriptLocalization.Get("Matches/Tactics/ShowingValues") + " " + I2.Loc.ScriptLocalization.Get("Players/Attributes/Finishing") + " & " + I2.Loc.ScriptLocalization.Get("Players/Attributes/Routine"));
                break;
            case TacticsPlayerModalType.CAPTAIN:
                text_Header.text = I2.Loc.ScriptLocalization.Get("Matches/Tactics/SelectCaptain");
                text_Tip.text = (I2.Loc.ScriptLocalization.Get("Matches/Tactics/ShowingValues") + " " + I2.Loc.ScriptLocalization.Get("Players/Attributes/Routine") + " & " + I2.Loc.ScriptLocalization.Get("Players/Headers/Age"));
                break;
            default:
                text_Header.text = I2.Loc.ScriptLocalization.Get("Players/Transfer/Select Player");
                text_Tip.text = string.Empty;
                break;
        }
    }
}
