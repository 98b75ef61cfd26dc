/*
 * A button inside the super league table modal that picks either a division or a group, depending
 * on which selector panel of that modal is showing. OnEnable finds the modal's current content,
 * records the mode in isDivision or isGroup, and wires the click to report value back to the modal
 * and hide the selector. SetupBtnContent then lays the button out for the mode OnEnable recorded.
 * For divisions it also fills the label, abbreviation and badge from JSON data.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Privelia;
using Newtonsoft.Json.Linq;

public class ModalButton : MonoBehaviour
{
    public SuperLeagueTable_ModalContent modalScript;
    public MainButton btn;

    public int value;
    public bool isDivision;
    public bool isGroup;
    public GameObject divisionLevelObj;
    public TextMeshProUGUI divisionLevelLabel;
    public Image divisionBadgeImage;

    void OnEnable()
    {
        // GetComponent gives null when the current modal content is not the league table; then
        // neither flag changes and clicks do nothing.
        modalScript = Modal.Instance.CurrentContent.GetComponent<SuperLeagueTable_ModalContent>();

        if(modalScript != null)
        {
            if(modalScript.selectDivisionObj.activeSelf)
            {
                isDivision = true;
            }
            else if(modalScript.selectGroupObj.activeSelf)
            {
                isGroup = true;
            }
        }

        btn.ButtonClick = delegate {
            // The active panel is checked again at click time instead of using the stored flags.
            if(modalScript != null)
            {
                if (modalScript.selectDivisionObj.activeSelf)
                {
                    modalScript.SelectDivision(value, true);
                    modalScript.HideDivisionSelect();
                }
                else if (modalScript.selectGroupObj.activeSelf)
                {
                    modalScript.SelectGroup(value);
                    modalScript.HideGroupSelect();
                }
            }

        };
    }

    /// <summary>
    /// In division mode, data must hold "division" and "league_type"; a null data fails on the
    /// first lookup.
    /// </summary>
    public void SetupBtnContent(JToken data = null) // pass data only for division btn
    {
        if(isDivision)
        {
            divisionLevelObj.SetActive(true);

            int division = data["division"].ToObject<int>();
            btn.labelText.text = Divisioni2LConverter(data["league_type"] + string.Empty, division);

            btn.labelText.transform.localPosition = new Vector2(-25.7f, 1.44f);
            btn.buttonGraphics.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 70);
            btn.labelText.GetComponent<RectTransform>().sizeDelta = new Vector2(250, 70);

            // x = half the label's preferred width + half the badge width − 20, e.g. label 200 and
            // badge 60 give 100 + 30 − 20 = 110.
            divisionLevelObj.transform.localPosition = new Vector3(btn.labelText.preferredWidth / 2 + divisionLevelObj.GetComponent<RectTransform>().sizeDelta.x / 2 - 20, 
                                                                        divisionLevelObj.transform.localPosition.y, divisionLevelObj.transform.localPosition.z);
        }
        else if (isGroup)
        {
            divisionLevelObj.SetActive(false);

            btn.labelText.transform.localPosition = new Vector2(0, 1.44f);
            btn.buttonGraphics.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 70);
            btn.labelText.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 70);
        }
    }

    /// <summary>
    /// Sets the badge sprite as a side effect. "pd" returns the localized name and its
    /// abbreviation; "sl" appends the division, e.g. abbreviation + 2. Any other type comes back
    /// unchanged and leaves divisionLevelLabel as it was.
    /// </summary>
    private string Divisioni2LConverter(string leagueType, int division)
    {
        divisionBadgeImage.sprite = Club.ClubLeagueTypeIconFromToken(Club.ClubLeagueTypeFromToken(leagueType, division));

        switch (leagueType)
        {
            case ("pd"):
                leagueType = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Premier Division");
                divisionLevelLabel.text = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Premier Division.abbr");
                break;
            case ("sl"):
                leagueType = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Super League");
                divisionLevelLabel.text = I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/Super League.abbr") + division;
                break;
            default:
                break;
        }
        return leagueType;
    }
}
