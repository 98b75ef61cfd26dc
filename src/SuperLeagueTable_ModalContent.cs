/*
 * Runs a modal for picking a super league division and group, then reloads the tournament page
 * with that choice. Show must run first: it stores the division array, wires every button delegate
 * and seeds the selection from the table slide. The start view swaps to a division list or a group
 * list built from prefabs, and those lists are destroyed and cleared when hidden. The picks are
 * kept as 1-based positions in shared fields, which UpdateSelectorButtons turns into labels and a
 * badge. Confirming compares the choice with the slide's active values and opens the page only if
 * something changed.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using I2.Loc;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using Privelia;

public class SuperLeagueTable_ModalContent : MonoBehaviour
{
    public TextMeshProUGUI headerLabel;
    public MainButton closeButton;
    public MainButton closeDivisionObj;
    public MainButton closeGroupObj;
    public MainButton updateLeagueSelection;

    public MainButton btnDivision;
    public MainButton btnGroup;
    public MainButton btnGroupSearch;
    /// <summary>
    /// Filled only in the inspector; this class does not read these two lists.
    /// </summary>
    public List<string> stringDivisionList;
    public List<string> stringGroupList;

    /// <summary>
    /// Buttons spawned by the open division or group list; emptied on hide so that button i always
    /// stands for position i + 1.
    /// </summary>
    public List<GameObject> divisionButtons;
    public List<GameObject> groupButtons;

    /// <summary>
    /// 1-based position in divInfo; 0 means nothing chosen yet, and readers then use the first
    /// entry.
    /// </summary>
    private int selectedDivision;
    /// <summary>
    /// Group number being chosen; 0 is turned into 1 on confirm.
    /// </summary>
    private int selectedGroup;
    /// <summary>
    /// Group count of the current division. It decides between the button list and the search
    /// field, and caps typed values.
    /// </summary>
    private int amountGroup;

    /// <summary>
    /// Array of division entries, each read for "division", "league_type" and "groups".
    /// </summary>
    private JToken divInfo;

    public GameObject selectDivisionObj;
    public GameObject selectGroupObj;
    public GameObject selectStartObj;

    public GameObject divisionButtonPrefab;

    public GameObject groupButtonLayoutObj;
    public GameObject groupSearchLayoutObj;

    public TMP_InputField groupSearchInputField;
    public TextMeshProUGUI groupSearchMaxValueLabel;

    public Image divisionBadgeImage;
    public TextMeshProUGUI divisionIconText;
    public GridLayoutGroup divisionGrid;
    public GridLayoutGroup groupGrid;

    public SuperLeagueTable_Slide slTableSlide;

    /// <summary>
    /// Group shown on the group button whenever it is above 0; SelectGroup and the search keep it
    /// equal to selectedGroup.
    /// </summary>
    int groupNum = 0;

    /// <summary>
    /// Division number most recently resolved from divInfo.
    /// </summary>
    int divisionValue;

    private void Awake()
    {

    }

    private void OnEnable()
    {
        
    }

    /// <summary>
    /// A null slide keeps the slide stored by an earlier call, so the current group still comes
    /// from it.
    /// </summary>
    public void Show(JToken divisionInfo, SuperLeagueTable_Slide slide)
    {
        if(slide != null){ slTableSlide = slide; }    
        if(slTableSlide != null){ groupNum = slTableSlide.activeValueGroup; }    

        divInfo = divisionInfo;
        btnDivision.labelText.color = ColorSwatches.TextBlack;
        btnGroup.labelText.color = ColorSwatches.TextBlack;

        headerLabel.text = ScriptLocalization.Get("Tournaments/Select league");

        // The handlers are reassigned on every Show, so no handler from an earlier opening stays
        // attached.
        btnDivision.ButtonClick = delegate { ShowDivisionSelect(); };
        btnGroup.ButtonClick = delegate { ShowGroupSelect(); };

        closeButton.ButtonClick = delegate { Modal.Instance.Hide(); };
        closeDivisionObj.ButtonClick = delegate { HideDivisionSelect(); };
        closeGroupObj.ButtonClick = delegate { HideGroupSelect(); };

        // The closure uses the divisionInfo argument of this call, which is the same array stored
        // in divInfo.
        updateLeagueSelection.ButtonClick = delegate
        {
            Modal.Instance.Hide();

            if (selectedGroup == 0)
            {
                selectedGroup = 1;
            }
            
            // A position of 0 falls back to the first entry, matching UpdateSelectorButtons.
            int newDivision = 1;
            string newDiviLeagType = "pd";
            if (selectedDivision != 0)
            {
                newDivision = divisionInfo[selectedDivision - 1]["division"].ToObject<int>();
                newDiviLeagType = divisionInfo[selectedDivision - 1]["league_type"] + string.Empty;
                
            }
            else
            {
                newDivision = divisionInfo[0]["division"].ToObject<int>();
                newDiviLeagType = divisionInfo[0]["league_type"] + string.Empty;
            }

            PageOptions pageOptions = new PageOptions();
            // Nothing is reloaded when league type, division and group all equal the slide's
            // active values; the modal is only closed.
            if (slTableSlide != null && (slTableSlide.activeValueLeagueType + string.Empty).Equals(newDiviLeagType) &&slTableSlide.activeValueDivision == newDivision && slTableSlide.activeValueGroup == selectedGroup)
            {
                Modal.Instance.Hide();
            }
            else
            {
                // These three options tell the reopened super league page which table to load.
                pageOptions.Add("division_num", newDivision);
                pageOptions.Add("division_type", newDiviLeagType);
                pageOptions.Add("group", selectedGroup);

                Modal.Instance.Hide();
                PageManager.Instance.ShowPage(PageState.Page_Tournaments_SuperLeague, pageOptions, true);
            }
        };

        btnGroupSearch.ButtonClick = delegate
        {
            // An empty field makes the box shake instead of confirming.
            if(groupSearchInputField.text != string.Empty)
            {
                //Set value
                groupNum = int.Parse(groupSearchInputField.text);
                selectedGroup = groupNum;
				btnGroup.labelText.text = groupSearchInputField.text;
                //Close
                HideGroupSelect();
            }
            else
            {
                //Move left and right
                LeanTween.moveLocalX(groupSearchInputField.gameObject, 10f, 0.15f).setEase(LeanTweenType.easeShake).setOnComplete(delegate (){
                    LeanTween.moveLocalX(groupSearchInputField.gameObject, 0f, 0.05f).setEase(LeanTweenType.easeInOutQuad);
                });
            }
        };

        if (slTableSlide != null)
        {
            // For "pd" the slide's division number is used as the position; for any other type it
            // is shifted by one, so "sl" division 2 gives position 3 and divInfo[2] is read.
            if (slTableSlide.activeValueLeagueType == "pd")
                selectedDivision = slTableSlide.activeValueDivision;
            else
                selectedDivision = slTableSlide.activeValueDivision + 1;
            selectedGroup = slTableSlide.activeValueGroup;
        }

        UpdateSelectorButtons();

        PageManager.Instance.RestartMainCamCanvas();
    }
    
    /// <summary>
    /// Rewrites both selector labels from the shared fields and refreshes amountGroup, so it must
    /// run after any change of selectedDivision.
    /// </summary>
    public void UpdateSelectorButtons()
    {
        if (groupNum > 0)
        {
            btnGroup.labelText.text = groupNum + string.Empty;
        }
        else
        {
            btnGroup.labelText.text = selectedGroup + string.Empty;
        }

        if (selectedDivision != 0)
        {
            string leagueType = divInfo[selectedDivision - 1]["league_type"] + string.Empty;
            divisionValue = divInfo[selectedDivision - 1]["division"].ToObject<int>();

            btnDivision.labelText.text = Divisioni2LConverter(leagueType, divisionValue);
            amountGroup = divInfo[selectedDivision - 1]["groups"].ToObject<int>();
        }
        else
        {
            // Here selectedDivision is 0, so this reads the first entry.
            string leagueType = divInfo[selectedDivision]["league_type"] + string.Empty;
            divisionValue = divInfo[selectedDivision]["division"].ToObject<int>();

            btnDivision.labelText.text = Divisioni2LConverter(leagueType, divisionValue);
            amountGroup = divInfo[selectedDivision]["groups"].ToObject<int>();
        }

        // Puts the badge next to the label text. For a preferred width of 200 and a badge width of
        // 50: 100 - (25 - 35) = 110.
        Vector2 now = new Vector2((btnDivision.labelText.preferredWidth / 2) - (divisionBadgeImage.GetComponent<RectTransform>().sizeDelta.x / 2 - 35), 0);
        divisionBadgeImage.gameObject.transform.localPosition = now;
    }

    /// <summary>
    /// Sets the badge sprite and icon text and returns the display name. For "pd" both name and
    /// icon come from localization; "sl" with division 3 gives icon text "SL3" and the localized
    /// Super League name; any other type is returned unchanged and leaves the icon text as it was.
    /// </summary>
    string Divisioni2LConverter(string leagueType, int division = 0)
    {
        divisionValue = division;
        divisionBadgeImage.sprite = Club.ClubLeagueTypeIconFromToken(Club.ClubLeagueTypeFromToken(leagueType, division));
        switch (leagueType)
        {
            case "pd":
                leagueType = ScriptLocalization.Get("Tournaments/TourneyNames/Premier Division");
                divisionIconText.text = ScriptLocalization.Get("Tournaments/TourneyNames/Premier Division"+ ".abbr");
                break;
            case "sl":
                divisionIconText.text = leagueType.ToUpper() + division.ToString();
                leagueType = ScriptLocalization.Get("Tournaments/TourneyNames/Super League");
                break;
        }
        return leagueType;
    }

    void ShowDivisionSelect()
    {
        selectStartObj.SetActive(false);
        selectDivisionObj.SetActive(true);

        // Layout by entry count: up to 7 use a constraint count of 1, 8 to 14 fill vertically with
        // a count of 2, and more than 14 keep the grid settings as they are.
        JArray jArray = divInfo.ToObject<JArray>();

        if(jArray.Count <= 7)
        {
            divisionGrid.constraintCount = 1;
        }
        else if(jArray.Count <= 14)
        {
            divisionGrid.startAxis = GridLayoutGroup.Axis.Vertical;
            divisionGrid.constraintCount = 2;
        }

        for(int i = 0;  i < jArray.Count; i++)
        {
            divisionButtons.Add(Instantiate(divisionButtonPrefab, divisionGrid.transform));
            // The value is the list length after adding, which equals the 1-based position only
            // while the list began empty, as HideDivisionSelect leaves it.
            divisionButtons[divisionButtons.Count - 1].GetComponent<ModalButton>().value = divisionButtons.Count;
            divisionButtons[divisionButtons.Count - 1].GetComponent<ModalButton>().SetupBtnContent(jArray[i]);
        }

        if(selectedDivision == 0)
        {
            if (slTableSlide != null)
            {
                // With no division chosen, the slide's division number is taken as the position as
                // is, without the shift used in Show.
                SelectDivision(slTableSlide.activeValueDivision);
            }
            else
            {
                SelectDivision(1);
            }
        }
        else
        {
            SelectDivision(selectedDivision);
        }
    }

    /// <summary>
    /// Selects the devision amongst the shown divisions
    /// </summary>
    /// <param name="selection">The passed value</param>
    /// <param name="updateSelectorBtns">Bool value if you want to update the shown selector buttons if a different number gets corrected</param>
    public void SelectDivision(int selection, bool updateSelectorBtns = false)
    {
        // selection is a 1-based position and must lie between 1 and the entry count, or the index
        // is out of range.
        amountGroup = divInfo[selection - 1]["groups"].ToObject<int>();
        selectedDivision = selection;
        // If the current group does not exist in the new division, the group falls back
        // to 1. The chosen division button stays the one highlighted.
        if (groupNum > amountGroup)
        {
            selection = selectedDivision;
            groupNum = 1;
            selectedGroup = 1;

            UpdateSelectorButtons();
        }

        // Highlights the button at index selection - 1 and copies its label to the division
        // selector button.
        for (int i = 0; i < divisionButtons.Count; i++)
        {
            if (i == selection - 1)
            {
                divisionButtons[i].GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.BlueActive;
                btnDivision.labelText.text = divisionButtons[i].GetComponent<MainButton>().labelText.text;
            }
            else
            {
                divisionButtons[i].GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Green;
            }
        }

        // When this is true the selector button is rebuilt from the data, replacing the label
        // copied from the list button.
        if (updateSelectorBtns)
        {
            UpdateSelectorButtons();
        }
    }

    void ShowGroupSelect()
    {
        selectStartObj.SetActive(false);
        selectGroupObj.SetActive(true);

        // Up to 32 groups get one button each; more than 32 get a search field whose hint states
        // the maximum.
        if (amountGroup <= 32)
        {
            groupButtonLayoutObj.SetActive(true);
            groupSearchLayoutObj.SetActive(false);

            for (int i = 0; i < amountGroup; i++)
            {
                // Group buttons reuse the division prefab and get their number as both label and
                // value.
                groupButtons.Add(Instantiate(divisionButtonPrefab, groupGrid.transform));
                groupButtons[groupButtons.Count - 1].GetComponent<MainButton>().labelText.text = (i + 1) + string.Empty;
                groupButtons[groupButtons.Count - 1].GetComponent<ModalButton>().value = i + 1;
                groupButtons[groupButtons.Count - 1].GetComponent<ModalButton>().SetupBtnContent(null);
            }

            // Highlights the current group; if it exceeds the new button count, no button is
            // highlighted.
            SelectGroup(selectedGroup);
        }
        else
        {
            groupSearchLayoutObj.SetActive(true);
            groupButtonLayoutObj.SetActive(false);

            string newMaxValue = ScriptLocalization.Get("Tournaments/selectgroup_maxnumber");
            // With 40 groups, "[amount]" in the localized hint becomes "40".
            newMaxValue = newMaxValue.Replace("[amount]", amountGroup + string.Empty);
            groupSearchMaxValueLabel.text = newMaxValue;
            groupSearchInputField.textComponent.color = ColorSwatches.TextBlack;
        }
    }

    /// <summary>
    /// Caps typed input: text that is not an integer is left unchanged, a value above amountGroup
    /// becomes amountGroup (55 with 40 groups gives 40), and exactly "0" becomes "1".
    /// </summary>
    public void OnInputFieldEndEdit()
    {
        int enteredGroup;
        if (!int.TryParse(groupSearchInputField.text, out enteredGroup))
            return;

        if (enteredGroup > amountGroup)
            groupSearchInputField.text = amountGroup + string.Empty;
        else if(groupSearchInputField.text == "0")
            groupSearchInputField.text = "1";
    }

    /// <summary>
    /// Destroying and clearing the buttons lets the next ShowDivisionSelect number them from 1
    /// again.
    /// </summary>
    public void HideDivisionSelect()
    {
        foreach (GameObject obj in divisionButtons)
        {
            Destroy(obj);
        }
        divisionButtons.Clear();


        selectDivisionObj.SetActive(false);
        selectStartObj.SetActive(true);
    }

    public void HideGroupSelect()
    {
        foreach (GameObject obj in groupButtons)
        {
            Destroy(obj);
        }
        groupButtons.Clear();

        groupSearchLayoutObj.SetActive(false);
        groupButtonLayoutObj.SetActive(false);

        // Clears the search text so the next opening starts empty and the confirm button shakes
        // until a number is typed.
        groupSearchInputField.text = string.Empty;

        selectGroupObj.SetActive(false);
        selectStartObj.SetActive(true);
    }

    /// <summary>
    /// Keeps selectedGroup and groupNum equal; when the search layout is used there are no buttons,
    /// so only the two fields change.
    /// </summary>
    public void SelectGroup(int selection)
    {
        selectedGroup = selection;
        groupNum = selection;
        for (int i = 0; i < groupButtons.Count; i++)
        {
            if (i == selection - 1)
            {
                groupButtons[i].GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.BlueActive;
                btnGroup.labelText.text = groupButtons[i].GetComponent<MainButton>().labelText.text;
            }
            else
            {
                groupButtons[i].GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Green;
            }
        }
    }
}
