/*
 * Loads a paged list of club manager ranks for one franchise and hands it to the scroller
 * controller. OnEnable resets the page size and first-load flag, OnShow wires the cell click
 * handler and calls LoadData, and each reply lands in OnDataSuccess. A click carrying a negative
 * id asks for the next page, which moves the offset forward and reloads with isFirstLoad false so
 * the controller appends instead of replacing. The reply also colours the scarf from the franchise
 * kit or, when no franchise is chosen, shows a prompt that lets the player pick one and then
 * reloads the page.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using UnityEngine;

public class FanClubManagerRank_Slide : Slide
{
    public FanClubManagerRanksScrollerController fanClubManagerRanksScrollerController;
    public MagicScroll magicScroller;
    public GameObject errorLabel;
    private int entriesToLoad;
    private int entriesOffset;
    /// <summary>
    /// This is the number of rows per page. One extra row is requested so the controller can tell
    /// whether a further page exists.
    /// </summary>
    private const int PAGING_START_LIMIT = 20;
    private bool isFirstLoad;
    public TMPro.TextMeshProUGUI clubNameText;
    [Header("Scarf")]
    public GameObject scarfMainColor, scarfSecondaryColor;
    public CanvasGroup scarfCanvasGroup;

    [Header("Change Club")]
    public GameObject changeFranchiseObj;
    public TMPro.TextMeshProUGUI changeFranchiseText;
    public MainButton changeFranchiseBtn;

    public override string GetSlideName()
    {
        return string.Empty;
    }

    protected override void OnEnable()
    {
        // The scarf starts invisible and is faded in only after a successful load.
        scarfCanvasGroup.alpha = 0f;
        base.OnEnable();
        entriesToLoad = PAGING_START_LIMIT;
        isFirstLoad = true;
    }

    protected override void OnShow()
    {
        // The controller reports the show-more cell as "-1", so a negative id means paging and any
        // other id opens that club. int.Parse throws if the id is not numeric.
        fanClubManagerRanksScrollerController.OnCellClick = (clubId) =>
        {
            if (int.Parse(clubId) < 0)
                LoadNextPage();
            else
                CellPressed(clubId);
        };

        LoadData();
    }

    private void LoadData()
    {
        ShowLoadingOverlay();
        Dictionary<string, string> data = new Dictionary<string, string>();
        long franchiseId = PageManager.Instance.GetPageOptions().GetLong("franchise_id");
        // A franchise from the page options is used only when it is set and differs from the
        // player's own. Otherwise the player's franchise and its name are shown.
        if (franchiseId != 0 && franchiseId != DataManager.Instance.CLUBFRANCHISEID)
        {
            data["franchise_id"] = franchiseId + "";
            clubNameText.text = PageManager.Instance.GetPageOptions().GetString("club_name");
        }
        else
        {
            data["franchise_id"] = DataManager.Instance.CLUBFRANCHISEID + "";
            clubNameText.text = DataManager.Instance.FRANCHISENAMEMED;
        }
        // With 20 rows per page, the request asks for 21 entries from the current offset; the 21st
        // entry only signals that a show-more cell is needed.
        data["limit"] = (entriesToLoad + 1) + "";
        data["offset"] = entriesOffset + "";

        APICallManager.Instance.Post(data, "club/get-clubs-ranks",
            OnDataSuccess, null);
    }

    private void OnDataSuccess(JObject data)
    {
        // The list is filled only when there is no error, data has values, no season update is
        // flagged and a clubs array exists; any other success reply leaves the list unchanged.
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && data["data"].HasValues)
            {
                if (!JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["season_update"]))
                {
                    if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["clubs"]))
                    {
                        List<Privelia.Club> clubs = new List<Privelia.Club>();
                        foreach (JToken t in data["data"]["clubs"])
                        {
                            clubs.Add(Privelia.Club.ClubFromToken(t));
                        }

                        // If the reply has no franchise, the change-franchise prompt is shown,
                        // with the franchise name put into the localized text.
                        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["franchise"]))
                        {
                            Privelia.Franchise franchise = Privelia.Franchise.FranchiseFromToken(data["data"]["franchise"]);
                            SetColors(franchise.kit);
                        }
                        else
                        {
                            changeFranchiseObj.SetActive(true);
                            changeFranchiseBtn.ButtonClick = delegate { ConfigManager.Instance.modalConfig.PopFranchiseFanModal(OnFranchiseChange); };
                            string noFranchiseString = I2.Loc.ScriptLocalization.Get("Staff/Staff_modals/nofranchise_chosen_txt");
                            changeFranchiseText.text = noFranchiseString.Replace("[franchise_medium]", DataManager.Instance.FRANCHISENAMEMED);

                        }
                        LeanTween.alphaCanvas(scarfCanvasGroup, 1f, 0.2f).setEase(LeanTweenType.easeInQuad);
                        // An empty country suffix lets the controller append the player's own club
                        // whatever its country.
                        fanClubManagerRanksScrollerController.FillData(data, isFirstLoad, entriesToLoad, string.Empty, clubNameText.text);
                        magicScroller.Set();
                    }
                }
            }
        }
        else
        {
            // Only the no_franchise error shows the prompt; other errors just fall through to
            // hiding the overlay.
            string errorString = data["error"].ToObject<string>();
            if (errorString.Equals("no_franchise"))
            {
                changeFranchiseObj.SetActive(true);
                changeFranchiseBtn.ButtonClick = delegate { ConfigManager.Instance.modalConfig.PopFranchiseFanModal(OnFranchiseChange); };
                string noFranchiseString = I2.Loc.ScriptLocalization.Get("Staff/Staff_modals/nofranchise_chosen_txt");
                changeFranchiseText.text = noFranchiseString.Replace("[franchise_medium]", DataManager.Instance.FRANCHISENAMEMED);
            }
        }

        // This runs for both error and success replies.
        HideLoadingOverlay();
    }

    private void OnFranchiseChange(Privelia.Franchise fran)
    {
        // Picking a franchise reloads the whole page, so the list is fetched again for the new
        // choice.
        PageManager.Instance.ReloadPage();
    }

    public void SetColors(Privelia.ClubKit kit)
    {
        // two_colors_1 colours the main stripe, while two_colors_2 is shared by the secondary
        // stripe and the club name.
        scarfMainColor.GetComponent<Image>().color = UtilityFunctions.HexToColor(kit.two_colors_1);
        scarfSecondaryColor.GetComponent<Image>().color = UtilityFunctions.HexToColor(kit.two_colors_2);
        clubNameText.color = UtilityFunctions.HexToColor(kit.two_colors_2);
    }

    private void LoadNextPage()
    {
        // The offset advances by one page each time: 0, 20, 40 with the default size.
        entriesOffset = entriesOffset + entriesToLoad;
        isFirstLoad = false;
        LoadData();
    }

    private void CellPressed(string clubId)
    {
        PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", clubId));
    }
}
