/*
 * Turns ladder JSON into rows for an EnhancedScroller: up to 20 ranked clubs from a page, an
 * optional show-more row, and an optional block of rows around the player's own club. FillData
 * either rebuilds the list or, for a later page, strips the trailing own-club block or show-more
 * row and then appends the new rows. The showOwnLadder flag is kept across calls and decides
 * whether the own-club block is appended. It turns off once the player's club shows up among the
 * ladder rows and turns back on when the rank passed in changes. The scroller reads rows through
 * the delegate methods at a fixed height.
 */
using UnityEngine;
using System.Collections.Generic;
using Privelia;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;

/// <summary>
/// One scroller row: either a ranked club, or a show-more row with isShowMoreButton set and the
/// other fields left at their defaults.
/// </summary>
public class LadderRanksScrollerData
{
    public Privelia.Club.LeaguelLevelType  leagueType;
    public string                       clubName;
    public string                       managerName;
    public int                          leagueLevel;
    public int                          rewardAmount;
    public int                          rankPosition;
    public int                          clubRating;
	public ClubKit 						clubKitForTshirt;
    public bool                         isShowMoreButton;
    public bool                         isOwnClub;

    public bool                         showFlag;
    public bool                         showShirt;
    public long                         clubID;
}

public class LadderRanksScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	public LadderRanksCellView          ladderRanksCellView;
	public EnhancedScroller             ladderRanksScroller;
	private List<LadderRanksScrollerData>	listData = new List<LadderRanksScrollerData>();
    private bool                        showOwnLadder = true;

    public System.Action<string>        OnCellClick;

    private bool                        playerClubIsOnLadder;
    private bool                        showMoreButtonAdded;
    private int                         ladderCount;
    /// <summary>
    /// Rank passed on the previous fill; a different rank switches the own-club block back on.
    /// </summary>
    private int                         savedRank;

    /// <summary>
    /// The ladder slide passes the server's ladder and own-ladder arrays, its first-load flag and
    /// paging offset, the own-ladder row count, whether this is the first show-more fill, and the
    /// player's rank under the active sort.
    /// </summary>
    public void FillData (JArray ladderData = null, JArray ownLadderData = null, bool firstLoad = false, int offset = 0, int ownLadderCount = 0, bool firstShowMore = false, int rankPos = 0)
    {
        if (savedRank != rankPos)
        {
            savedRank = rankPos;
            showOwnLadder = true;
        }
        
        // A first page, or the first show-more fill, starts from an empty list scrolled back to
        // the top.
        if ((firstLoad && offset == 0) || firstShowMore)
        {
            listData.Clear();
            ladderRanksScroller.JumpToDataIndex(0);
        }
        else if (showOwnLadder)
        {      
            // Removes the own-club block together with the show-more row just before it, so new
            // rows follow the ladder rows; e.g. 20 ladder rows, a show-more row and 5 own rows
            // make 26 entries, so indices 20 to 25 are removed.
            int totalLength = listData.Count - (ownLadderCount + 1);
            int removeCount = (ownLadderCount + 1);
            
            listData.RemoveRange(totalLength, removeCount);
        }
        else if (listData[listData.Count - 1].isShowMoreButton)
        {
            listData.RemoveAt(listData.Count - 1);
        }

        if (ladderData != null)
        {
            JToken[] ladderArray = ladderData.ToObject<JToken[]>();

            // Counts the whole array, including entries past 20 or after an early stop; the
            // show-more check below uses this count.
            ladderCount = ladderArray.Length;
            int data_count = 0;
            
            foreach (JToken t in ladderArray)
            {
                // Only the first 20 entries become rows; later iterations do nothing.
                if (data_count < 20)
                {
                    Club ladderClubData = Club.ClubFromToken(ladderData[data_count]["club"].ToObject<JToken>());

                    LadderRanksScrollerData scroller_data = new LadderRanksScrollerData();
                    int currRank = ladderData[data_count]["rank"].ToObject<int>();
                    
                    scroller_data.rankPosition  = currRank;
                    if (JsonUtilityFunctions.CheckIfJTokenExists (ladderData[data_count]["reward_credits"]))
                    {
                        scroller_data.rewardAmount = ladderData[data_count]["reward_credits"].ToObject<int>();
                    }
                    if (JsonUtilityFunctions.CheckIfJTokenExists(ladderData [data_count] ["rating"]))
                    {
                        scroller_data.clubRating =  ladderData [data_count] ["rating"].ToObject<int>();
                    }
					scroller_data.clubName      = ladderClubData.name;
					scroller_data.clubKitForTshirt = ladderClubData.kit;
					scroller_data.managerName   = ladderClubData.managerName;
                    scroller_data.clubID        = ladderClubData.id;

                    scroller_data.isOwnClub     = ladderClubData.isOwnClub;
                    scroller_data.leagueType    = ladderClubData.league_type;
                    scroller_data.leagueLevel   = ladderClubData.league_division;

                    // The own-club block is dropped when the player's club appears in the ladder
                    // and the rank passed in is 8 or better, or when the club appears at exactly
                    // that rank.
                    if (ladderClubData.isOwnClub == true && rankPos <= 8)
                    {
                        showOwnLadder = false;
                    }
                    if (currRank == rankPos && ladderClubData.isOwnClub == true)
                    {
                        showOwnLadder = false;
                    }
                    // On a first page with a 5-row own ladder, for a player ranked below 8 who has
                    // not appeared yet, the ladder stops after 3 rows; the list then reads top 3,
                    // show-more, then the 5 own rows.
                    if (firstLoad == true && 
                        ownLadderCount == 5 &&
                        data_count >= 3     &&
                        offset == 0         &&
                        showOwnLadder       &&
                        rankPos > 8)
                    {
                        break;
                    }

                    data_count++;
                    listData.Add(scroller_data);
                }
            }
        }
        
        // A page of 20 or more entries gets a show-more row after the ladder rows.
        if (ladderData != null && ladderCount >= 20)
        {
            LadderRanksScrollerData showMoreData = new LadderRanksScrollerData();
            
            showMoreData.isShowMoreButton = true;
            listData.Add(showMoreData);
        }

        // Own-ladder rows are appended after the show-more row, in server order.
        if (ownLadderData != null && showOwnLadder == true)
        {
            JToken [] ownLadderArray = ownLadderData.ToObject<JToken[]>();
            int own_data_count = 0;

            foreach (JToken f in ownLadderArray)
            {
                Club ownLadderClubData = Club.ClubFromToken(ownLadderData[own_data_count]["club"].ToObject<JToken>());
                
                LadderRanksScrollerData scroller_data = new LadderRanksScrollerData();

                scroller_data.rankPosition  = ownLadderData[own_data_count]["rank"].ToObject<int>();
                if (JsonUtilityFunctions.CheckIfJTokenExists (ownLadderData[own_data_count]["reward_credits"]))
                {
                    scroller_data.rewardAmount = ownLadderData[own_data_count]["reward_credits"].ToObject<int>();
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(ownLadderData[own_data_count]["rating"]))
                {
                    scroller_data.clubRating = ownLadderData[own_data_count]["rating"].ToObject<int>();
                }
                scroller_data.clubName      = ownLadderClubData.name;
				scroller_data.clubKitForTshirt = ownLadderClubData.kit;
				scroller_data.managerName   = ownLadderClubData.managerName;
                scroller_data.isOwnClub     = ownLadderClubData.isOwnClub;
                scroller_data.leagueType    = ownLadderClubData.league_type;
                scroller_data.leagueLevel   = ownLadderClubData.league_division;
                scroller_data.clubID        = ownLadderClubData.id;

                own_data_count ++;
                listData.Add(scroller_data);
            }
        }

        // When a later page ends on a club row and no own block is shown, the content height grows
        // by 0.01 units.
        if (listData.Count > 0 && listData[listData.Count - 1].isShowMoreButton == false && !showOwnLadder && !firstLoad)
        {
            Vector2 newSize = ladderRanksScroller.GetComponent<Pro11ScrollRect>().content.GetComponent<RectTransform>().sizeDelta;
            ladderRanksScroller.GetComponent<Pro11ScrollRect>().content.GetComponent<RectTransform>().sizeDelta = new Vector2(newSize.x, newSize.y + 0.01f);
        }
        // Track how many times show more button was presssed
        else if (firstLoad == true && !showOwnLadder)
        {
            // On a first load with no own block, this increments the slide's show-more counter;
            // when it reaches 1, the slide's next fill clears the list.
            PageManager.Instance.CurrentSlide.GetComponent<LadderRanks_Slide>().showMorePresses++;
        }
        ladderRanksScroller.Delegate = this;
    }
    
    private void AddShowMoreButton ()
    {
        LadderRanksScrollerData showMoreButtonData = new LadderRanksScrollerData();
        showMoreButtonData.isShowMoreButton = true;

        showMoreButtonAdded = true;        
        listData.Add (showMoreButtonData);
    }
    
    public int GetNumberOfCells (EnhancedScroller scroller)
    {
        return listData.Count;
    }

    public float GetCellViewSize (EnhancedScroller scroller, int dataIndex)
    {
        // Every row, including the show-more row, is 67 units tall.
        return 67f;
    }
    
    public EnhancedScrollerCellView GetCellView (EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // get a reference to a cell in the system
        LadderRanksCellView cellView = scroller.GetCellView (ladderRanksCellView) as LadderRanksCellView;
        
        if (OnCellClick != null) OnCellClick ("-1");
        if (OnCellClick != null) OnCellClick ("12");
        cellView.SetData (listData [dataIndex]);
        
        return cellView;
    }
}
