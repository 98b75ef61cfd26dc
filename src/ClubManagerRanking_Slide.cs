/*
 * Shows a paged club ranking, global or filtered by country, inside a scroller. On show it reads
 * the sort country from the page options, wires the sort button and cell clicks, and posts a ranks
 * request. The success callback fills the scroller controller, refreshes three MagicScroll views
 * and stores the returned country list for the sort modal. Picking a country resets paging and
 * reloads, while a cell id below zero asks for the next page. If a franchise filter was sent and
 * the response has a null franchise, a prompt to choose one appears, and choosing one reloads the
 * page.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;
using System;
using TMPro;
using I2.Loc;
using UnityEngine.UI;
using Privelia;

public class ClubManagerRanking_Slide : Slide
{
	public FanClubManagerRanksScrollerController fanClubManagerRanksScrollerController;
    public MainButton sortButton;
	public SortByCountry_ModalContent sortByCountryModal;

    private string currentSelectedCountrySuffix;

    public MagicScroll magicScrollContent;
    public MagicScroll magicScrollButton;
    public MagicScroll magicScrollTrophys;
    public GameObject errorLabel;

    /// <summary>
    /// Page size, reset to PAGING_START_LIMIT on every enable; it is also the step LoadNextPage
    /// adds to offset.
    /// </summary>
    private int entriesToLoad;
    private int offset;
    private const int PAGING_START_LIMIT = 20;
    /// <summary>
    /// True when the list should be treated as a fresh fill and scrolled to the top; LoadNextPage
    /// sets it false.
    /// </summary>
    private bool isFirstLoad;

    /// <summary>
    /// Country codes offered in the sort modal; after each successful load, index 0 holds an empty
    /// string that stands for the global ranking.
    /// </summary>
    private List<string> countrySuffixes = new List<string>();

    private long franchiseID;

    [Header("Change fran")]
    public GameObject changeFranchiseObj;
    public TextMeshProUGUI changeFranchiseText;
    public MainButton changeFranchiseBtn;

    public override string GetSlideName()
    {
        return string.Empty;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Only the page size and the first-load flag are reset here; offset is reset to 0 only
        // when a country is picked.
        entriesToLoad = PAGING_START_LIMIT;
        isFirstLoad = true;
    }

    protected override void OnShow()
    {
        currentSelectedCountrySuffix = PageManager.Instance.GetPageOptions().GetString("sort_type");

        fanClubManagerRanksScrollerController.isClubManagerRanking = true;

        UpdateSortButtonLabel();

        sortButton.ButtonClick = () =>
        {
            PopSortCountryModal();
        };

        fanClubManagerRanksScrollerController.OnCellClick = (string clubId) =>
        {
            // int.Parse throws on a non-numeric id. A negative id such as "-1" acts as the
            // load-more cell, and any other id opens that club's page.
            int convID = int.Parse(clubId);
            if(convID < 0)
            {
                LoadNextPage();
            }
            else
            {
                CellPressed(clubId);
            }
        };

        LoadData();
    }
    
    private void LoadData()
    {
        ShowLoadingOverlay();
        Dictionary<string, string> data = new Dictionary<string, string>();
        franchiseID = PageManager.Instance.GetPageOptions().GetLong("franchise_id");
        // An empty suffix means the global ranking, so the franchise filter is sent as 0; a zero
        // franchiseID also stops OnDataSuccess from showing the franchise prompt.
        if (currentSelectedCountrySuffix.Equals(string.Empty))
        {
            franchiseID = 0;
        }
        data["franchise_id"] = franchiseID + string.Empty;
        data["country"] = currentSelectedCountrySuffix;
        // The limit is one more than the page size, so the default 20 sends "21", while FillData
        // gets the plain page size.
        data["limit"] = (entriesToLoad + 1) + string.Empty;
        data["offset"] = this.offset + string.Empty;

        APICallManager.Instance.Post(data, "club/get-clubs-ranks", OnDataSuccess, null);
    }

    private void OnDataSuccess(JObject data)
    {
        // The prompt needs a nonzero franchise filter and a response whose "franchise" key is
        // present but explicitly JSON null.
        if(franchiseID > 0 && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && data["data"]["franchise"] != null && data["data"]["franchise"].Type == JTokenType.Null)
        {
            changeFranchiseObj.SetActive(true);
            changeFranchiseBtn.ButtonClick = () =>
            {
                ConfigManager.Instance.modalConfig.PopFranchiseFanModal(OnFranchiseChange);
            };

            string str = ScriptLocalization.Get("Staff/Staff_modals/nofranchise_chosen_txt");
            changeFranchiseText.text = str.Replace("[franchise_medium]", DataManager.Instance.FRANCHISENAMEMED);
        }

        // On a fresh load both scroll contents return to their origin, and a vertical normalized
        // position of 1 puts the list at its top.
        if (isFirstLoad)
        {
            magicScrollContent.magicScrollContent.transform.localPosition = Vector3.zero;
            magicScrollButton.magicScrollContent.transform.localPosition = Vector3.zero;
            magicScrollContent.scroller.ScrollRect.verticalNormalizedPosition = 1f;
        }

        // The response is used only when it has no error token, has non-empty data and has no
        // season_update token; otherwise the error label shows and the scroller is not refilled.
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && data["data"].HasValues && !JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["season_update"]))
        {
            errorLabel.SetActive(false);
            fanClubManagerRanksScrollerController.FillData(data, isFirstLoad, entriesToLoad, currentSelectedCountrySuffix);

            magicScrollButton.Set();
            magicScrollContent.Set();
            magicScrollTrophys.Set();

            // The country list is replaced on each successful load, and the empty global entry is
            // put first so the modal lists it at the top.
            countrySuffixes = data["data"]["countries"].ToObject<List<string>>();
            countrySuffixes.Insert(0, string.Empty);
        }
        else
        {
            errorLabel.SetActive(true);
        }

        // The overlay is hidden on both the success and the error branch.
        HideLoadingOverlay();
    }

    private void OnFranchiseChange(Franchise fran)
    {
        PageManager.Instance.ReloadPage();
    }

    private void UpdateSortButtonLabel()
    {
        if (currentSelectedCountrySuffix == string.Empty)
        {
            sortButton.labelText.text = ScriptLocalization.Get("Clubs/Global");
        }
        else
        {
            sortButton.labelText.text = LocalizeHelper.CountryName(currentSelectedCountrySuffix);
        }
    }
    
    public void PopSortCountryModal()
    {
        // Each tap makes a new modal instance from the prefab.
        SortByCountry_ModalContent modalContent = Instantiate(sortByCountryModal);

        // A new country restarts paging, with offset 0 and a fresh-load flag, before fetching.
        modalContent.OnSortSelection = (string countrySuffix) =>
        {
            currentSelectedCountrySuffix = countrySuffix;
            UpdateSortButtonLabel();
            offset = 0;
            isFirstLoad = true;
            LoadData();
        };

        // The modal is filled just before showing, using the current suffix and the countries from
        // the latest successful load.
        Modal.Instance.OnBeforeShow = () =>
        {
            modalContent.Set(currentSelectedCountrySuffix, countrySuffixes);
        };

        Modal.Instance.SetContent(modalContent.gameObject).Show();
    }

    public void LoadNextPage()
    {
        // With the default page size, offset moves 0 → 20 → 40 on successive load-more clicks.
        this.offset += entriesToLoad;
        isFirstLoad = false;
        LoadData();
    }

    private void CellPressed(string clubId)
    {
        PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", clubId));
    }
}
