/*
 * Row data and cell view for the nationality grid. SettingsNationalityData is one scroller row:
 * either a continent divider or up to six flags held in parallel arrays.
 * SettingsNationalityDataIndividual holds one country before it is grouped into rows. The cell
 * view shows the matching divider or the row's flags and remembers each slot's country id.
 * ChangeNationality turns a slot index into a call to the modal's SetNationality.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EnhancedUI.EnhancedScroller;

public class SettingsNationalityData
{
    public string countryContinent;

    public bool isCountryDivider;

    public int countryDividerIndex;

    public SettingsNationalityScrollerController ownScrollerController;

    public bool isLastRowEmpty;

    /// <summary>
    /// Six slots per row, matching the six-wide rows the controller builds; a slot with no sprite
    /// counts as empty.
    /// </summary>
    public string[] flagIds = new string[6];

    public string[] countryNames = new string[6];

    public Sprite[] flagSprites = new Sprite[6];
}

public class SettingsNationalityDataIndividual
{
    public string flagId;
    public string countryName;
    public string countryContinent;
    public Sprite flagSprite;
}

public class SettingsNationalityCellview : EnhancedScrollerCellView
{
    public GameObject isCountries;
    public GameObject isDivider;

    [HideInInspector]
    public SettingsChangeNationality_ModalContent modalParent;

    public TMPro.TextMeshProUGUI[] countryNames;

    public GameObject[] countryDividers;
    public GameObject[] countryHolders;

    public Image[] flagImages = new Image[6];
    public string[] countryIds = new string[6];

    int chosenCountryInt = new int();

    public void SetData(SettingsNationalityData data)
    {


        if (data.isCountryDivider)
        {
            isCountries.SetActive(false);
            for (int i = 0; i < countryDividers.Length; i++)
            {
                countryDividers[i].SetActive(false);
            }
            // Only the divider at countryDividerIndex stays visible. The index is the continent's
            // position in the controller's list, so countryDividers needs one entry per continent.
            countryDividers[data.countryDividerIndex].SetActive(true);
            isDivider.SetActive(true);
        }
        else
        {
            isDivider.SetActive(false);
            isCountries.SetActive(true);

            for (int i = 0; i < flagImages.Length; i++)
            {
                // A slot is shown only when its sprite is set, so the unused slots of a short last
                // row are hidden.
                if (data != null && data.flagSprites[i] != null)
                {
                    countryHolders[i].SetActive(true);
                    countryIds[i] = data.flagIds[i];
                    countryNames[i].text = string.Empty;
                    flagImages[i].gameObject.SetActive(true);
                    flagImages[i].gameObject.name = data.flagIds[i];
                    flagImages[i].sprite = data.flagSprites[i];
                }
                else
                {
                    countryHolders[i].SetActive(false);
                }
            }
        }
    }

    public void ChangeNationality(int inputNationality)
    {
        if (Config.DEBUG) Debug.Log(inputNationality);

        // inputNationality is a slot index from 0 to 5 into countryIds, which holds the ids from
        // the last SetData.
        modalParent.SetNationality(countryIds[inputNationality]);
    }
}
