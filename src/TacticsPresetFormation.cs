/*
 * Drives one formation preset slot in the tactics preset modal. A saved slot shows its players as
 * dots with a generated name, and an empty slot shows a save icon. The owning
 * TacticsPresetSelect_Modal passes positions in through SetFormation. FormationPlayerList then
 * marks the matching TacticsFormationPlayer entries and counts them by band, and FormationUpdate
 * refreshes the background, selection marker and dot colours. Clicking an empty slot copies the
 * modal's current formation into it and writes it to PlayerPrefs. Selecting a slot reports back to
 * the modal so the other slots are deselected.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using static Privelia.MatchPlayer;
using System.Collections.Generic;

public class TacticsPresetFormation : MonoBehaviour
{
    [Header("SaveInfo")]
    public int formationIndex;
    /// <summary>
    /// Holds the enum name of each saved position, each followed by a comma. FormationPlayerList
    /// rebuilds it, and ClickAction writes it to PlayerPrefs.
    /// </summary>
    public string savedFormation;
    /// <summary>
    /// PlayerPrefs key under which ClickAction stores this slot's savedFormation string and
    /// ClickDelete removes it.
    /// </summary>
    public string savedFormationName;
    [Header("Buttons")]
    public MainButton formationButton;
    public MainButton formationDeleteButton;
    [Header("Setup")]
    public TacticsFormationPlayer[] playersInFormation;
    public GameObject formationSelectedObj;
    public GameObject formationDeleteObj;
    public GameObject formationSaveIconObj;
    public Image formationBackground;
    public GameObject formationPlayerObj;
    public TextMeshProUGUI formationNameLabel;
    public Sprite dotBlue;
    public Sprite dotOrange;

    /// <summary>
    /// formationSaved chooses between the player view and the save icon; formationSelected chooses
    /// the dot colour and whether the selection marker shows.
    /// </summary>
    public bool formationSaved;
    public bool formationSelected;

    /// <summary>
    /// Player counts per position band. They are reset to zero on every FormationPlayerList call
    /// and are used only to build the displayed name.
    /// </summary>
    private int dCount;
    private int dmCount;
    private int mCount;
    private int omCount;
    private int fCount;

    /// <summary>
    /// Holds the playerIndex of each player placed by the saved formation, in saved order.
    /// </summary>
    private List<int> positionIDsOnField = new List<int>();
    /// <summary>
    /// List built from playersInFormation in SetFormation so that Find can be used; its entries are
    /// the same components as in the array.
    /// </summary>
    private List<TacticsFormationPlayer> listOfPlayersInFormation;

    /// <summary>
    /// Positions shown by this slot, or null for an empty slot; the modal's ApplyTactics reads it
    /// from the selected slot.
    /// </summary>
    public List<FieldPositions> savedListOfPlayerPosition;

    TacticsPresetSelect_Modal tacticsPresetSelectScript;

    public GameObject tutorialArrow;

    /// <summary>
    /// True only while ClickAction re-enters SetFormation, so the tutorial block does not grey out
    /// the slot the player has just saved into.
    /// </summary>
    private bool savingFromClick;

    private void OnEnable()
    {
        // Assigning rather than adding with += replaces any earlier handler, so enabling the
        // object repeatedly never stacks click handlers.
        formationButton.ButtonClick = delegate
        {
            ClickAction();
        };

        formationDeleteButton.ButtonClick = delegate
        {
            ClickDelete();
        };
    }

    /// <summary>
    /// The modal calls this for each slot. A saved slot rebuilds its player list before
    /// FormationUpdate, so ColorFormation sees fresh playerSet flags. An unsaved slot only switches
    /// to the save icon and clears its selection, and playerPositions is not read.
    /// </summary>
    public void SetFormation(TacticsPresetSelect_Modal script, List<FieldPositions> playerPositions, bool isSaved = false, bool isSelected = false)
    {
        tacticsPresetSelectScript = script;
        savedListOfPlayerPosition = playerPositions;
        listOfPlayersInFormation = new List<TacticsFormationPlayer>(playersInFormation);
        formationSaved = isSaved;
        formationSelected = isSelected;

        if (formationSaved)
        {
            FormationPlayerList();
            FormationUpdate();
        }
        else
        {
            FormationSaveToggle(formationSaved);
            FormationSelectToggle(formationSelected);
        }

        #region // * TUTORIAL CHECK * //
        // Until the preset tutorial event is completed, every slot starts grey and unclickable.
        // Slot 0 alone is then re-enabled and gets the arrow, so the player can only save into the
        // first slot.
        if (!savingFromClick && !TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_PRESET_SAVED))
        {
            formationBackground.color = Color.gray;
            formationButton.IsInteractable = false;
            formationButton.gameObject.GetComponent<Button>().interactable = false;

            if(formationIndex == 0)
            {
                if (formationIndex == 0)
                {
                    tutorialArrow.SetActive(true);
                    tutorialArrow.transform.localRotation = Quaternion.Euler(0, 0, 90);
                    tutorialArrow.transform.localPosition = new Vector3(-304.2f, 135.53f, 0);
                    // Moves the arrow back and forth between the two x positions over 0.6 seconds
                    // each way, looping until ClickAction calls LeanTween.cancel on it.
                    LeanTween.moveLocal(tutorialArrow, new Vector3(-341.1f, 135.53f, 0), 0.6f).setEase(LeanTweenType.easeInQuad).setLoopPingPong(-1);
                }
                formationBackground.color = Color.white;
                formationButton.IsInteractable = true;
                formationButton.gameObject.GetComponent<Button>().interactable = true;
            }
        }
        #endregion
    }

    //********************* PlayerList  *********************************************************************//

    #region // * Get Player List
    void FormationPlayerList()
    {
        // Everything is reset first because the slot is reused; a player left active from an
        // earlier formation would otherwise stay visible.
        savedFormation = string.Empty;

        dCount = 0;
        dmCount = 0;
        mCount = 0;
        omCount = 0;
        fCount = 0;
        positionIDsOnField.Clear();

        for (int i = 0; i < listOfPlayersInFormation.Count; i++)
        {
            listOfPlayersInFormation[i].playerSet = false;
            listOfPlayersInFormation[i].playerDot.sprite = dotBlue;

            listOfPlayersInFormation[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < savedListOfPlayerPosition.Count; i++)
        {
            // Find returns the first player whose playerPosition matches, so a position repeated
            // in the saved list finds the same player again and adds its index twice.
            var currentPlayer = listOfPlayersInFormation.Find(x => x.playerPosition == savedListOfPlayerPosition[i]);
            savedFormation = savedFormation + currentPlayer.playerPosition.ToString() + ",";
            positionIDsOnField.Add(currentPlayer.playerIndex);
            currentPlayer.playerSet = true;

            // Bands follow the enum's integer value: 2–6 go to dCount, 7–11 to dmCount, 12–16 to
            // mCount, 17–21 to omCount and 22–24 to fCount. A value of 1 or below, or above 24,
            // counts toward no band.
            int positionValue = (int)savedListOfPlayerPosition[i];

            if (positionValue > 1 &&
                positionValue <= 6)
            {
                dCount++;
            }
            else if (positionValue > 6 &&
                positionValue <= 11)
            {
                dmCount++;
            }
            else if (positionValue > 11 &&
                positionValue <= 16)
            {
                mCount++;
            }
            else if (positionValue > 16 &&
                positionValue <= 21)
            {
                omCount++;
            }
            else if (positionValue > 21 &&
                positionValue <= 24)
            {
                fCount++;
            }
        }

        // Joins the non-empty bands in order with dashes, and fCount gets no dash after it. For
        // example, dCount 4, mCount 4 and fCount 2 give "4-" + "4-" + "2" = "4-4-2".
        string formationName = string.Empty;

        if (dCount > 0)
        {
            formationName = formationName + dCount + "-";
        }
        if (dmCount > 0)
        {
            formationName = formationName + dmCount + "-";
        }
        if (mCount > 0)
        {
            formationName = formationName + mCount + "-";
        }
        if (omCount > 0)
        {
            formationName = formationName + omCount + "-";
        }
        if (fCount > 0)
        {
            formationName = formationName + fCount + string.Empty;
        }

        // The generated name is shown only for a saved slot; otherwise the label shows the
        // localized empty-slot text.
        if (formationSaved)
        {
            formationNameLabel.text = formationName;
        }
        else
        {
            formationNameLabel.text = I2.Loc.ScriptLocalization.Get("Matches/Empty slot") + string.Empty;
        }
    }
    #endregion

    //********************* Formation Chanded *********************************************************************//

    #region //* Formation Changed (Select, Save, Update)
    void FormationUpdate()
    {
        // Refreshes every visual state of a saved slot from the current flags: background and
        // visibility, then the selection marker, then the dot colours.
        FormationSaveToggle(formationSaved);
        FormationSelectToggle(formationSelected);
        ColorFormation();
    }

    /// <summary>
    /// Shows only players flagged playerSet, with orange dots when the slot is selected and blue
    /// otherwise; hidden players are reset to blue.
    /// </summary>
    void ColorFormation()
    {
        for (int i = 0; i < playersInFormation.Length; i++)
        {
            if (playersInFormation[i].playerSet)
            {
                playersInFormation[i].gameObject.SetActive(true);

                if (formationSelected)
                {
                    playersInFormation[i].playerDot.sprite = dotOrange;
                }
                else
                {
                    playersInFormation[i].playerDot.sprite = dotBlue;
                }
            }
            else
            {
                playersInFormation[i].gameObject.SetActive(false);
                playersInFormation[i].playerDot.sprite = dotBlue;
            }
        }
    }

    /// <summary>
    /// Selecting notifies the modal first, and the modal calls FormationSelectToggle(false) on
    /// every other slot, leaving one slot selected. Deselecting does not notify, so the calls do
    /// not recurse.
    /// </summary>
    public void FormationSelectToggle(bool selected)
    {
        formationSelected = selected;

        ColorFormation();

        if(selected)
        {
            tacticsPresetSelectScript.NewFormationChosen(formationIndex);

            formationSelectedObj.SetActive(true);

            #region // * CHECK IF FORMATION IS DELETABLE
            // Slots 0 to 3 never show the delete button, even while selected.
            if (formationIndex > 3)
            {
                formationDeleteObj.SetActive(true);
            }
            else
            {
                formationDeleteObj.SetActive(false);
            }
            #endregion
        }
        else
        {
            formationSelectedObj.SetActive(false);
            formationDeleteObj.SetActive(false);
        }
    }

    /// <summary>
    /// Only the visuals change here; PlayerPrefs is left untouched.
    /// </summary>
    void FormationSaveToggle(bool saved)
    {
        formationSaved = saved;

        if (saved)
        {                             
            formationBackground.color = Color.white;
            formationPlayerObj.SetActive(true);
            formationSaveIconObj.SetActive(false);
        }
        else
        {
            formationBackground.color = Color.grey;
            formationPlayerObj.SetActive(false);
            formationSaveIconObj.SetActive(true);
        }
    }
    #endregion

    void ClickAction()
    {
        // Tutorial step: clicking the slot locks it and moves the arrow to the best-players
        // button. That button becomes the only enabled line-up button and turns green, while the
        // save buttons turn blue.
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_PRESET_SAVED))
        {
            tutorialArrow.SetActive(false);

            formationButton.IsInteractable = false;
            tacticsPresetSelectScript.bestPlayersButton.IsInteractable = true;
            tacticsPresetSelectScript.bestPlayersButton.gameObject.GetComponent<Button>().interactable = true;

            LeanTween.cancel(tutorialArrow);
            tutorialArrow.SetActive(true);
            tutorialArrow.transform.localRotation = Quaternion.Euler(0, 0, 90);
            tutorialArrow.transform.localPosition = new Vector3(62.7f, -95, 0);
            LeanTween.moveLocal(tutorialArrow, new Vector3(-7.7f, -95, 0), 0.6f).setEase(LeanTweenType.easeInQuad).setLoopPingPong(-1);

            tacticsPresetSelectScript.saveLineUp1Button.ButtonColor = MainButton.ButtonColors.Blue;
            tacticsPresetSelectScript.saveLineUp2Button.ButtonColor = MainButton.ButtonColors.Blue;
            tacticsPresetSelectScript.saveLineUp3Button.ButtonColor = MainButton.ButtonColors.Blue;
            tacticsPresetSelectScript.bestPlayersButton.ButtonColor = MainButton.ButtonColors.Green;
        }

        #region // * SET FORMATION *//
        if (!formationSaved)
        {
            // An empty slot can be filled only when the modal's current formation has exactly
            // MAX_STARTERS positions. Otherwise the modal shows its formation-save error and
            // nothing is stored.
            if (tacticsPresetSelectScript.currentTacticsFormation.Count == Privelia.PositionConstants.MAX_STARTERS)
            {
                tacticsPresetSelectScript.ToggleFormationError(false);
                savingFromClick = true;
                // Re-entering SetFormation with isSaved and isSelected both true rebuilds
                // savedFormation before the next line stores it. The selection also makes the
                // modal deselect the other slots.
                SetFormation(tacticsPresetSelectScript, tacticsPresetSelectScript.currentTacticsFormation, true, true);
                savingFromClick = false;
                PlayerPrefs.SetString(savedFormationName, savedFormation);
            }
            else
            {
                tacticsPresetSelectScript.ToggleFormationError(true);
            }
        }
        else if (!formationSelected)
        {
            // Clicking a saved slot that is not selected selects it; clicking the slot that is
            // already selected changes nothing here.
            tacticsPresetSelectScript.ToggleFormationError(false);
            formationSelected = true;
            FormationUpdate();
        }
        #endregion
    }

    void ClickDelete()
    {
        // Removes the stored preset and returns the slot to the empty look. The player list and
        // savedListOfPlayerPosition stay in memory, but FormationSaveToggle hides the player view.
        PlayerPrefs.DeleteKey(savedFormationName);

        formationSaved = false;
        formationSelected = false;

        FormationSaveToggle(formationSaved);
        FormationSelectToggle(formationSelected);
    }

   
}
