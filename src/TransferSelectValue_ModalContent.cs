/*
 * Fills a modal with one of five button groups, chosen by SelectionType, and reports the choice
 * through OnValue (a single index) or OnValueList (player types). Set must be called first. It
 * stores the state that the click handlers read later, creates the close coroutine, activates the
 * matching parent and wires the buttons through ButtonsSetup. For value, age, price and rarity, a
 * click reports its index, recolours the buttons and closes the modal after 0.1 seconds. For
 * player types, clicks only toggle radios, and the save button collects every active radio into a
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class TransferSelectValue_ModalContent : MonoBehaviour {

    public enum SelectionType {
        VALUE, 
        AGE,
        PRICE, 
        RARITY,
        PLAYER_TYPE
    }

    public GameObject defaultBackground, rarityBackground, playerTypeBackground;
    IEnumerator delayedModalClose;

    public TextMeshProUGUI labelHeader;
    public TextMeshProUGUI labelDescription;

    public MainButton buttonClose;
    public MainButton savePlayerType;
    public Vector3 closeButtonRarity;
    public Vector3 closeButtonPlayerTypes;

    public MainButton[] buttonsValue; 
    public MainButton[] buttonsAge;
    public MainButton[] buttonsPrice;
    public MainButton[] buttonsRarity;
    public MainButton[] buttonsPlayerTypeOutfield;
    public MainButton[] buttonsPlayerTypeGK;
    public MainButton[] buttonValueLocks;

    public GameObject parentValue;
    public GameObject parentAge;
    public GameObject parentPrice;
    public GameObject parentRarity;
    public GameObject parentPlayerType, gkType, outfieldType;

    int previousColoredButtonIndex;
    bool isItGK;

    bool hasSavedPlayerTypes;
    List<int> rememberedPlayerTypeInts;

    public Action<int> OnValue;
    public Action<List<int>> OnValueList;

    SelectionType currentTypeSelected; // Player Types
    public GameObject tutorialArrowMidfieldTutorial;
    bool selectSeventyMode;

    public void Set (SelectionType selectionType, int lastIndex, string header, string description, bool hasSavedTypes = false, List<int> intsForPlayerType = null, bool isGK = false)
    {
        // The remembered list is only replaced when saved types are passed, and ButtonsSetup reads
        // it only under that same flag.
        hasSavedPlayerTypes = hasSavedTypes;
        if (hasSavedPlayerTypes) {
            rememberedPlayerTypeInts = intsForPlayerType;
        }
        isItGK = isGK;

        currentTypeSelected = selectionType;

        // The enumerator is created once per Set, so every later click or save starts this same
        // instance.
        delayedModalClose = CloseModal ();

        // Sets the text at the top of the modal
        labelHeader.text = header;
        labelDescription.text = description;

        // Sets the close button at the bottom of the modal
        buttonClose.ButtonClick = () => {
            // Closing this way hides the modal without invoking OnValue or OnValueList.
            Modal.Instance.Hide ();
        };

        switch (selectionType) {
            case SelectionType.VALUE:
                parentValue.SetActive (true);
                ColorButtonIndex (buttonsValue, lastIndex, MainButton.ButtonColors.Blue);
                previousColoredButtonIndex = lastIndex;
                // Tutorial mode is on only when both earlier tutorial events are done and the
                // completion event is not.
                if(TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_SHOW_ALERT) && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_STEP_1_STAFFMODALDONE) 
                    && !TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_AFTER_TUT_DONE_COMPLETED))
                {
                    selectSeventyMode = true;
                }
                else
                {
                    selectSeventyMode = false;
                }
                for (int i = 0; i < buttonsValue.Length; i++)
                {
                    int qualityLock = DataManager.Instance.QUALITYSEARCHCAP;
                    // The lock threshold is the search cap minus 5, and a result of zero or less
                    // falls back to 200. For example, a cap of 60 gives 55, so every button with
                    // i*5 >= 55 (i >= 11) is locked.
                    qualityLock = qualityLock - 5;
                    if(qualityLock <= 0)
                    {
                        qualityLock = 200;
                    }

                    if( i*5 >= qualityLock)
                    {
                        buttonValueLocks[i].gameObject.SetActive(true);
                        buttonValueLocks[i].ButtonClick = () =>
                        {
                            ConfigManager.Instance.modalConfig.PopStaffModal (PersonnelTypes.SPORTING_DIRECTOR, ScriptLocalization.Get("Staff/Staff_modals/transfer_skillblock"), ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty, 0);
                        };
                        buttonsValue[i].ButtonColor = MainButton.ButtonColors.Grey;
                        // This slot of the serialized array is set to null, so ButtonsSetup and
                        // ColorButtonIndex skip it, and it stays null for any later Set on this
                        // component.
                        buttonsValue[i] = null;
                    }
                    //Disable all the quality that are not 70 during tutorial
                    if(selectSeventyMode && buttonsValue[i] != null && i*5!=65)
                    {
                        // In tutorial mode only index 13, where i*5 is 65, stays clickable.
                        buttonsValue[i].IsInteractable = false;
                        buttonsValue[i].ButtonColor = MainButton.ButtonColors.Grey;
                        buttonsValue[i] = null;
                    }
                }

                //Show the tutorial arrow in case of selecting the 70 quality
                if(selectSeventyMode)
                {
                    tutorialArrowMidfieldTutorial.SetActive(true);
                    // A loop count of -1 makes the arrow bounce up and down with no end.
                    LeanTween.moveLocalY(tutorialArrowMidfieldTutorial, 125f, 0.6f).setLoopPingPong(-1);
                }
                ButtonsSetup(buttonsValue);
                break;
            case SelectionType.AGE:
                parentAge.SetActive (true);
                ButtonsSetup(buttonsAge);
                ColorButtonIndex (buttonsAge, lastIndex, MainButton.ButtonColors.Blue);
                previousColoredButtonIndex = lastIndex;

                break;
            case SelectionType.PRICE:
                parentPrice.SetActive (true);
                ButtonsSetup(buttonsPrice);
                ColorButtonIndex (buttonsPrice, lastIndex, MainButton.ButtonColors.Blue);
                previousColoredButtonIndex = lastIndex;

                break;
            case SelectionType.RARITY:
                defaultBackground.SetActive (false);
                rarityBackground.SetActive (true);
                // The rarity and player-type layouts use their own backgrounds, so the close
                // button moves to a position set in the inspector.
                buttonClose.transform.localPosition = closeButtonRarity;

                parentRarity.SetActive (true);
                ButtonsSetup (buttonsRarity);
                ColorButtonIndex (buttonsRarity, lastIndex, MainButton.ButtonColors.Blue);
                previousColoredButtonIndex = lastIndex;
                break;
            case SelectionType.PLAYER_TYPE:
                defaultBackground.SetActive (false);
                playerTypeBackground.SetActive (true);
                buttonClose.transform.localPosition = closeButtonPlayerTypes;

                parentPlayerType.SetActive (true);
                if (isGK) {
                    gkType.SetActive (true);
                    ButtonsSetup (buttonsPlayerTypeGK);
                }
                else {
                    outfieldType.SetActive (true);
                    ButtonsSetup (buttonsPlayerTypeOutfield);
                }
                // Player-type clicks only toggle radios, so the selection is reported only when
                // this save button is pressed.
                savePlayerType.ButtonClick = () => {
                    PlayerTypeSaving();

                };
                break;
        }
    }

    void PlayerTypeSaving ()
    {
        List<int> selectedPlayerTypes = new List<int> ();
        if (isItGK) {
            for (int i = 0; i < buttonsPlayerTypeGK.Length; i++) {
                if (buttonsPlayerTypeGK [i].GetComponent<TransferRadioButton> ().radioObj.activeSelf) {
                    // Goalkeeper types are numbered from 0.
                    selectedPlayerTypes.Add (i);
                }
            }
        } else {
            for (int i = 0; i < buttonsPlayerTypeOutfield.Length; i++) {
                if (buttonsPlayerTypeOutfield [i].GetComponent<TransferRadioButton> ().radioObj.activeSelf) {
                    // Outfield types start at 3, so outfield button 0 is saved as 3. ButtonsSetup
                    // applies the same offset when it restores saved types.
                    selectedPlayerTypes.Add(i+3);
                }
            }
        }
        OnValueList.Invoke(selectedPlayerTypes);
        // The modal hides 0.1 seconds after the list is sent.
        StartCoroutine (delayedModalClose);
    }

    void ButtonsSetup (MainButton[] mainButtons)
    {
        for (int i = 0; i < mainButtons.Length; i++) {
            if (mainButtons [i] == null) {
                continue;
            }

            // Each lambda captures its own copy of the index, so every button reports its own
            // position.
            var index = i;

            // A saved type is tested against i for goalkeepers and i+3 for outfield, and any type in the
            // saved list is toggled once. For the saved state to show correctly, the radios must
            // start in their opposite state.
            if (currentTypeSelected == SelectionType.PLAYER_TYPE && hasSavedPlayerTypes && rememberedPlayerTypeInts.Contains(isItGK ? i : i+3)) {
                if (isItGK) {
                    buttonsPlayerTypeGK [i].GetComponent<TransferRadioButton> ().ToggleRadio ();
                }
                else {
                    buttonsPlayerTypeOutfield [i].GetComponent<TransferRadioButton> ().ToggleRadio ();
                }
            }


            mainButtons [index].ButtonClick = () => {
                if (currentTypeSelected == SelectionType.PLAYER_TYPE) {
                    mainButtons [index].GetComponent<TransferRadioButton> ().ToggleRadio ();
                }
                else {
                    // OnValue fires before the modal closes, and the receiver gets the array
                    // index, not the displayed value.
                    OnValue.Invoke(index);
                    ColorButtonIndex (mainButtons, index, MainButton.ButtonColors.Blue);
                    // The newly chosen button turns blue first, then the previously chosen one
                    // turns green.
                    ColorButtonIndex (mainButtons, previousColoredButtonIndex, MainButton.ButtonColors.Green);
                    // Hiding is delayed by 0.1 seconds.
                    StartCoroutine(delayedModalClose);
                }
            };


        }
    }

    void ColorButtonIndex (MainButton[] buttonArray, int index, MainButton.ButtonColors color)
    {
        // An index past the end is clamped to the last button. For example, length 4 and index 7
        // colours button 3. A negative index, or a slot that is null, colours nothing.
        if (index >= buttonArray.Length) {
            index = buttonArray.Length - 1;
        }
        if (index >= 0 && buttonArray [index] != null) {
            buttonArray [index].ButtonColor = color;
        }

    }

    IEnumerator CloseModal ()
    {
        // The short wait comes before Modal.Instance.Hide.
        yield return new WaitForSeconds (0.1f);
        Modal.Instance.Hide ();
    }
}
