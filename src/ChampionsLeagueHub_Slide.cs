/*
 * Entry slide for the international cup. It shows the loading overlay on enable, posts an empty
 * request to "tournament/get-international-cup" when shown, and routes on the response: a pending
 * season update, the knockout page, the group view opened at the player's group, the not-qualified
 * page, or an error message. The overlay is hidden here only on the paths that stay on this slide.
 */
using I2.Loc;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChampionsLeagueHub_Slide : Slide
{
    public TextMeshProUGUI errorMessage;
    public MainButton backButton;
    public GameObject suPendingObj;

    public override string GetSlideName()
    {
        return string.Empty;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        backButton.ButtonClick = delegate
        {
            PageManager.Instance.ShowPage(PageState.Page_Tournaments);
        };

        PageManager.ShowLoadingOverlay();
    }

    protected override void OnShow()
    {
        LoadData();
    }

    void LoadData()
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();
        APICallManager.Instance.Post(postData, "tournament/get-international-cup", OnDataSuccess);
    }

    /// <summary>
    /// Checks are ordered: a season update wins first, then whether the cup is drawn, and only then
    /// in_cup and status decide the target page.
    /// </summary>
    void OnDataSuccess(JObject data)
    {
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["season_update"]) && data["data"]["season_update"].ToObject<bool>())
        {
            HideLoadingOverlay();
            suPendingObj.SetActive(true);
            return;
        }
        else if(data["data"]["cup_drawn"].ToObject<bool>())
        {
            // A club outside the cup can still view the knockout stage, but only once knockout
            // data exists.
            if (!data["data"]["in_cup"].ToObject<bool>() && data["data"]["status"].ToObject<string>() == "knock_out" && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["knockout"]) && data["data"]["knockout"].HasValues)
            {
                PageManager.Instance.ShowPage(PageState.Page_Tournaments_CL_Knockout, PageOptions.GetInstance("CL_Data", data), false);
                return;
            }
            else if(data["data"]["in_cup"].ToObject<bool>())
            {
                // Group standings for A stand in for all groups being present before the group
                // view is opened.
                if(data["data"]["status"].ToObject<string>() == "group" && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["all_groups_standings"]["A"]) && data["data"]["all_groups_standings"]["A"].HasValues)
                {
                    // Turns the player's group letter into a slide index, e.g. "D" gives 3; an
                    // unmatched letter leaves 0, which opens group A.
                    int slideViewToOpen = 0;
                    switch(data["data"]["group_standings"]["group_name"].ToObject<string>())
                    {
                        case "A":
                            slideViewToOpen = 0;
                            break;

                        case "B":
                            slideViewToOpen = 1;
                            break;

                        case "C":
                            slideViewToOpen = 2;
                            break;

                        case "D":
                            slideViewToOpen = 3;
                            break;

                        case "E":
                            slideViewToOpen = 4;
                            break;

                        case "F":
                            slideViewToOpen = 5;
                            break;

                        case "G":
                            slideViewToOpen = 6;
                            break;

                        case "H":
                            slideViewToOpen = 7;
                            break;
                    }
                    // The whole response is passed as "CL_Data", which the group view page reads
                    // when enabled.
                    PageManager.Instance.ShowPage(PageState.Page_Tournaments_CL_GroupView, PageOptions.GetInstance("CL_Data", data), false, slideViewToOpen);
                    
                }
                else if(data["data"]["status"].ToObject<string>() == "knock_out" && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["knockout"]) && data["data"]["knockout"].HasValues)
                {
                    PageManager.Instance.ShowPage(PageState.Page_Tournaments_CL_Knockout, PageOptions.GetInstance("CL_Data", data), false);
                }
                else
                {
                    PopErrorMessage(ScriptLocalization.Get("Games/Error/NoDataAvailable"));
                }
            }
            else
            {
                PageManager.Instance.ShowPage(PageState.Page_Tournaments_CL_NotQualified, false);
            }
        }
        else if(JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["in_cup"]) && !data["data"]["in_cup"].ToObject<bool>())
        {
            PageManager.Instance.ShowPage(PageState.Page_Tournaments_CL_NotQualified, false);
        }
        else
        {
            // The cup is not drawn and in_cup is missing or true, so the waiting-for-draw text is
            // shown.
            PopErrorMessage(ScriptLocalization.Get("Matches/NextMatch/WaitingForDraw"));
        }
    }

    void PopErrorMessage(string msg)
    {
        errorMessage.gameObject.SetActive(true);
        errorMessage.text = msg;
        HideLoadingOverlay();
    }
}
