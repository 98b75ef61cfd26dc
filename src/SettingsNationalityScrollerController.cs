/*
 * Builds the data behind the nationality scroller. FillFlagList reads every flag sprite from the
 * flag config and looks up each sprite name as a country. It sorts each country into one of six
 * continents, keeping each group ordered by name. It then flattens the groups into rows: one
 * divider row per continent, followed by rows of at most six flags. As the scroller's delegate, it
 * reports one fixed-height cell per row and fills each recycled cell view, giving it the modal
 * parent so taps reach the modal.
 */
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using UnityEngine;

public class SettingsNationalityScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public SettingsChangeNationality_ModalContent modalParent;
    public SettingsNationalityCellview flagCellView;
    private List<SettingsNationalityDataIndividual> _preSortedData;
    /// <summary>
    /// The row list the delegate methods index into. It stays null until FillFlagList runs with a
    /// scroller assigned.
    /// </summary>
    private List<SettingsNationalityData> _postSortedData;
    public EnhancedScroller myReportScroller;

    public void FillFlagList()
    {
        // Without a scroller, nothing is built and no delegate is set.
        if (myReportScroller != null)
        {
            _postSortedData = new List<SettingsNationalityData>();
            List<List<SettingsNationalityDataIndividual>> preSortedData = new List<List<SettingsNationalityDataIndividual>>();

            List<SettingsNationalityDataIndividual> europeData = new List<SettingsNationalityDataIndividual>();
            List<SettingsNationalityDataIndividual> NAData = new List<SettingsNationalityDataIndividual>();
            List<SettingsNationalityDataIndividual> SAData = new List<SettingsNationalityDataIndividual>();
            List<SettingsNationalityDataIndividual> AsiaData = new List<SettingsNationalityDataIndividual>();
            List<SettingsNationalityDataIndividual> OceaniaData = new List<SettingsNationalityDataIndividual>();
            List<SettingsNationalityDataIndividual> AfricaData = new List<SettingsNationalityDataIndividual>();

            for (int i = 0; i < ConfigManager.Instance.flagConfig.flagSprites.Length; i++)
            {
                SettingsNationalityDataIndividual flaggio = new SettingsNationalityDataIndividual();
                // The sprite's name is both the country lookup key and the id passed on when that
                // flag is chosen.
                CountryHelper.Country cuntry = CountryHelper.GetCountry(ConfigManager.Instance.flagConfig.flagSprites[i].name);

                flaggio.countryName = cuntry.name;
                flaggio.countryContinent = cuntry.continent;
                flaggio.flagSprite = ConfigManager.Instance.flagConfig.flagSprites[i];
                flaggio.flagId = ConfigManager.Instance.flagConfig.flagSprites[i].name;

                // Countries whose continent matches none of the six names are left out of the
                // grid.
                if (flaggio.countryContinent.Equals("Europe"))
                {
                    europeData.Add(flaggio);
                    // Each group is re-sorted after every add, so it is in name order once the
                    // loop ends. The string comparison follows the current culture.
                    europeData.Sort((SettingsNationalityDataIndividual x, SettingsNationalityDataIndividual y) => x.countryName.CompareTo(y.countryName));
                }
                else if (flaggio.countryContinent.Equals("North America"))
                {
                    NAData.Add(flaggio);
                    NAData.Sort((SettingsNationalityDataIndividual x, SettingsNationalityDataIndividual y) => x.countryName.CompareTo(y.countryName));
                }
                else if (flaggio.countryContinent.Equals("South America"))
                {
                    SAData.Add(flaggio);
                    SAData.Sort((SettingsNationalityDataIndividual x, SettingsNationalityDataIndividual y) => x.countryName.CompareTo(y.countryName));
                }
                else if (flaggio.countryContinent.Equals("Asia"))
                {
                    AsiaData.Add(flaggio);
                    AsiaData.Sort((SettingsNationalityDataIndividual x, SettingsNationalityDataIndividual y) => x.countryName.CompareTo(y.countryName));
                }
                else if (flaggio.countryContinent.Equals("Oceania"))
                {
                    OceaniaData.Add(flaggio);
                    OceaniaData.Sort((SettingsNationalityDataIndividual x, SettingsNationalityDataIndividual y) => x.countryName.CompareTo(y.countryName));
                }
                else if (flaggio.countryContinent.Equals("Africa"))
                {
                    AfricaData.Add(flaggio);
                    AfricaData.Sort((SettingsNationalityDataIndividual x, SettingsNationalityDataIndividual y) => x.countryName.CompareTo(y.countryName));
                }
            }
            // The add order sets both the continent order on screen and each divider index: Europe
            // 0, North America 1, South America 2, Asia 3, Oceania 4, Africa 5.
            preSortedData.Add(europeData);
            preSortedData.Add(NAData);
            preSortedData.Add(SAData);
            preSortedData.Add(AsiaData);
            preSortedData.Add(OceaniaData);
            preSortedData.Add(AfricaData);

            // The 1-based slot for the next flag in the current row; slot n goes to array index
            // n-1.
            int inRowCounter = 1;
            for (int i = 0; i < preSortedData.Count; i++)
            {
                SettingsNationalityData row = new SettingsNationalityData();
                row.isCountryDivider = true;
                row.countryDividerIndex = i;
                _postSortedData.Add(row);

                inRowCounter = 1;

                // A fresh row starts each continent, so flags from two continents never share a
                // row.
                row = new SettingsNationalityData();

                for (int ii = 0; ii < preSortedData[i].Count; ii++)
                {
                    row.countryNames[inRowCounter-1] = preSortedData[i][ii].countryName;
                    row.countryContinent = preSortedData[i][ii].countryContinent;
                    row.flagSprites[inRowCounter-1] = preSortedData[i][ii].flagSprite;
                    row.flagIds[inRowCounter-1] = preSortedData[i][ii].flagId;
                    inRowCounter++;

                    // A full row is stored, and a new one started, only if more countries remain;
                    // the last row is added after the loop. Example: 14 countries give rows of 6,
                    // 6 and 2, and exactly 12 give two rows with no empty one. A continent with no
                    // countries still gets its divider and one empty row.
                    if (inRowCounter > 6 && preSortedData[i].Count > ii + 1)
                    {
                        _postSortedData.Add(row);

                        inRowCounter = 1;
                        row = new SettingsNationalityData();
                    }
                }
                _postSortedData.Add(row);
            }

            // The scroller is set back to the top and given this as its delegate before
            // ReloadData, which asks the delegate for the new row count and cell views.
            myReportScroller.JumpToDataIndex(0);
            myReportScroller.Delegate = this;
            myReportScroller.ReloadData();
        }
    }


    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // One cell per row, dividers included.
        return _postSortedData.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {

        // Divider rows and flag rows use the same 75-unit height.
        return 75f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int
        cellIndex)
    {
        // The scroller can hand back a recycled view, so SetData shows or hides every slot instead
        // of relying on the view's earlier state.
        SettingsNationalityCellview cellView =
            scroller.GetCellView(flagCellView) as SettingsNationalityCellview;
        cellView.modalParent = modalParent;
        cellView.SetData(_postSortedData[dataIndex]);

        return cellView;
    }
}
