/*
 * Turns a club-ranks reply into row records for an EnhancedScroller and serves them back through
 * the scroller delegate methods. FillData either starts a fresh list or, on a follow-up page,
 * first strips the show-more and own-club rows it appended before, then appends up to
 * resultsToShow ranked clubs. When the player's club was not among them, a row for the 'own' club
 * may follow the ranked rows, and a show-more row goes last when the reply held more entries than
 * were shown. GetCellView wires each reused row's buttons to OnCellClick, passing the row's club
 * id, or "-1" for show-more.
 */
using System;
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class FanClubManagerRanksScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public FanClubManagerRanksCellView fanClubManagerRanksCellView;
    public EnhancedScroller fanClubManagerRanksScroller;
    /// <summary>
    /// Set by the owning slide; it receives a club id, or "-1" from the show-more row.
    /// </summary>
    public Action<string> OnCellClick;
    List<FanClubManagerRanksScrollerData> listData = new List<FanClubManagerRanksScrollerData>();
    [HideInInspector]
    public bool isClubManagerRanking;
    /// <summary>
    /// These flags remember what FillData appended at the end of the list, so the next page can
    /// remove exactly those rows.
    /// </summary>
    private bool playerClubIsOnList;

    private bool showMoreButtonAdded;
    private bool ownClubAdded;
    private FanClubManagerRanksScrollerData substitutedCellData;

    /// <summary>
    /// countrySuffix filters the appended own-club row, and an empty suffix accepts any country.
    /// clubname fills every row in the simple layout.
    /// </summary>
    public void FillData(JObject data, bool firstLoad, int resultsToShow, string countrySuffix = "", string clubname = "")
    {
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["franchise"]))
            {
                Privelia.Franchise franchise = Privelia.Franchise.FranchiseFromToken(data["data"]["franchise"]);
            }
        }


        List<Privelia.Club> clubs = new List<Privelia.Club>();
        foreach (JToken t in data["data"]["clubs"])
        {
                clubs.Add(Privelia.Club.ClubFromToken(t));
           
        }

        // The reply is expected to carry an 'own' club next to the clubs array.
        Privelia.Club ownClub = Privelia.Club.ClubFromToken(data["data"]["own"].ToObject<JToken>());

        if (firstLoad)
        {
            listData.Clear();
            // A fresh list also scrolls back to the first row immediately.
            fanClubManagerRanksScroller.JumpToDataIndex(0, 0, 0, true, EnhancedScroller.TweenType.immediate, 0, null);
            playerClubIsOnList = false;
            ownClubAdded = false;
        }
        else
        {
            // Removal order matters here: show-more is always added last, and an appended own-club
            // row sits just before it.
            if (showMoreButtonAdded)
            {
                listData.RemoveAt(listData.Count - 1);
                showMoreButtonAdded = false;
            }

            // The own-club row was appended only when the club was missing from the ranked rows,
            // so it is removed only in that case.
            if (!playerClubIsOnList && ownClubAdded)
            {
                listData.RemoveAt(listData.Count - 1);
                ownClubAdded = false;
            }            
        }

        // The loop stops at resultsToShow. With 21 clubs and 20 to show, the last club gets no row
        // and only triggers the show-more row below.
        for (int i = 0; i < clubs.Count && i < resultsToShow; i++)
        {
            FanClubManagerRanksScrollerData cellData = new FanClubManagerRanksScrollerData();
            Privelia.Club club = clubs[i];
            if (club != null)
            {
                if (isClubManagerRanking)
                {
                    cellData.managerPosAndName = club.listRank + ".  " + club.managerName;
                    cellData.clubName = club.name;
                    cellData.showFlag = true;
                    cellData.showShirt = true;
                    cellData.clubKitForTshirt = club.kit;
                    cellData.managerName = club.managerName;
                    cellData.rankPosition = club.listRank + "";
                    if (club.id == DataManager.Instance.CLUBID)
                    {
                        cellData.isOwnClub = true;
                    }
                }
                else
                {
                    cellData.managerPosAndName = club.listRank + ".  " + club.managerName;
                    cellData.showFlag = true;
                    cellData.clubName = clubname;
                    cellData.showShirt = true;
                    cellData.clubKitForTshirt = club.kit;
                    cellData.managerName = club.managerName;
                    cellData.rankPosition = club.listRank + "";
                    cellData.isSimpleLayout = true;
                    // In the simple layout, any club of the player's franchise counts as own, not
                    // just the player's club.
                    if (club.franchiseId == DataManager.Instance.CLUBFRANCHISEID)
                    {
                        cellData.isOwnClub = true;
                    }
                }

                // Presence is tracked by club id in both layouts; once set, the flag stays true
                // across later pages until a fresh load.
                if (club.id == DataManager.Instance.CLUBID)
                {
                    playerClubIsOnList = true;
                }

                cellData.leagueLevel = club.league_division;
                cellData.userId = club.userId;
                // The club's own isOwnClub value is written last, so it decides the highlight for
                // ranked rows.
                cellData.isOwnClub = club.isOwnClub;
                if (club.hasLeagueType)
                {
                    cellData.leagueLevelType = club.league_type;
                    cellData.hasLeagueType = true;
                }
                else
                {
                    cellData.hasLeagueType = false;
                }
                cellData.clubId = club.id;
                cellData.countryId = club.managerCountry;
                cellData.attackSkill = club.strenght.attacking;
                cellData.midSkill = club.strenght.midfeilding;
                cellData.defenseSkill = club.strenght.defending;
                cellData.keeperSkill = club.strenght.goalkeeping;
                listData.Add(cellData);
            }
        }

        // The own-club row is considered only when the player's club appeared in no row so far and
        // the country filter matches.
        if (!playerClubIsOnList)
        {
            if (countrySuffix == ownClub.country || countrySuffix == String.Empty)
            {
                //add own club to the end of the list
                FanClubManagerRanksScrollerData ownCellData = new FanClubManagerRanksScrollerData();
                if (isClubManagerRanking)
                {
                    ownCellData.managerPosAndName = ownClub.listRank + ".  " + ownClub.managerName;
                    ownCellData.clubName = ownClub.name;
                    ownCellData.showFlag = true;
                    ownCellData.showShirt = true;
                    ownCellData.clubKitForTshirt = ownClub.kit;
                    ownCellData.managerName = ownClub.managerName;
                    ownCellData.rankPosition = ownClub.listRank + "";
                    if (ownClub.id == DataManager.Instance.CLUBID)
                    {
                        ownCellData.isOwnClub = true;
                    }
                }
                else
                {
                    ownCellData.managerPosAndName = ownClub.listRank + ".  " + ownClub.managerName;
                    ownCellData.managerName = ownClub.managerName;
                    ownCellData.rankPosition = ownClub.listRank + "";
                    ownCellData.isSimpleLayout = true;
                    ownCellData.showFlag = true;
                    // In the simple layout, the row counts as own when the own club's franchise
                    // equals the first listed club's franchise, which must be positive. With no
                    // clubs in the reply, the row is not added.
                    if (clubs.Count > 0)
                    {
                        if (clubs[0].franchiseId > 0 && ownClub.franchiseId == clubs[0].franchiseId)
                        {
                            ownCellData.isOwnClub = true;
                        }
                    }

                }

                ownCellData.leagueLevel = ownClub.league_division;
                ownCellData.userId = ownClub.userId;
                if (ownClub.hasLeagueType)
                {
                    ownCellData.leagueLevelType = ownClub.league_type;
                    ownCellData.hasLeagueType = true;
                }
                else
                {
                    ownCellData.hasLeagueType = false;
                }
                ownCellData.clubId = ownClub.id;
                ownCellData.countryId = ownClub.managerCountry;
                ownCellData.attackSkill = ownClub.strenght.attacking;
                ownCellData.midSkill = ownClub.strenght.midfeilding;
                ownCellData.defenseSkill = ownClub.strenght.defending;
                ownCellData.keeperSkill = ownClub.strenght.goalkeeping;
                // Only rows flagged as own are appended; ownClubAdded records this so the next
                // page can take the row off again.
                if (ownCellData.isOwnClub)
                {
                    listData.Add(ownCellData);
                    ownClubAdded = true;
                }
            }
        }

        // For example, limit 21 returns 21 clubs and 21 > 20, so a show-more row follows; 15 clubs
        // means there is no further page.
        if (clubs.Count > resultsToShow)
        {
            AddShowMoreButton();
        }

        // The delegate is set once the list is complete, so the scroller reads the finished rows.
        fanClubManagerRanksScroller.Delegate = this;
    }

    private void AddShowMoreButton()
    {
        FanClubManagerRanksScrollerData showMoreButtonCellData = new FanClubManagerRanksScrollerData();
        showMoreButtonCellData.isShowMoreButton = true;
        showMoreButtonAdded = true;
        listData.Add(showMoreButtonCellData);
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return listData.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row, including show-more, is 75 units tall.
        return 75f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        FanClubManagerRanksCellView cellView = scroller.GetCellView(fanClubManagerRanksCellView) as FanClubManagerRanksCellView;
        // Handlers are reassigned on every call because the scroller reuses views. The standard
        // handler reads clubId at click time, after SetData below has stored it.
        cellView.buttonShowMore.ButtonClick = delegate
        {
            if (OnCellClick != null)
                OnCellClick("-1");
        };

        cellView.buttonStandardCell.ButtonClick = delegate
        {
            if (OnCellClick != null)
                OnCellClick(cellView.clubId);
        };
        cellView.SetData(listData[dataIndex]);
        return cellView;
    }
}
