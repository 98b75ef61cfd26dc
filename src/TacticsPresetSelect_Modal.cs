/*
 * Runs the tactics preset modal, where the player picks a saved formation slot and a line-up
 * source, then applies them. SetContent takes formation and line-up lists whose last entries are
 * the current ones and whose earlier entries fill the saved slots. It hands each formation to a
 * TacticsPresetFormation and wires three line-up slots plus a best-available option. Button
 * handlers update currentLineUpChosen and the slot lists and persist changes to PlayerPrefs.
 * ApplyTactics writes the result into the public saved fields and closes the modal only when its
 * size checks pass.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Facebook.Unity;
using static Privelia.MatchPlayer;
using System.Collections.Generic;
using Newtonsoft.Json;

public class TacticsPresetSelect_Modal : MonoBehaviour
{
    public TextMeshProUGUI text_Header;
    public TextMeshProUGUI text_formation;
    public TextMeshProUGUI text_error;

    public GameObject seperatorLine;

    [Header("Buttons")]
    public MainButton bestPlayersButton;

    public MainButton saveLineUp1Button;
    public MainButton saveLineUp2Button;
    public MainButton saveLineUp3Button;

    public MainButton choseLineUp1Button;
    public MainButton choseLineUp2Button;
    public MainButton choseLineUp3Button;

    public MainButton deleteLineUp1Button;
    public MainButton deleteLineUp2Button;
    public MainButton deleteLineUp3Button;

    public GameObject saveLineUp1Folder;
    public GameObject saveLineUp2Folder;
    public GameObject saveLineUp3Folder;

    public MainButton applyTacticsButton;
    public MainButton closeButton;

    [Header("Formations")]
    public TacticsPresetFormation[] formationsArray;

    /// <summary>
    /// Lists received by SetContent, where an entry's index is its slot number; SaveLineUp and
    /// DeleteLineUp replace line-up entries in place.
    /// </summary>
    List<List<FieldPositions>> formationsGotten;
    List<List<long>> lineUpsGotten;

    [Header("Saved Information")]
    public List<FieldPositions> savedFormation;
    public List<long> savedLineup;
    public bool lineUpHasChanged;
    public bool useBestLineUp;
    public bool formationHasChanged;

    /// <summary>
    /// The last entries of the lists passed to SetContent. They are copied into a slot when a new
    /// preset is saved, and used as the fallback when nothing is chosen.
    /// </summary>
    public List<FieldPositions> currentTacticsFormation;
    public List<long> currentLineUp;
    /// <summary>
    /// The line-up picked in this session: -1 for none, 0 to 2 for a saved slot, and 3 for best
    /// available.
    /// </summary>
    int currentLineUpChosen;

    /// <summary>
    /// Slot indices recorded by ApplyTactics, where -1 means no preset was used.
    /// </summary>
    int tacticsChosenFormation = -1;
    int tacticsChosenLineUp = -1;

    public GameObject tutorialArrow;

    /// <summary>
    /// Must run before any button is used, because it assigns the handlers and the lists they read.
    /// Both lists must be non-empty, since their last entries are taken as the current ones.
    /// </summary>
    public void SetContent(List<List<FieldPositions>> formationEnumsList, List<List<long>> lineUpPlayerIds)
    {
        text_error.color = Color.red;

        // Because tacticsChosenFormation is reset to -1 here, no formation slot starts selected
        // and no line-up is chosen when the modal opens.
        tacticsChosenFormation = -1;
        tacticsChosenLineUp = -1;
        currentLineUpChosen = tacticsChosenLineUp;

        #region // Setup Bottom Buttons
        applyTacticsButton.ButtonClick = delegate
        {
            ApplyTactics();
        };

        applyTacticsButton.labelText.text = string.Empty + I2.Loc.ScriptLocalization.Get("Matches/Preset/Apply tactics");

        closeButton.ButtonClick = delegate
        {
            Modal.Instance.Hide();
        };

        if(!TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_PRESET_SAVED))
        {
            tacticsChosenFormation = -1;
            tacticsChosenLineUp = -1;
        }
        #endregion

        // LineUp List
        lineUpsGotten = lineUpPlayerIds;

        // Formation List
        formationsGotten = formationEnumsList;

        // Current Lineup && Formation
        currentTacticsFormation = formationsGotten[formationsGotten.Count - 1];
        currentLineUp = lineUpPlayerIds[lineUpPlayerIds.Count - 1];

        // Check Which Formations Are Saved
        for (int i = 0; i < formationsArray.Length; i++)
        {
            // A slot counts as saved only if the list reaches its index and the entry there is
            // non-empty; every other slot is given null and shown as empty.
            if (i < formationEnumsList.Count && formationEnumsList[i].Count > 0)
            {
                formationsArray[i].SetFormation(this, formationEnumsList[i], true, (i == tacticsChosenFormation ? true : false));
            }
            else
            {
                formationsArray[i].SetFormation(this, null, false, false);
            }
        }

        #region // Setup LineUpButtons
        SetupLineUpButtons();
        #endregion
    }

    /// <summary>
    /// Copies the current choice into the public saved fields. If the choice is valid the modal
    /// closes; otherwise the apply error shows and the modal stays open.
    /// </summary>
    private void ApplyTactics()
    {
        lineUpHasChanged = false;
        formationHasChanged = false;
        // NewFormationChosen leaves at most one slot selected, so this loop finds either no slot
        // or exactly one.
        for (int i = 0; i < formationsArray.Length; i++)
        {
            if (formationsArray[i].formationSelected)
            {
                savedFormation = formationsArray[i].savedListOfPlayerPosition;
                formationHasChanged = true;
                tacticsChosenFormation = i;
            }
        }

        if (formationHasChanged)
        {
            // Stores the chosen slot index in PlayerPrefs.
            PlayerPrefs.SetInt("lastUsedFormaion", tacticsChosenFormation);
        }
        else
        {
            // When no slot is selected, the current formation is kept.
            savedFormation = currentTacticsFormation;
        }

        // This checks whether a line-up is currently picked in this session.
        if (currentLineUpChosen != -1)
        {
            lineUpHasChanged = true;
            tacticsChosenLineUp = currentLineUpChosen;

            // Index 3 is the best-available option, which has no stored list, so savedLineup is
            // not replaced in that case.
            if (tacticsChosenLineUp == 3)
            {
                useBestLineUp = true;
            }
            else
            {
                useBestLineUp = false;
            }

            if (!useBestLineUp)
                savedLineup = lineUpsGotten[tacticsChosenLineUp];
        }
        else
        {
            tacticsChosenLineUp = -1;
            useBestLineUp = false;
            savedLineup = currentLineUp;
        }

        // Rejects a line-up, saved or current, that does not hold exactly 16 ids; best available
        // skips this check. A chosen line-up or best available also needs a formation with
        // MAX_STARTERS positions. For example, saved slot 1 with 16 ids and a full formation
        // passes, while best available with a short formation fails.
        if ((savedLineup.Count != 16 && !useBestLineUp) ||
            (useBestLineUp && savedFormation.Count != Privelia.PositionConstants.MAX_STARTERS) ||
            (lineUpHasChanged && savedFormation.Count != Privelia.PositionConstants.MAX_STARTERS) ||
            (tacticsChosenLineUp != -1 && savedFormation.Count != Privelia.PositionConstants.MAX_STARTERS))
        {
            seperatorLine.SetActive(false);
            text_error.text = string.Empty + I2.Loc.ScriptLocalization.Get("Matches/Preset/errortxt_applyerror");
        }
        else
        {
            // Finishing the tutorial flow removes the close button and the arrow before the modal
            // hides.
            if(!TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_PRESET_SAVED))
            {
                closeButton.gameObject.SetActive(false);
                tutorialArrow.SetActive(false);
            }
            Modal.Instance.Hide();
        }
    }

    #region //********************************************** LINEUP **********************************************//
    /// <summary>
    /// Wires the best-available button (index 3) and the save, choose and delete buttons of slots 1
    /// to 3, which pass indices 0 to 2.
    /// </summary>
    void SetupLineUpButtons()
    {
        #region // Setup Best Player Button //
        bestPlayersButton.labelText.text = string.Empty + I2.Loc.ScriptLocalization.Get("Matches/Preset/Best available");

        bestPlayersButton.ButtonClick = delegate
        {
            // In the tutorial, choosing best available is the last line-up step. The button locks
            // in its active colour, and the arrow moves down to the apply button, which becomes
            // enabled.
            ChoseLineUp(3);

            if (!TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_PRESET_SAVED))
            {
                LeanTween.cancel(tutorialArrow);
                tutorialArrow.SetActive(true);
                tutorialArrow.transform.localRotation = Quaternion.Euler(0, 0, 180);
                tutorialArrow.transform.localPosition = new Vector3(0, -164.9f, 0);
                LeanTween.moveLocal(tutorialArrow, new Vector3(0, -201.2f, 0), 0.6f).setEase(LeanTweenType.easeInQuad).setLoopPingPong(-1);

                bestPlayersButton.IsInteractable = false;
                bestPlayersButton.gameObject.GetComponent<Button>().interactable = false;

                bestPlayersButton.ButtonColor = MainButton.ButtonColors.GreenActive;
                bestPlayersButton.labelText.color = Color.white;

                applyTacticsButton.IsInteractable = true;
                applyTacticsButton.gameObject.GetComponent<Button>().interactable = true;
                applyTacticsButton.ButtonColor = MainButton.ButtonColors.Orange;
            }
        };
        #endregion

        #region // Setup Buttons (A) //
        // The localized label template holds a [letter] placeholder, which is replaced with the
        // slot number 1, 2 or 3.
        var text = I2.Loc.ScriptLocalization.Get("Matches/Preset/Saved lineup");
        text = text.Replace("[letter]", "1");

        saveLineUp1Button.ButtonClick = delegate
        {
            SaveLineUp(0);
        };

        saveLineUp1Button.labelText.text = string.Empty + I2.Loc.ScriptLocalization.Get("Matches/Preset/Save lineup");

        choseLineUp1Button.ButtonClick = delegate
        {
            ChoseLineUp(0);
        };

        choseLineUp1Button.labelText.text = string.Empty + text;

        deleteLineUp1Button.ButtonClick = delegate
        {
            DeleteLineUp(0);
        };
        #endregion
        #region // Setup Buttons (B) //
        text = I2.Loc.ScriptLocalization.Get("Matches/Preset/Saved lineup");
        text = text.Replace("[letter]", "2");
        saveLineUp2Button.ButtonClick = delegate
        {
            SaveLineUp(1);
        };

        saveLineUp2Button.labelText.text = string.Empty + I2.Loc.ScriptLocalization.Get("Matches/Preset/Save lineup");

        choseLineUp2Button.ButtonClick = delegate
        {
            ChoseLineUp(1);
        };

        choseLineUp2Button.labelText.text = string.Empty + text;

        deleteLineUp2Button.ButtonClick = delegate
        {
            DeleteLineUp(1);
        };
        #endregion
        #region // Setup Buttons (C) //
        text = I2.Loc.ScriptLocalization.Get("Matches/Preset/Saved lineup");
        text = text.Replace("[letter]", "3");
        saveLineUp3Button.ButtonClick = delegate
        {
            SaveLineUp(2);
        };

        saveLineUp3Button.labelText.text = string.Empty + I2.Loc.ScriptLocalization.Get("Matches/Preset/Save lineup");

        choseLineUp3Button.ButtonClick = delegate
        {
            ChoseLineUp(2);
        };

        choseLineUp3Button.labelText.text = string.Empty + text;

        deleteLineUp3Button.ButtonClick = delegate
        {
            DeleteLineUp(2);
        };
        #endregion

        // Visibility is set before the tutorial block, so the block's grey, disabled state
        // overrides what LineUpButtonsVisibility sets on the save buttons.
        LineUpButtonsVisibility();

        #region // * TUTORIAL CHECK * //
        // Until the tutorial event is completed, every save, best-available and apply button
        // starts grey and disabled. The formation slot click and then the best-available click
        // re-enable them one at a time.
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_PRESET_SAVED))
        {
            
            saveLineUp1Button.IsInteractable = false;
            saveLineUp2Button.IsInteractable = false;
            saveLineUp3Button.IsInteractable = false;
            bestPlayersButton.IsInteractable = false;
            applyTacticsButton.IsInteractable = false;

            saveLineUp1Button.ButtonColor = MainButton.ButtonColors.Grey;
            saveLineUp2Button.ButtonColor = MainButton.ButtonColors.Grey;
            saveLineUp3Button.ButtonColor = MainButton.ButtonColors.Grey;
            bestPlayersButton.ButtonColor = MainButton.ButtonColors.Grey;
            applyTacticsButton.ButtonColor = MainButton.ButtonColors.Grey;

            saveLineUp1Button.gameObject.GetComponent<Button>().interactable = false;
            saveLineUp2Button.gameObject.GetComponent<Button>().interactable = false;
            saveLineUp3Button.gameObject.GetComponent<Button>().interactable = false;
            bestPlayersButton.gameObject.GetComponent<Button>().interactable = false;
            applyTacticsButton.gameObject.GetComponent<Button>().interactable = false;
        }
        #endregion
    }

    /// <summary>
    /// Rebuilds the line-up area from lineUpsGotten and currentLineUpChosen. A filled slot shows
    /// its choose and delete buttons and hides save, and the chosen slot gets the active green. An
    /// empty slot shows save. Indices above 2 match no case and change nothing.
    /// </summary>
    void LineUpButtonsVisibility()
    {
        for (int i = 0; i < lineUpsGotten.Count; i++)
        {
            if (lineUpsGotten[i].Count > 0)
            {
                switch (i)
                {
                    case 0:
                        if (currentLineUpChosen == 0)
                        {
                            choseLineUp1Button.ButtonColor = MainButton.ButtonColors.GreenActive;
                        }
                        else
                        {
                            choseLineUp1Button.ButtonColor = MainButton.ButtonColors.Green;
                        }
                        saveLineUp1Button.gameObject.SetActive(false);
                        choseLineUp1Button.gameObject.SetActive(true);
                        deleteLineUp1Button.gameObject.SetActive(true);

                        break;
                    case 1:


                        if (currentLineUpChosen == 1)
                        {
                            choseLineUp2Button.ButtonColor = MainButton.ButtonColors.GreenActive;
                        }
                        else
                        {
                            choseLineUp2Button.ButtonColor = MainButton.ButtonColors.Green;
                        }
                        saveLineUp2Button.gameObject.SetActive(false);
                        choseLineUp2Button.gameObject.SetActive(true);
                        deleteLineUp2Button.gameObject.SetActive(true);
                        break;
                    case 2:


                        if (currentLineUpChosen == 2)
                        {
                            choseLineUp3Button.ButtonColor = MainButton.ButtonColors.GreenActive;
                        }
                        else
                        {
                            choseLineUp3Button.ButtonColor = MainButton.ButtonColors.Green;
                        }
                        saveLineUp3Button.gameObject.SetActive(false);
                        choseLineUp3Button.gameObject.SetActive(true);
                        deleteLineUp3Button.gameObject.SetActive(true);
                        break;
                }
            }
            else
            {
                switch (i)
                {
                    case 0:
                        saveLineUp1Button.ButtonColor = MainButton.ButtonColors.Blue;
                        saveLineUp1Folder.SetActive(true);

                        saveLineUp1Button.gameObject.SetActive(true);
                        choseLineUp1Button.gameObject.SetActive(false);
                        deleteLineUp1Button.gameObject.SetActive(false);

                        break;
                    case 1:
                        // Slots 2 and 3 can be saved into only when the slot before them is
                        // filled, so presets fill in order. For example, with slot 1 empty, slot
                        // 2's save button is grey, disabled and has its folder hidden.
                        if (lineUpsGotten[i - 1].Count > 0)
                        {
                            saveLineUp2Button.ButtonColor = MainButton.ButtonColors.Blue;
                            saveLineUp2Button.gameObject.GetComponent<Button>().interactable = true;
                            saveLineUp2Folder.SetActive(true);
                            saveLineUp2Button.IsInteractable = true;
                        }
                        else
                        {
                            saveLineUp2Button.ButtonColor = MainButton.ButtonColors.Grey;
                            saveLineUp2Button.gameObject.GetComponent<Button>().interactable = false;
                            saveLineUp2Folder.SetActive(false);
                            saveLineUp2Button.IsInteractable = false;
                        }

                        saveLineUp2Button.gameObject.SetActive(true);
                        choseLineUp2Button.gameObject.SetActive(false);
                        deleteLineUp2Button.gameObject.SetActive(false);

                        break;
                    case 2:
                        if (lineUpsGotten[i - 1].Count > 0)
                        {
                            saveLineUp3Button.ButtonColor = MainButton.ButtonColors.Blue;
                            saveLineUp3Folder.SetActive(true);
                            saveLineUp3Button.IsInteractable = true;
                            saveLineUp3Button.gameObject.GetComponent<Button>().interactable = true;
                        }
                        else
                        {
                            saveLineUp3Button.ButtonColor = MainButton.ButtonColors.Grey;
                            saveLineUp3Folder.SetActive(false);
                            saveLineUp3Button.IsInteractable = false;
                            saveLineUp3Button.gameObject.GetComponent<Button>().interactable = false;
                        }

                        saveLineUp3Button.gameObject.SetActive(true);
                        choseLineUp3Button.gameObject.SetActive(false);
                        deleteLineUp3Button.gameObject.SetActive(false);
                        break;
                }
            }
        }

        // Best available is highlighted only when currentLineUpChosen is 3.
        if (currentLineUpChosen == 3)
        {
            bestPlayersButton.ButtonColor = MainButton.ButtonColors.GreenActive;
        }
        else
        {
            bestPlayersButton.ButtonColor = MainButton.ButtonColors.Green;
        }
    }

    /// <summary>
    /// Choosing clears the error text and brings the separator back, replacing any earlier failed
    /// attempt.
    /// </summary>
    void ChoseLineUp(int lineUpIndex)
    {
        currentLineUpChosen = lineUpIndex;
        LineUpButtonsVisibility();
        text_error.text = string.Empty;
        seperatorLine.SetActive(true);
    }

    void SaveLineUp(int lineUpIndex)
    {
        // Only a line-up of exactly 16 ids can be saved.
        if (currentLineUp.Count == 16)
        {
            // The slot now holds the same list instance as currentLineUp, not a copy of it.
            lineUpsGotten[lineUpIndex] = currentLineUp;
            text_error.text = string.Empty;
            seperatorLine.SetActive(true);

            // Each id is followed by a comma, so ids 5 and 9 give "5,9,". The key is
            // playerSavedLineup plus the 1-based slot number, so index 0 writes
            // playerSavedLineup1.
            string joinedLineup = string.Empty;

            for (int i = 0; i < currentLineUp.Count; i++)
            {
                joinedLineup = joinedLineup + currentLineUp[i] + ",";
            }

            PlayerPrefs.SetString("playerSavedLineup" + (lineUpIndex + 1), joinedLineup);
            // ChoseLineUp also refreshes the buttons, so the slot just saved shows its choose and
            // delete buttons and is highlighted.
            ChoseLineUp(lineUpIndex);
        }
        else
        {
            seperatorLine.SetActive(false);
            text_error.text = string.Empty + I2.Loc.ScriptLocalization.Get("Matches/Preset/errortxt_lineupsave");

            // The buttons are still refreshed after the rejected save, and the slot stays empty.
            LineUpButtonsVisibility();
        }
    }

    void DeleteLineUp(int lineUpIndex)
    {
        // Deleting the chosen slot drops the choice, so ApplyTactics falls back to the current
        // line-up.
        if (currentLineUpChosen == lineUpIndex)
        {
            currentLineUpChosen = -1;
        }

        // An empty list is stored instead of removing the entry, which keeps slot indices stable
        // and makes LineUpButtonsVisibility show the save button again.
        lineUpsGotten[lineUpIndex] = new List<long>();
        PlayerPrefs.DeleteKey("playerSavedLineup" + (lineUpIndex + 1));
        LineUpButtonsVisibility();
    }

    #endregion

    /// <summary>
    /// The error text and the separator line are shown alternately, the same pairing used by
    /// ChoseLineUp, SaveLineUp and ApplyTactics.
    /// </summary>
    public void ToggleFormationError(bool errorHappend)
    {
        if (errorHappend)
        {
            seperatorLine.SetActive(false);
            text_error.text = string.Empty + I2.Loc.ScriptLocalization.Get("Matches/Preset/errortxt_formationsave");
        }
        else
        {
            text_error.text = string.Empty;
            seperatorLine.SetActive(true);
        }        
    }

    /// <summary>
    /// A slot calls this as it becomes selected. Every other slot is deselected, which hides its
    /// marker and delete button and turns its dots blue.
    /// </summary>
    public void NewFormationChosen(int chosen)
    {
        for (int i = 0; i < formationsArray.Length; i++)
        {
            if(i != chosen)
            {
                formationsArray[i].FormationSelectToggle(false);
            }                      
        }
    }
}
