/*
 * Shows a ladder ranking table that the player can sort by world, country, club or league. Each
 * sort button stores the chosen sort key and the player's cached rank for that sort. It then
 * resets paging, highlights itself and posts a request to tournament/get-ladder. A successful
 * response fills the four own-rank labels, keeps the own-ladder and ladder arrays, and hands them
 * with the paging state to the scroller controller. A failed request restores the sort key, rank
 * and button colour of the last table that loaded, and pageIsLoading blocks sort clicks until a
 * response or failure arrives.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using TMPro;
using I2.Loc;
using System.Text.RegularExpressions;

public class LadderRanks_Slide : Slide 
{
	//-----------------------------------------------------------------------------------------------------------------
    [Space]
    [HideInInspector] public bool                       isFirstLoad = true;
    /// <summary>
    /// Set while a request is in flight and cleared by both callbacks; the sort buttons ignore
    /// clicks while it is true.
    /// </summary>
    private bool                                        pageIsLoading = false;
    /// <summary>
    /// The player's rank under the active sort, passed to the scroller so it can place the own row;
    /// -1 means none chosen yet, and the first successful response replaces it with the world rank.
    /// </summary>
    [HideInInspector] public int                        ownCurrentRank = -1;

    [Header("Sorting Buttons")]
    public MainButton                                   worldRank;
    public MainButton                                   countryRank;
    public MainButton                                   clubRank;
    public MainButton                                   leagueRank;
    
    [Space]
    public TextMeshProUGUI                              worldRankValue;
    public TextMeshProUGUI                              countryRankValue;
    public TextMeshProUGUI                              clubRankValue;
    public TextMeshProUGUI                              leagueRankValue;
    public TextMeshProUGUI                              updateLabel;
    public GameObject                                   updateIcon;
    
    /// <summary>
    /// Server sort key of the requested table, set by the buttons to "global", "country",
    /// "franchise_id" or "division".
    /// </summary>
    [HideInInspector] public string                     sortType;
    
    [Space]
    private JArray                                      ownLadderData = null;
    private JArray                                      ladderData = null;
    /// <summary>
    /// Row count of the last own-ladder array received; while it is zero, missing own ranks show as
    /// "-".
    /// </summary>
    private int                                         ownLadderCount = 0;
    /// <summary>
    /// Set to zero on every new sort and incremented by the scroller controller; when it equals 1,
    /// the next fill clears and rebuilds the list.
    /// </summary>
    public int                                          showMorePresses;
    public int                                          offset = 0;
    public int                                          limit = 21;
    private int                                         ownWorldRank;
    private int                                         ownCountryRank;
    private int                                         ownClubRank;
    private int                                         ownLeagueRank;
    /// <summary>
    /// Sort key and rank of the last table that loaded successfully, used by OnDataFail to undo a
    /// sort change whose request failed.
    /// </summary>
    private string                                      shownSortType;
    private int                                         shownRank = -1;
    
    [Header("Scroller - List")]
    public LadderRanksScrollerController                ladderScroller;

    //-----------------------------------------------------------------------------------------------------------------
    public void Awake ()
    {
        // Each handler runs only when no request is pending and the sort actually changes, and
        // loads the cached own rank for that sort before requesting, so the response can mark the
        // player's row.
        worldRank.ButtonClick = delegate 
        { 
            if (pageIsLoading == false && sortType != "global")
            {
                ownCurrentRank = ownWorldRank;
                sortType = "global";
                LoadNewData ("global", worldRank);
            }
        };
        countryRank.ButtonClick = delegate 
        { 
            if (pageIsLoading == false && sortType != "country")
            {
                ownCurrentRank = ownCountryRank;
                sortType = "country";
                LoadNewData ("country", countryRank);
            }
        };
        clubRank.ButtonClick = delegate 
        { 
            if (pageIsLoading == false && sortType != "franchise_id")
            {
                ownCurrentRank = ownClubRank;
                sortType = "franchise_id";
                LoadNewData ("franchise_id", clubRank);
            }
        };
        leagueRank.ButtonClick = delegate 
        { 
            if (pageIsLoading == false && sortType != "division")
            {
                ownCurrentRank = ownLeagueRank;
                sortType = "division";
                LoadNewData ("division", leagueRank);
            }
        };

        Load (sortType);
    }
	
	/// <summary>
	/// The type argument is overwritten with sortType, so callers choose the table by setting
	/// sortType first. The body maps the sort key to value (1 by default) plus limit and offset as
	/// strings; e.g. the default first page sends global=1, limit=21, offset=0.
	/// </summary>
	public void Load (string type, int value = 1)
    {
        ShowLoadingOverlay(true);
        pageIsLoading = true;

        type = sortType;

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict[type] = value + "";
		dict["limit"] = limit + "";
        dict["offset"] = offset + "";
        
        APICallManager.Instance.Post(dict, "tournament/get-ladder", OnDataSuccess, OnDataFail);   
    }
    
    void OnDataSuccess(JObject data) 
    {
        // A response with an error token goes to OnDataFail, which also clears the loading state,
        // so that branch returns before the code at the end.
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) == false)
        {
            // own_ranks gives the rank under all four sorts; the club rank is read from the
            // "franchise" key while its sort key is "franchise_id".
            if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"]["own_ranks"]) && data ["data"]["own_ranks"].HasValues)
            {
                JObject ownRanks = data["data"]["own_ranks"].ToObject<JObject>();
                ownWorldRank = ownRanks["global"].ToObject<int>();
                ownCountryRank = ownRanks["country"].ToObject<int>();
                ownClubRank = ownRanks["franchise"].ToObject<int>();
                ownLeagueRank = ownRanks["division"].ToObject<int>();

                // Only the first response seeds the current rank; later ones keep the rank that
                // the sort buttons set.
                if (ownCurrentRank == -1)
                {
                    ownCurrentRank = ownWorldRank;
                }
                
                worldRankValue.text = ownWorldRank + "";
    			countryRankValue.text = ownCountryRank + "";
    			clubRankValue.text = ownClubRank + "";
    			leagueRankValue.text = ownLeagueRank + "";
            }
            else if (ownLadderCount == 0)
            {
                // Without own ranks, the labels become "-" only when no own-ladder rows have
                // arrived yet.
                worldRankValue.text = "-";
                countryRankValue.text = "-";
                clubRankValue.text = "-";
                leagueRankValue.text = "-";
            }
            
            // Own ladder data is kept from earlier responses when a response leaves it out; ladder
            // data is kept only while paging.
            if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"]["own_ladder"]) && data ["data"]["own_ladder"].HasValues && data ["data"]["own_ladder"] != null)
            {
                ownLadderData = data ["data"]["own_ladder"].ToObject<JArray>();
                ownLadderCount = ownLadderData.Count;
            }

            if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"]["ladder"]) && data ["data"]["ladder"].HasValues && data ["data"]["ladder"] != null)
            {
                ladderData = data ["data"]["ladder"].ToObject<JArray>();  
            }
            else if (offset == 0)
            {
                ladderData = new JArray();
            }

            // Records this table as the shown one before filling, so a later failed sort change
            // can revert to it.
            shownSortType = sortType;
            shownRank = ownCurrentRank;
            
            // The sixth argument tells the scroller that this is the first show-more fill, which
            // makes it clear its list.
            if (showMorePresses == 1)
            {
                ladderScroller.FillData(ladderData, ownLadderData, isFirstLoad, offset, ownLadderCount, true, ownCurrentRank);
            } 
            else
            {
                ladderScroller.FillData(ladderData, ownLadderData, isFirstLoad, offset, ownLadderCount, false, ownCurrentRank);
            }

            // Places the update icon to the left of the label text: the label's x, minus half the
            // text width, minus the icon width. The text width is used when it is narrower than
            // the label rect, otherwise the rect width; e.g. label x 0, rect 200, text 120, icon
            // 30 gives x = 0 - 60 - 30 = -90.
            if (updateLabel.preferredWidth < updateLabel.rectTransform.sizeDelta.x)
            {
                updateIcon.transform.localPosition = new Vector3(updateLabel.transform.localPosition.x - 0.5f * updateLabel.preferredWidth - 
                    updateIcon.GetComponent<RectTransform>().sizeDelta.x, 
                    updateLabel.transform.localPosition.y, 0f);
            }
            else
            {
                updateIcon.transform.localPosition = new Vector3(updateLabel.transform.localPosition.x - 0.5f * updateLabel.rectTransform.sizeDelta.x - 
                    updateIcon.GetComponent<RectTransform>().sizeDelta.x, 
                    updateLabel.transform.localPosition.y, 0f);   
            }   
        }
        else
        {
            OnDataFail(data["error"] + string.Empty);
            return;
        }

        pageIsLoading = false;
        HideLoadingOverlay();
    }

    /// <summary>
    /// Logs the error, and if the failed request was for a different sort than the table on screen,
    /// restores that sort key, rank and button highlight; the nested conditional maps "global" or
    /// any other key to the world button.
    /// </summary>
    void OnDataFail(string error) 
    {
        Debug.LogWarning(error);
        if (shownSortType != null && sortType != shownSortType)
        {
            sortType = shownSortType;
            ownCurrentRank = shownRank;
            ButtonColorHandler (shownSortType == "country" ? countryRank : shownSortType == "franchise_id" ? clubRank : shownSortType == "division" ? leagueRank : worldRank);
        }
        HideLoadingOverlay();
        pageIsLoading = false;
    }

    /// <summary>
    /// Starts a fresh table with the first-load flag on and the show-more count and offset at zero,
    /// then requests it and highlights the button at once, before any response arrives.
    /// </summary>
    public void LoadNewData (string type, MainButton btnType)
    {
        isFirstLoad = true;
        showMorePresses = 0;
        offset = 0;

        Load(type);
        ButtonColorHandler (btnType);
    }
    
    /// <summary>
    /// Sets all four buttons blue and then the pressed one green, so exactly one button is
    /// highlighted.
    /// </summary>
    private void ButtonColorHandler (MainButton pressedBtn)
    {
        worldRank.ButtonColor = MainButton.ButtonColors.Blue;
        countryRank.ButtonColor = MainButton.ButtonColors.Blue;
        clubRank.ButtonColor = MainButton.ButtonColors.Blue;
        leagueRank.ButtonColor = MainButton.ButtonColors.Blue;
        
        pressedBtn.ButtonColor = MainButton.ButtonColors.Green;        
    }
}



public class LadderRanks_Page : TalbeTo
{
	public override string GetPageName()
	{
        // The page title is two localised strings joined with " - ".
        return ScriptLocalization.Get("Tournaments/TourneyNames/Ladder Match") + " - " + ScriptLocalization.Get("Tournaments/Table");
	}
}
