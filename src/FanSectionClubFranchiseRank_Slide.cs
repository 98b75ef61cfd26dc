/*
 * Shows a paged fan league standings list of franchises, filtered by one country or by the whole
 * world. OnShow reads the starting filter from the page options and loads the first page. Picking
 * a country in the sort modal resets the offset and loads again, and LoadNextPage appends the
 * following page. Each reply goes to the scroller controller, which reads resultsPerLoad from this
 * slide. The reply also supplies the country list the sort modal offers, with "world" in front.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class FanSectionClubFranchiseRank_Slide : Slide
{
    public FanSectionGlobalRankScrollerController fanSectionGlobalRankScrollerController;
    public MainButton sortButton;
    public SortByCountry_ModalContent sortByCountryModal;
    private string currentSelectedCountrySuffix;
    private List<string> countrySuffixes = new List<string>();
    /// <summary>
    /// The scroller controller caps rows per page at this value; one extra row is requested to
    /// detect a further page.
    /// </summary>
    public int resultsPerLoad = 20;
    public MagicScroll magicScrollContent;
    public MagicScroll magicScrollButton;
    public MagicScroll magicScrollTrophys;
    public GameObject errorLabel;
    private int loadOffset;
    private bool isNewPageLoad;

    [Header("Change Club")]
    public GameObject changeFranchiseObj;
    public TMPro.TextMeshProUGUI changeFranchiseText;
    public MainButton changeFranchiseBtn;

    public override string GetSlideName()
    {
        return string.Empty;
    }

    protected override void OnShow()
    {
        // "world" selects the global list; any other value is a country suffix.
        currentSelectedCountrySuffix = PageManager.Instance.GetPageOptions().GetString("sort_type");
        UpdateSortButtonLabel();
        sortButton.ButtonClick = delegate { PopSortCountryModal(); };
        loadOffset = 0;
        isNewPageLoad = true;
        LoadData();
    }

    private void LoadData()
    {
        Debug.Log("currentSelectedCountrySuffix: " + currentSelectedCountrySuffix);
        ShowLoadingOverlay();
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["country"] = currentSelectedCountrySuffix;
        data["limit"] = (resultsPerLoad + 1) + "";
        data["offset"] = loadOffset + "";

        APICallManager.Instance.Post(data, "club/get-fan-league-standings", OnDataSuccess, null);
    }

    private void OnDataSuccess(JObject data)
    {
        // A no_franchise error shows the change-franchise prompt, but the reply is still checked
        // for data below.
        if (data["error"] != null)
        {
            string errorString = data["error"].ToObject<string>();
            if (errorString.Equals("no_franchise"))
            {
                changeFranchiseObj.SetActive(true);
                changeFranchiseBtn.ButtonClick = delegate { ConfigManager.Instance.modalConfig.PopFranchiseFanModal(OnFranchiseChange); };
                string noFranchiseString = I2.Loc.ScriptLocalization.Get("Staff/Staff_modals/nofranchise_chosen_txt");
                changeFranchiseText.text = noFranchiseString.Replace("[franchise_medium]", DataManager.Instance.FRANCHISENAMEMED);

            }
        }
        
        // A new load also moves both scroll contents back to the top.
        if (isNewPageLoad)
        {
            magicScrollContent.magicScrollContent.localPosition = Vector3.zero;
            magicScrollButton.magicScrollContent.localPosition = Vector3.zero;
        }

        if (data["data"] != null)
        {
            // The controller takes an empty suffix as the global view, which this slide calls "world".
            fanSectionGlobalRankScrollerController.FillData(data, isNewPageLoad, currentSelectedCountrySuffix == "world" ? string.Empty : currentSelectedCountrySuffix);
            magicScrollButton.Set();
            magicScrollContent.Set();           
            magicScrollTrophys.Set();
            
        }
        else
        {
            // A reply without data shows the error label instead of filling the list.
            errorLabel.SetActive(true);
        }

        if (data["data"] != null)
        {
            // The countries array is expected whenever data is present. "world" is put first so
            // the modal lists the global option at the top.
            countrySuffixes = data["data"]["countries"].ToObject<List<string>>();
            countrySuffixes.Insert(0, "world");
        }
        HideLoadingOverlay();
    }

    private void OnFranchiseChange(Privelia.Franchise fran)
    {
        PageManager.Instance.ReloadPage();
    }

    private void UpdateSortButtonLabel()
    {
        // The global filter uses a localized label; otherwise the suffix is turned into a country
        // name.
        if (currentSelectedCountrySuffix == "world")
        {
            sortButton.labelText.text = I2.Loc.ScriptLocalization.Get("Clubs/Global");
        }
        else
        {
            sortButton.labelText.text = LocalizeHelper.CountryName(currentSelectedCountrySuffix);
        }
    }

    public void PopSortCountryModal()
    {
        SortByCountry_ModalContent content = Instantiate(sortByCountryModal);
        // A new selection starts again from offset 0 as a new page load.
        content.OnSortSelection = delegate (string countrySuffix)
        {
            currentSelectedCountrySuffix = countrySuffix;
            UpdateSortButtonLabel();
            loadOffset = 0;
            isNewPageLoad = true;
            LoadData();
        };
        // Just before the modal shows, it is filled with the current selection and the countries
        // from the last reply.
        Modal.Instance.OnBeforeShow = delegate { content.Set(currentSelectedCountrySuffix, countrySuffixes); };
        Modal.Instance.SetContent(content.gameObject).Show(false);
    }

    public void LoadNextPage()
    {
        // The offset advances by resultsPerLoad: 0, 20, 40 with the default value.
        loadOffset = loadOffset + resultsPerLoad;
        isNewPageLoad = false;
        LoadData();
    }
}
