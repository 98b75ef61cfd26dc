/*
 * Builds the list of cell data for one column of the bracket and serves it to an EnhancedScroller
 * as its delegate. FillData parses a knockout column from JSON. Pairs of fixtures become two-leg
 * ties with a computed winner, a single fixture becomes the final, and a missing column becomes
 * placeholder cells. FillGroupData builds one four-club cell per group, A to H, from the standings
 * JSON. Drag events are forwarded to knockOutScroller, and GetCellView hands each recycled cell
 * the slide reference and then its data entry.
 */
using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.EventSystems;
using Newtonsoft.Json.Linq;

public class CLMatchScrollerController : MonoBehaviour, IEnhancedScrollerDelegate, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Receives the forwarded drag events and supplies matchCellSize for cell heights.
    /// </summary>
    public KnockOutScroller knockOutScroller;
    public CLMatchCellView championsLeagueScheduleMatchCellView;
    public ChampionsLeagueKnockOut_Slide championsLeagueKnockOutSlide;
    public EnhancedScroller enhancedScroller;

    /// <summary>
    /// Set by FillGroupData. It doubles every cell's height, since one flag covers the whole
    /// scroller.
    /// </summary>
    private bool isGroupScroller;
    /// <summary>
    /// Both fill methods append to this list, and its count is the scroller's cell count.
    /// </summary>
    private List<CLMatchCellData> listOfCellData = new List<CLMatchCellData>();

    /// <summary>
    /// Passes the dragged object's Pro11ScrollRect to knockOutScroller so it can start a
    /// synchronised drag.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        knockOutScroller.StartSyncDrag(eventData.pointerDrag.GetComponent<Pro11ScrollRect>());
    }

    public void OnDrag(PointerEventData eventData)
    {
        knockOutScroller.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        knockOutScroller.OnEndDrag(eventData);
    }
    /// <summary>
    /// columnIndexJson is the key of this column's fixture array in data. A cellAmount of 1 marks
    /// the final, and any other value means the fixtures are read two at a time as the first and
    /// second leg of one tie. For example, 8 fixtures give 4 cells, which expects an even count
    /// with legs adjacent.
    /// </summary>
    public void FillData(JToken data, string columnIndexJson, int columnIndex, int cellAmount)
    {
        // When the column key is absent, cellAmount placeholder cells are added instead.
        if (JsonUtilityFunctions.CheckIfJTokenExists(data[columnIndexJson]))
        {
            JToken[] matches = data[columnIndexJson].ToObject<JToken[]>();
            if (cellAmount != 1)
            {
                for (int i = 0; i < matches.Length; i = i + 2)
                {
                    CLMatchCellData newCellData = new CLMatchCellData();
                    Privelia.Fixture match1 = Privelia.Fixture.FixtureFromToken(matches[i]);
                    Privelia.Fixture match2 = Privelia.Fixture.FixtureFromToken(matches[i + 1]);
                    // Club IDs stay 0 for a team that does not exist yet. The exists flags are
                    // only ever set to true here and otherwise keep their false default.
                    newCellData.clubIDs = new long[2];
                    if (match1.homeTeamExists)
                    {
                        newCellData.clubIDs[0] = match1.homeTeam_Info.id;
                        newCellData.homeExists = match1.homeTeamExists;
                    }
                    if (match1.awayTeamExists)
                    {
                        newCellData.clubIDs[1] = match1.awayTeam_Info.id;
                        newCellData.awayExists = match1.awayTeamExists;
                    }

                    //show results only we club exists
                    if (match1.awayTeamExists && match1.homeTeamExists && match1.show_score)
                    {
                        newCellData.showScoreA = true;
                        newCellData.cellMatchA = new int[2];
                        newCellData.cellMatchA[0] = match1.home_score;
                        newCellData.cellMatchA[1] = match1.away_score;

                    }
                    //show results of second match only if both clubs exist
                    if (match2.awayTeamExists && match2.homeTeamExists && match2.show_score)
                    {
                        newCellData.showScoreB = true;
                        newCellData.cellMatchB = new int[2];
                        newCellData.cellMatchB[0] = match2.away_score;
                        newCellData.cellMatchB[1] = match2.home_score;
                    }
                    // The first-leg home club is club A and its opponent club B. A club wins if it
                    // won one leg and did not lose the other. Otherwise aggregates are compared
                    // (A: match1 home plus match2 away), then away goals (A: match2 away against
                    // B: match1 away). Equal away goals fall to 2. For example, 0-1 then home 1,
                    // away 3 gives each club one leg and 3-3 on aggregate, but A scored 3 away
                    // goals to B's 1, so winningTeam is 1.
                    if (match1.homeTeamExists && match1.show_score && match1.awayTeamExists && match2.show_score)
                    {
                        //If first leg home team scores more, and second leg away team scores more
                        if ((match1.home_score > match1.away_score && (match2.home_score < match2.away_score)) ||
                            ((match1.home_score >= match1.away_score && match2.home_score < match2.away_score)) ||
                            ((match1.home_score > match1.away_score && match2.home_score <= match2.away_score)))
                        {
                            //Home team wins
                            newCellData.winningTeam = 1;
                        }
                        //same as above but reversed
                        else if ((match1.home_score < match1.away_score && (match2.home_score > match2.away_score)) ||
                            ((match1.home_score <= match1.away_score && match2.home_score > match2.away_score)) ||
                            ((match1.home_score < match1.away_score && match2.home_score >= match2.away_score)))
                        {
                            //Away team wins
                            newCellData.winningTeam = 2;
                        }
                        //If still tied, use aggregate goals, then the away goal rule
                        else if (match1.home_score + match2.away_score > match1.away_score + match2.home_score)
                        {
                            //Home team wins
                            newCellData.winningTeam = 1;
                        }
                        else if (match1.home_score + match2.away_score < match1.away_score + match2.home_score)
                        {
                            //Away team wins
                            newCellData.winningTeam = 2;
                        }
                        else if (match2.away_score > match1.away_score)
                        {
                            //Home team wins
                            newCellData.winningTeam = 1;
                        }
                        else
                        {
                            //Away team wins
                            newCellData.winningTeam = 2;
                        }
                    }

                    //Add names to cell data
                    newCellData.clubNames = new string[2];
                    // Arrays are sized 2 whether or not both teams exist. A missing side keeps a
                    // null name, manager and kit and a franchise ID of 0.
                    newCellData.managerNames = new string[2];
                    newCellData.clubKits = new Privelia.ClubKit[2];
                    newCellData.franchiseIDs = new long[2];
                    if (match1.homeTeamExists)
                    {
                        // The display name is the medium club name followed by the inline flag for
                        // the club's country.
                        newCellData.clubNames[0] = match1.homeTeam_Info.name_medium + InlineFlags.getFlag(match1.homeTeam_Info.country);
                        newCellData.managerNames[0] = match1.homeTeam_Info.manager_name;
                        newCellData.clubKits[0] = match1.homeTeam_Info.clubkit;
                        newCellData.franchiseIDs[0] = match1.homeTeam_Info.clubs_franchise_id;
                    }
                    if (match1.awayTeamExists)
                    {
                        newCellData.clubNames[1] = match1.awayTeam_Info.name_medium + InlineFlags.getFlag(match1.awayTeam_Info.country);
                        newCellData.managerNames[1] = match1.awayTeam_Info.manager_name;
                        newCellData.clubKits[1] = match1.awayTeam_Info.clubkit;
                        newCellData.franchiseIDs[1] = match1.awayTeam_Info.clubs_franchise_id;
                    }

                    //add to list
                    listOfCellData.Add(newCellData);
                }
            }
            //if cell amount is 1, it's the final match, therefore it has one result.
            else
            {
                CLMatchCellData newCellData = new CLMatchCellData();
                if (cellAmount == 1)
                {
                    newCellData.isLastDivision = true;
                }
                // Only the first fixture of the column is read. Club IDs here come from the
                // fixture's own home and away ID fields rather than from the team info objects.
                Privelia.Fixture match1 = Privelia.Fixture.FixtureFromToken(matches[0]);
                newCellData.clubIDs = new long[2];
                if (match1.homeTeamExists)
                {
                    newCellData.clubIDs[0] = match1.home_team_id;
                }
                if (match1.awayTeamExists)
                {
                    newCellData.clubIDs[1] = match1.away_team_id;
                }

                //update the club exists flags
                newCellData.homeExists = match1.homeTeamExists;
                // Unlike the two-leg branch, both flags are copied directly, so they are
                // explicitly false for missing teams.
                newCellData.awayExists = match1.awayTeamExists;

                //show results only if there are two clubs in the match
                if (match1.homeTeamExists && match1.awayTeamExists && match1.show_score)
                {
                    // For the final, resultsClubA holds [home score, away score] rather than a
                    // two-leg breakdown.
                    newCellData.showScoreA = true;
                    newCellData.resultsClubA = new int[2];
                    newCellData.resultsClubA[0] = match1.home_score;
                    newCellData.resultsClubA[1] = match1.away_score;
                }

                //the final match's winning team is whichever one has the higher score
                if (match1.home_score > match1.away_score)
                {
                    // Any result that is not a home win, draws included, yields 2. The cell view
                    // only applies winningTeam when showScoreA is set.
                    newCellData.winningTeam = 1;
                }
                else
                {
                    newCellData.winningTeam = 2;
                }

                //Add names to cell data
                newCellData.clubNames = new string[2];
                newCellData.managerNames = new string[2];
                newCellData.clubKits = new Privelia.ClubKit[2];
                newCellData.franchiseIDs = new long[2];
                if (match1.homeTeamExists)
                {
                    newCellData.clubNames[0] = match1.homeTeam_Info.name_medium + InlineFlags.getFlag(match1.homeTeam_Info.country);
                    newCellData.managerNames[0] = match1.homeTeam_Info.manager_name;
                    newCellData.clubKits[0] = match1.homeTeam_Info.clubkit;
                    newCellData.franchiseIDs[0] = match1.homeTeam_Info.clubs_franchise_id;
                }
                if (match1.awayTeamExists)
                {
                    newCellData.clubNames[1] = match1.awayTeam_Info.name_medium + InlineFlags.getFlag(match1.awayTeam_Info.country);
                    newCellData.managerNames[1] = match1.awayTeam_Info.manager_name;
                    newCellData.clubKits[1] = match1.awayTeam_Info.clubkit;
                    newCellData.franchiseIDs[1] = match1.awayTeam_Info.clubs_franchise_id;
                }

                //add to list
                listOfCellData.Add(newCellData);
            }

        }
        else
        {
            // Each placeholder is flagged isEmpty. When cellAmount is 1 it is also flagged
            // isLastDivision, so the cell shows the single final result row.
            for (int i = 0; i < cellAmount; i++)
            {
                CLMatchCellData newCellData = new CLMatchCellData();
                newCellData.isEmpty = true;
                if (cellAmount == 1)
                {
                    newCellData.isLastDivision = true;
                }
                listOfCellData.Add(newCellData);
            }
        }

        // The scroller must have its delegate before ReloadData, which then queries the cell count
        // and builds the visible cells.
        enhancedScroller.Delegate = this;
        enhancedScroller.ReloadData();
    }

    /// <summary>
    /// Reads the eight fixed group keys A to H under data.all_groups_standings. Each group must
    /// contain group_name, four standings entries and four clubs, or the indexing below fails.
    /// </summary>
    public void FillGroupData(JToken data, int columnIndex)
    {

        JToken[] allGroups = new JToken[8];
        allGroups[0] = data["data"]["all_groups_standings"]["A"];
        allGroups[1] = data["data"]["all_groups_standings"]["B"];
        allGroups[2] = data["data"]["all_groups_standings"]["C"];
        allGroups[3] = data["data"]["all_groups_standings"]["D"];
        allGroups[4] = data["data"]["all_groups_standings"]["E"];
        allGroups[5] = data["data"]["all_groups_standings"]["F"];
        allGroups[6] = data["data"]["all_groups_standings"]["G"];
        allGroups[7] = data["data"]["all_groups_standings"]["H"];
        for (int i = 0; i < allGroups.Length; i++)
        {
            CLMatchCellData newCellData = new CLMatchCellData();
            newCellData.isGroupPlay = true;
            // Set inside the loop, so the scroller switches to double-height cells as soon as any
            // group is read.
            isGroupScroller = true;

            //get letter of group
            newCellData.groupLetter = allGroups[i]["group_name"].ToObject<string>();

            //do a lookup.
            newCellData.clubKits = new Privelia.ClubKit[4];
            newCellData.franchiseIDs = new long[4];
            newCellData.clubIDs = new long[4];
            newCellData.clubNames = new string[4];
            newCellData.managerNames = new string[4];
            // For each standings position j, the four clubs are scanned for the matching ID,
            // comparing as int, so slot j holds the club in position j. If no club matches, that
            // slot keeps its null or 0 defaults.
            for (int j = 0; j < 4; j++)
            {
                for (int k = 0; k < 4; k++)
                {
                    if (allGroups[i]["standings"][j]["club_id"].ToObject<int>() == allGroups[i]["clubs"][k]["id"].ToObject<int>())
                    {
                        Privelia.Club club = Privelia.Club.ClubFromToken(allGroups[i]["clubs"][k]);
                        newCellData.clubKits[j] = club.kit;
                        newCellData.franchiseIDs[j] = club.franchiseId;
                        newCellData.clubIDs[j] = club.id;
                        newCellData.clubNames[j] = club.nameMed + InlineFlags.getFlag(club.country);
                        newCellData.managerNames[j] = club.managerName;
                    }
                }
            }
            newCellData.resultsClubA = new int[2];
            // Entry [0] is goal difference, goals minus goals_against. For example, 7 scored and 4
            // conceded gives 3, which the cell shows as "+3". Entry [1] is points.
            newCellData.resultsClubA[0] = allGroups[i]["standings"][0]["goals"].ToObject<int>() - allGroups[i]["standings"][0]["goals_against"].ToObject<int>();
            newCellData.resultsClubA[1] = allGroups[i]["standings"][0]["points"].ToObject<int>();

            newCellData.resultsClubB = new int[2];
            newCellData.resultsClubB[0] = allGroups[i]["standings"][1]["goals"].ToObject<int>() - allGroups[i]["standings"][1]["goals_against"].ToObject<int>();
            newCellData.resultsClubB[1] = allGroups[i]["standings"][1]["points"].ToObject<int>();

            newCellData.resultsClubC = new int[2];
            newCellData.resultsClubC[0] = allGroups[i]["standings"][2]["goals"].ToObject<int>() - allGroups[i]["standings"][2]["goals_against"].ToObject<int>();
            newCellData.resultsClubC[1] = allGroups[i]["standings"][2]["points"].ToObject<int>();

            newCellData.resultsClubD = new int[2];
            newCellData.resultsClubD[0] = allGroups[i]["standings"][3]["goals"].ToObject<int>() - allGroups[i]["standings"][3]["goals_against"].ToObject<int>();
            newCellData.resultsClubD[1] = allGroups[i]["standings"][3]["points"].ToObject<int>();
            listOfCellData.Add(newCellData);
        }
        // Only the delegate is set here, and no ReloadData call follows, unlike in FillData.
        enhancedScroller.Delegate = this;
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return listOfCellData.Count;
    }

    /// <summary>
    /// Group cells are twice the height of a knockout match cell.
    /// </summary>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        if (isGroupScroller)
        {
            return knockOutScroller.matchCellSize.y * 2;
        }
        return knockOutScroller.matchCellSize.y;
    }

    /// <summary>
    /// The scroller returns a recycled or new instance of the cell prefab. slideParent is assigned
    /// before SetData because SetData reads its renderedShirts dictionary.
    /// </summary>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        CLMatchCellView cellView = scroller.GetCellView(championsLeagueScheduleMatchCellView) as CLMatchCellView;
        cellView.slideParent = championsLeagueKnockOutSlide;
        cellView.SetData(listOfCellData[dataIndex]);
        return cellView;
    }

}
