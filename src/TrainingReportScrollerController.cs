/*
 * Builds the rows of a training report list from a JSON response and serves them to an
 * EnhancedScroller. FillData turns each player into a cell record with ten skill values, per-stat
 * gains and position skill sums, and adds each player's gains into running totals on the shared
 * slide object. It then orders outfield players before keepers, each group by total gain, highest
 * first, with an info row between the groups when both exist. Assigning the scroller's Delegate at
 * the end hands over to the handler methods, which read the finished list by index, so FillData
 * must run before cells are requested.
 */
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using Privelia;
using System.Collections.Generic;
using UnityEngine;

public class TrainingReportScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public TrainingReport_Slide trainingReportSlide;
    public TrainingReportCellView trainingReportCellView;
    public EnhancedScroller enhancedScroller;

    /// <summary>
    /// Flat list the scroller reads, where dataIndex is the list position: outfield rows, then an
    /// optional info row, then keeper rows.
    /// </summary>
    private List<TrainingReportCellData> listOfCellData = new List<TrainingReportCellData>();
    private List<TrainingReportCellData> goalKeepers = new List<TrainingReportCellData>();
    private List<TrainingReportCellData> notGoalKeepers = new List<TrainingReportCellData>();

    /// <summary>
    /// Skill sum gains for the player currently being processed, read from that player's gains
    /// entry.
    /// </summary>
    private int gkGains = 0;
    private int defGains = 0;
    private int midGains = 0;
    private int attGains = 0;

    public void FillData(JObject data)
    {
        // Players come from data.players; gains are read from data.gains, keyed by player id as a
        // string.
        List<Player> players = Player.PlayersFromToken(data["data"]["players"]);

        foreach (Player player in players)
        {
            TrainingReportCellData td = new TrainingReportCellData();
            td.player = player;
            // Stat slots 0 to 9 line up with the gains keys "0" to "9" read below.
            td.stats = new int[10];
            td.stats[0] = player.skills.strength;
            td.stats[1] = player.skills.stamina;
            td.stats[2] = player.skills.pacing;
            td.stats[3] = player.skills.tackling;
            td.stats[4] = player.skills.heading;
            td.stats[5] = player.skills.positioning;
            td.stats[6] = player.skills.crossing;
            td.stats[7] = player.skills.passing;
            td.stats[8] = player.skills.technique;
            td.stats[9] = player.skills.finishing;

            td.statGains = new int[10];
            td.skillSumGains = new int[4];
            // The fields outlive each loop pass, so they are zeroed here; without this, a player
            // with no gains entry would add the previous player's gains to its skill sums.
            gkGains = defGains = midGains = attGains = 0;


            // gains stays null when data.gains is absent, and every player then keeps zero gains.
            JToken gains = (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["gains"])) ? data["data"]["gains"] : null;

            if (gains != null && JsonUtilityFunctions.CheckIfJTokenExists(gains[player.id + string.Empty]))
            {
                JToken t_gains = gains[player.id + string.Empty];
                td.statGains[0] = t_gains["0"].ToObject<int>();
                td.statGains[1] = t_gains["1"].ToObject<int>();
                td.statGains[2] = t_gains["2"].ToObject<int>();
                td.statGains[3] = t_gains["3"].ToObject<int>();
                td.statGains[4] = t_gains["4"].ToObject<int>();
                td.statGains[5] = t_gains["5"].ToObject<int>();
                td.statGains[6] = t_gains["6"].ToObject<int>();
                td.statGains[7] = t_gains["7"].ToObject<int>();
                td.statGains[8] = t_gains["8"].ToObject<int>();
                td.statGains[9] = t_gains["9"].ToObject<int>();

                // Example: gains of 1, 0, 2 and zeros elsewhere give a totalStatGain of 3, the
                // value the lists are sorted by.
                for (int i = 0; i < td.statGains.Length; i++)
                {
                    td.totalStatGain += td.statGains[i];
                }
                trainingReportSlide.playerGainsTotal += td.totalStatGain;

                if (!player.isGoalkeeper)
                {
                    // skillSumGains slots are 0 defense, 1 midfield, 2 attack and 3 keeper;
                    // outfield players fill slots 0 to 2 and keepers fill only slot 3.
                    td.skillSumGains[0] = t_gains["skill_sum_increases"]["d"].ToObject<int>();
                    td.skillSumGains[1] = t_gains["skill_sum_increases"]["m"].ToObject<int>();
                    td.skillSumGains[2] = t_gains["skill_sum_increases"]["a"].ToObject<int>();
                    td.skillSumGains[3] = 0;

                    defGains = t_gains["skill_sum_increases"]["d"].ToObject<int>();
                    midGains = t_gains["skill_sum_increases"]["m"].ToObject<int>();
                    attGains = t_gains["skill_sum_increases"]["a"].ToObject<int>();
                }
                else
                {
                    td.skillSumGains[0] = 0;
                    td.skillSumGains[1] = 0;
                    td.skillSumGains[2] = 0;
                    td.skillSumGains[3] = t_gains["skill_sum_increases"]["g"].ToObject<int>();

                    gkGains = t_gains["skill_sum_increases"]["g"].ToObject<int>();
                }
                // Added onto the slide's totals rather than assigned, so the totals sum across all
                // players with a gains entry.
                trainingReportSlide.skillSumTotal[0] += td.skillSumGains[0];
                trainingReportSlide.skillSumTotal[1] += td.skillSumGains[1];
                trainingReportSlide.skillSumTotal[2] += td.skillSumGains[2];
                trainingReportSlide.skillSumTotal[3] += td.skillSumGains[3];
            }

            if (player.isGoalkeeper)
            {
                td.isAKeeper = true;
                td.keeperSkill = player.skillSum.goalkeeper + gkGains;
                goalKeepers.Add(td);
            }
            else
            {
                td.isAKeeper = false;
                td.attackSkill = player.skillSum.attack + attGains;
                td.midSkill = player.skillSum.midfield + midGains;
                td.defenseSkill = player.skillSum.defense + defGains;
                // The largest of the three sums is found by comparing values without gains.
                // Example: attack 50, midfield 60, defense 55 gives midfield plus midGains,
                // because 55 is not above max(50, 60). A tie keeps the earlier choice.
                td.highestStatValue = player.skillSum.attack;
                if (player.skillSum.midfield > player.skillSum.attack)
                {
                    td.highestStatValue = player.skillSum.midfield + midGains;
                }
                if (player.skillSum.defense > Mathf.Max(player.skillSum.attack, player.skillSum.midfield))
                {
                    td.highestStatValue = player.skillSum.defense + defGains;
                }
                notGoalKeepers.Add(td);
            }
        }
        if (notGoalKeepers.Count > 0)
        {
            trainingReportSlide.hasNonKeepers = true;
            // The parameters are named (y, x) and x is compared to y, which reverses the order.
            // Totals of 5, 12 and 3 become 12, 5, 3. List.Sort is not stable, so rows with equal
            // totals may come out in any order.
            notGoalKeepers.Sort(delegate (TrainingReportCellData y, TrainingReportCellData x)
            {
                return x.totalStatGain.CompareTo(y.totalStatGain);
            });
            listOfCellData.AddRange(notGoalKeepers);
        }
        else
        {
            // With no outfield players, the slide is switched to its keepers-only layout.
            trainingReportSlide.SetListInfoIOnlyKeepers();
        }

        if (goalKeepers.Count > 0)
        {
            if (notGoalKeepers.Count > 0)
            {
                // A separator row with no player, added only when both groups have rows.
                TrainingReportCellData infoCell = new TrainingReportCellData();
                infoCell.isInfoCell = true;
                listOfCellData.Add(infoCell);
            }

            goalKeepers.Sort(delegate (TrainingReportCellData y, TrainingReportCellData x)
            {
                return x.totalStatGain.CompareTo(y.totalStatGain);
            });
            listOfCellData.AddRange(goalKeepers);
        }
        if (goalKeepers.Count == 0 && notGoalKeepers.Count == 0)
        {
            // With no players, the slide's error label is shown; the scroller still gets its
            // delegate and reports zero cells.
            trainingReportSlide.errorLabel.SetActive(true);
        }

        // tell the scroller that this script will be providing data
        enhancedScroller.Delegate = this;
    }

    #region EnhancedScroller Handlers
    /// <summary>
    /// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
    /// </summary>
    /// <param name="scroller">The scroller that is requesting the data size</param>
    /// <returns>The number of cells</returns>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // Includes the info row when one was added.
        return listOfCellData.Count;
    }

    /// <summary>
    /// This tells the scroller what the size of a given cell will be. Cells can be any size and do not have
    /// to be uniform. For vertical scrollers the cell size will be the height. For horizontal scroller the
    /// cell size will be the width.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell size</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <returns>The size of the cell</returns>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row, including the info row, has the same fixed size.
        return 75;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // The prefab is passed to the scroller, which supplies a view of that type. SetData fills
        // it from the row at dataIndex.
        TrainingReportCellView cellView = scroller.GetCellView(trainingReportCellView) as TrainingReportCellView;
        cellView.SetData(listOfCellData[dataIndex], scroller.ScrollRect);

        // Set on every fetch because the view returned may be one used before for another row.
        cellView.trainingReportSlide = trainingReportSlide;

        return cellView;
    }
    #endregion
}
