using System.Collections.Generic;
using System.Linq;
using EnhancedUI.EnhancedScroller;
using Privelia;
using UnityEngine;

/// <summary>
/// The country column of the franchise pick (FranchiseFan_ModalContent): one button per country,
/// and a tap fills the club column (ClubScrollerFiller) with that country's clubs. A tap on a club
/// opens the modal's confirmation for it.
/// </summary>
public class ClubCreateScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public FranchiseFan_ModalContent franchiseFanModal;
    public EnhancedScroller myCountryScroller;

    /// <summary>
    /// Country row; it carries a CountrySelecterButton that shows the flag and name.
    /// </summary>
    public EnhancedScrollerCellView countryCellViewPrefab;

    public ClubCreateScrollerFiller ClubScrollerFiller;

    public float countryCellSize = 90f;

    private List<string> _countries = new List<string>();
    private Dictionary<string, List<Franchise>> _clubsByCountry = new Dictionary<string, List<Franchise>>();
    private string _selectedCountry;

    /// <summary>
    /// Countries are listed by name, with the server's favoured countries (in their order) on top.
    /// </summary>
    public void FillScrollerCountries(List<string> countries, Dictionary<string, List<Franchise>> clubsByCountry)
    {
        _clubsByCountry = clubsByCountry ?? new Dictionary<string, List<Franchise>>();
        _countries = countries.OrderBy(x => CountryHelper.GetCountry(x).name).ToList();

        string[] favoured = DataManager.Instance.FranchisesCountrySort;
        if (favoured != null)
        {
            for (int i = favoured.Length - 1; i >= 0; i--)
            {
                if (_countries.Remove(favoured[i]))
                {
                    _countries.Insert(0, favoured[i]);
                }
            }
        }

        myCountryScroller.Delegate = this;
        myCountryScroller.ReloadData();
    }

    /// <summary>
    /// A country with no clubs leaves the club column as it was.
    /// </summary>
    public void SwitchCountry(string countryCode)
    {
        _selectedCountry = countryCode;

        // Only the rows on screen exist as buttons; the others pick up the selection when they
        // are built.
        foreach (CountrySelecterButton button in myCountryScroller.GetComponentsInChildren<CountrySelecterButton>())
        {
            button.SetSelected(button.countryCode.Equals(countryCode));
        }

        List<Franchise> clubs;
        if (_clubsByCountry.TryGetValue(countryCode, out clubs))
        {
            ClubScrollerFiller.FillScrollerClub(clubs, ConfigManager.Instance.flagConfig.GetFlagSprite(countryCode));
        }
    }

    public void SelectClub(Franchise clubInfo)
    {
        franchiseFanModal.SetFranchiseConfirm(clubInfo);
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _countries.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return countryCellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        EnhancedScrollerCellView cellView = scroller.GetCellView(countryCellViewPrefab);
        string countryCode = _countries[dataIndex];
        CountrySelecterButton button = cellView.GetComponent<CountrySelecterButton>();
        button.Set(countryCode);
        button.SetSelected(countryCode.Equals(_selectedCountry));
        button.mainButton.ButtonClick = () => { SwitchCountry(countryCode); };

        return cellView;
    }
}
