/*
 * Runs the country list of the team-selection screen and links it to the club list. One row is
 * built per country code, rows are sorted by country name, and the codes in DataManager's sort
 * array are then moved to the top. CountryCellView shows these rows. Pressing a country highlights
 * its cell, resets the other bound cells, refills ClubScrollerFiller with that country's clubs and
 * flag, and hides the popular-clubs label. Pressing a club hands its Franchise to the slide's
 * selection modal.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine.UI;
using Privelia;

public class CountryCellView : EnhancedScrollerCellView
{
    public TextMeshProUGUI countryNameText;
    public Image countryFlag;
    public GameObject swooshEffect;

    string countryID;
    TeamSelectScrollerController teamSelectScrollerController;

    public MainButton buttonChangeCountry;

    public void SetData(TeamSelectScrollerData data, TeamSelectScrollerController teamSelectScrollerControllerSent)
    {
        buttonChangeCountry.ButtonClick = () => { ChangeCountry(); };
        // Lets SwitchCountry reach the cell showing this row so it can reset that cell's sprite.
        data.ownCellView = this;
        countryID = data.countryId;
        countryNameText.text = data.country.name;
        gameObject.name = countryID;

        teamSelectScrollerController = teamSelectScrollerControllerSent;
        countryFlag.sprite = data.countryFlag;
        // Compares against the selection copied into the row, so the active sprite comes back when
        // a cell is rebound. Before any choice selectedId is null and the cell gets the plain
        // sprite.
        if (countryID.Equals(data.selectedId))
        {
            GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGreenActive;
        }
        else
        {
            GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGreen;
        }
    }

    void ChangeCountry()
    {
        swooshEffect.SetActive(true);
        teamSelectScrollerController.SwitchCountry(countryID);
        teamSelectScrollerController.DisablePopClubs();
        // Set after SwitchCountry, because SwitchCountry resets every bound cell, this one
        // included, to the plain sprite.
        GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGreenActive;
    }
}

public class TeamSelectScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public TeamSelect_Slide teamSlectSlide;
    public EnhancedScroller myCountryScroller;
    public CountryCellView countryCellViewPrefab;
    private List<TeamSelectScrollerData> _data = new List<TeamSelectScrollerData>();

    public ClubScrollerFiller ClubScrollerFiller;
    public GameObject popText;
    public GameObject flagResize;

    Franchise selectedClub;
    string selectedID;

    public Dictionary<string, Sprite> FlagIndex = new Dictionary<string, Sprite>();

    Dictionary<string, List<Privelia.Franchise>> clubsByCountry = new Dictionary<string, List<Privelia.Franchise>>();
    List<string> allCountries = new List<string>();

    public void SwitchCountry(string CountryId)
    {
        foreach (TeamSelectScrollerData item in _data)
        {
            if(item.ownCellView != null)
            {
                item.ownCellView.GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGreen;
                // selectedID is only updated inside this check, so if no row has a bound cell the
                // stored selection stays unchanged.
                item.selectedId = CountryId;
                selectedID = CountryId;
            }
        }

        // A country with no entry in clubsByCountry leaves the club list as it was.
        if (clubsByCountry.ContainsKey(CountryId))
        {
            ClubScrollerFiller.FillScrollerClub(clubsByCountry[CountryId], ConfigManager.Instance.flagConfig.GetFlagSprite(CountryId));
        }
    }

    public void DisablePopClubs()
    {
        popText.SetActive(false);
        // A near-zero duration makes this an almost instant resize to 0.75 width and full height;
        // the Vector2 becomes a Vector3 with z 0.
        LeanTween.scale(flagResize, new Vector2(0.75f, 1), 0.00001f);
    }

    public void SelectClub(Franchise clubInfo)
    {
        selectedClub = clubInfo;
        teamSlectSlide.ShowSelectionModal(selectedClub);
    }

    public void FillScrollerCountries(List<string> countries, Dictionary<string, List<Privelia.Franchise>> infoOnClubs)
    {
        if (myCountryScroller != null)
        {
            // Both references are stored as given, so SwitchCountry later reads from the caller's
            // dictionary.
            allCountries = countries;
            clubsByCountry = infoOnClubs;

            // set up the data
            for (var i = 0; i < countries.Count; i = i + 1)
            {
                TeamSelectScrollerData thisData = new TeamSelectScrollerData();
                thisData.country = CountryHelper.GetCountry(allCountries[i]);
                thisData.countryName = thisData.country.name;
                thisData.countryId = allCountries[i];
                thisData.countryFlag = ConfigManager.Instance.flagConfig.GetFlagSprite(allCountries[i]);
                thisData.selectedId = selectedID;
                // Rows are appended to _data, which this method does not clear first.
                _data.Add(thisData);
            }
            _data = _data.OrderBy(x => x.countryName).ToList();
            if (DataManager.Instance.FranchisesCountrySort != null)
            {
                // Walks the sort array backwards and inserts each code at the front, so the first
                // code ends up on top. For example, ["ES","GB"] moves GB up, then ES, which gives
                // ES, GB, then the rest alphabetically.
                for (int s = DataManager.Instance.FranchisesCountrySort.Length - 1; s >= 0; s = s - 1)
                {
                    MoveCountriesToTop(_data, DataManager.Instance.FranchisesCountrySort[s]);
                }
            }

            myCountryScroller.Delegate = this;
        }
    }

    void MoveCountriesToTop(List<TeamSelectScrollerData> listOfCountries, string countryCode)
    {
        // Codes with no matching row are ignored.
        TeamSelectScrollerData movingMe = _data.Find(X => X.country.countryCode.Equals(countryCode));
        if (movingMe == null) return;
        listOfCountries.Remove(movingMe);
        listOfCountries.Insert(0, movingMe);
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every country row is 90 units tall.
        return 90f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        CountryCellView cellView = scroller.GetCellView(countryCellViewPrefab) as CountryCellView;
        // Passes this controller so that the cell's click reaches SwitchCountry and
        // DisablePopClubs.
        cellView.SetData(_data[dataIndex], this);

        return cellView;
    }
}

/// <summary>
/// A single row shared by both scrollers: club rows fill clubName and clubInfo, while country rows
/// fill the country fields, ownCellView and selectedId.
/// </summary>
public class TeamSelectScrollerData
{
    public string clubName;
    public string countryName;
    public string countryId; // base id (key)
    public Privelia.Franchise clubInfo;
    public Sprite countryFlag;
    public CountryCellView ownCellView;
    /// <summary>
    /// The country chosen at the time the row was built or last switched, compared with countryId
    /// to decide the highlight.
    /// </summary>
    public string selectedId;
    public CountryHelper.Country country;
}
