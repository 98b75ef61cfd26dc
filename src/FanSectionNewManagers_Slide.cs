/*
 * Loads and shows the fan-ranks view of new managers for a club franchise. Each time it is shown,
 * it posts the franchise id to the club/get-club-fan-ranks2 endpoint. The response then colours
 * the scarf and club name from the franchise kit, fades the scarf in and hands the data to the
 * scroller controller. The loading overlay shown before the request is hidden when the reply
 * arrives.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FanSectionNewManagers_Slide : Slide
{
    public FanSectionNewManagerScroller fanSectionNewManagerScrollerController;
    public MagicScroll magicScroller;
    public TMPro.TextMeshProUGUI clubNameText;
    public GameObject errorLabel;

    int entriesToLoad;
    int entriesOffset;
    const int PAGING_START_LIMIT = 20;

    bool isFirstLoad;

    [Header("Scarf")]
    public GameObject scarfMainColor;
    public GameObject scarfSecondaryColor;
    public CanvasGroup scarfCanvasGroup;

    public override string GetSlideName()
    {
        return string.Empty;
    }

    protected override void OnEnable()
    {
        // Hidden on enable so the scarf only appears after a valid response fades it in.
        scarfCanvasGroup.alpha = 0;
        base.OnEnable();

        entriesToLoad = PAGING_START_LIMIT;

        isFirstLoad = true;
    }

    protected override void OnShow()
    {
        LoadData();
    }

    void LoadData()
    {
        ShowLoadingOverlay(true);
        Dictionary<string, string> args = new Dictionary<string, string>();
        // A franchise_id of 0 in the page options, or one equal to the user's own franchise, falls
        // back to the user's own franchise id and name.
        long franchiseId = PageManager.Instance.GetPageOptions().GetLong("franchise_id", 0);
        if ( franchiseId != 0 && franchiseId != DataManager.Instance.CLUBFRANCHISEID)
        {
            args["franchise_id"] = franchiseId + "";
            clubNameText.text = PageManager.Instance.GetPageOptions().GetString("club_name", null);
        }
        else
        {
            args["franchise_id"] = DataManager.Instance.CLUBFRANCHISEID + "";
            clubNameText.text = DataManager.Instance.FRANCHISENAMEMED;
        }
        APICallManager.Instance.Post(args, "club/get-club-fan-ranks2", OnDataSuccess);
    }

    void OnDataSuccess(JObject data)
    {
        // Only a response with no error, a non-empty data object and no season_update refills the
        // list. Anything else leaves the scarf hidden and the previous list in place.
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && data["data"].HasValues 
            && !JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["season_update"]))
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["franchise"]))
            {
                var franchise = Privelia.Franchise.FranchiseFromToken(data["data"]["franchise"]);
                Debug.Log(franchise.kit.two_colors_1);
                SetColors(franchise.kit);
            }
            LeanTween.alphaCanvas(scarfCanvasGroup, 1, 0.2f).setEase(LeanTweenType.easeOutCubic);
            fanSectionNewManagerScrollerController.FillData (data);
            magicScroller.Set ();    
        }

        // Runs on both branches so the overlay is removed whether or not the reply was used.
        HideLoadingOverlay();
    }

    public void SetColors(Privelia.ClubKit kit)
    {
        scarfMainColor.GetComponent<Image>().color = UtilityFunctions.HexToColor(kit.two_colors_1);
        scarfSecondaryColor.GetComponent<Image>().color = UtilityFunctions.HexToColor(kit.two_colors_2);
        clubNameText.color = UtilityFunctions.HexToColor(kit.two_colors_2);
    }

    void CellPressed(string clubId)
    {
        PageManager.Instance.ShowPage(PageState.Page_Club, PageOptions.GetInstance("club_id", clubId));
    }
}
