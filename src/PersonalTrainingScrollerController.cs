/*
 * Builds the personal training rows from a server response and serves them to EnhancedScroller.
 * Players are split into outfield players and keepers, and each group is sorted by potential,
 * highest first. Outfield rows come first; an info divider row is added only when both groups are
 * non-empty, and then the keeper rows follow. Empty results are passed to the slide to handle.
 * Cells write trained rows back through UpdateDataIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Privelia;


public class PersonalTrainingScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{

    public TrainingPersonal_Slide trainingPersonalSlide;
    public PersonalTrainingCellView personalTrainingCellView;

    public EnhancedScroller enhancedScroller;

    /// <summary>
    /// Rows in display order; the index is the scroller's dataIndex.
    /// </summary>
    private List<PersonalTrainingData> listOfCellData = new List<PersonalTrainingData>();

    List<PersonalTrainingData> goalKeepers = new List<PersonalTrainingData>();
    List<PersonalTrainingData> notGoalKeepers = new List<PersonalTrainingData>();

    #region LIST DATA

    public void FillPersonalTrainingScroller(Newtonsoft.Json.Linq.JObject data)
    {
        


        // data["data"] is indexed directly, so the response must contain it.
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["players"]))
        {
            List<Player> playerList = Player.PlayersFromToken(data["data"]["players"]);
            bool isDiscountOffer = false;
            int discountAmount = 0;
            // A discount is applied only when offer.price_off is present, and then every row
            // receives the same percentage.
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["offer"])
                && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["offer"]["price_off"]))
            {
                isDiscountOffer = true;
                discountAmount = data["data"]["offer"]["price_off"].ToObject<int>();
            }



            foreach (var item in playerList)
            {
                PersonalTrainingData newCellData = new PersonalTrainingData();
                newCellData.playerData = item;
                newCellData.name = item.name.shortName;
                newCellData.playerID = item.id;
                newCellData.trainingPrice = item.trainingCost;
                newCellData.potential = item.potential;

                if(isDiscountOffer)
                {
                    newCellData.hasPriceDiscount = isDiscountOffer;
                    newCellData.discountedAmount = discountAmount;
                }



                //set skill of player
                newCellData.stats = new int[10];
                newCellData.stats[0] = item.skills.strength;
                newCellData.stats[1] = item.skills.stamina;
                newCellData.stats[2] = item.skills.pacing;
                newCellData.stats[3] = item.skills.tackling;
                newCellData.stats[4] = item.skills.heading;
                newCellData.stats[5] = item.skills.positioning;
                newCellData.stats[6] = item.skills.crossing;
                newCellData.stats[7] = item.skills.passing;
                newCellData.stats[8] = item.skills.technique;
                newCellData.stats[9] = item.skills.finishing;

                if (item.isGoalkeeper)
                {
                    newCellData.isAKeeper = true;
                    newCellData.keeperSkill = item.skillSum.goalkeeper;
                    goalKeepers.Add(newCellData);
                }
                else
                {
                    newCellData.isAKeeper = false;
                    newCellData.attackSkill = item.skillSum.attack;
                    newCellData.midSkill = item.skillSum.midfield;
                    newCellData.defenseSkill = item.skillSum.defense;

                    notGoalKeepers.Add(newCellData);
                }

            }

            if (notGoalKeepers.Count > 0)
            {
                trainingPersonalSlide.hasNonKeepers = true;
                // The comparator's parameters are named in reverse, so x.CompareTo(y) sorts from
                // highest to lowest: potentials 40, 70, 55 become 70, 55, 40.
                notGoalKeepers.Sort((PersonalTrainingData y, PersonalTrainingData x) =>
                {
                    return x.potential.CompareTo(y.potential);
                });

                listOfCellData.AddRange(notGoalKeepers);
            }
            //IF EMPTY SHOW INFO CELL HERE.
            else
            {
                // With no outfield players, the slide handles the keepers-only case and no divider
                // row is added.
                trainingPersonalSlide.SetListInfoIOnlyKeepers();
            }

            if (goalKeepers.Count > 0)
            {
                if (notGoalKeepers.Count > 0)
                {

                    // The divider sits between the outfield and keeper rows; the cell shows it
                    // through isInfoCell.
                    PersonalTrainingData infoCell = new PersonalTrainingData();
                    infoCell.isInfoCell = true;
                    listOfCellData.Add(infoCell);

                }

                goalKeepers.Sort((PersonalTrainingData y, PersonalTrainingData x) =>
                {
                    return x.potential.CompareTo(y.potential);
                });

                listOfCellData.AddRange(goalKeepers);
            }

            // Reached when the players token exists but yields no players.
            if (goalKeepers.Count == 0 && notGoalKeepers.Count == 0)
            {
                trainingPersonalSlide.ShowErrorLabelNoData();
            }

        }
        else
        {
            trainingPersonalSlide.ShowErrorLabelNoData();
        }

        // The delegate is assigned after the list is filled, even on the error paths, so the
        // scroller reads the final row count.
        enhancedScroller.Delegate = this;
    }

    public void UpdateDataIndex(int dataIndex, PersonalTrainingData newData)
    {
        listOfCellData[dataIndex] = newData;
    }
    #endregion

    #region ENHANCED SCROLL EVENTS
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return listOfCellData.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row, including the info row, is 75 units tall.
        return 75f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Views come from the scroller's pool, so SetData must reset whatever an earlier row left.
        // The controller reference lets the cell write its trained data back.
        PersonalTrainingCellView cellView = scroller.GetCellView(personalTrainingCellView) as PersonalTrainingCellView;

        cellView.SetData(listOfCellData[dataIndex], true);
        cellView.scrollerController = this;
        return cellView;
    }
    #endregion
}
