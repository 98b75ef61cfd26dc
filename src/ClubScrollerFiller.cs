/*
 * Feeds a club list scroller. It turns Franchise lists into row data and serves as the scroller's
 * delegate, reporting the row count and a fixed row height, and binding ClubCellView rows that
 * send clicks to the team-selection controller. Popular clubs are looked up by franchise id in
 * DataManager and keep the input order. A per-country list is sorted by club name, swaps in the
 * country's flag sprite, fades the scroller in and replays the glow.
 */
using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using System.Linq;
using UnityEngine.UI;
using Privelia;

public class ClubScrollerFiller : MonoBehaviour, IEnhancedScrollerDelegate
{
    public EnhancedScroller myClubScroller;
    public ClubCellView clubCellViewPrefab;
    /// <summary>
    /// Only set by the Fill methods, so one of them must run before the scroller asks
    /// GetNumberOfCells for its count.
    /// </summary>
    private List<TeamSelectScrollerData> _data;

    public TeamSelectScrollerController teamSelectScrollerController;
    List<Privelia.Franchise> loadedClubs;
    /// <summary>
    /// Accumulates across FillPopularClubs calls, since nothing in this class clears it.
    /// </summary>
    List<Privelia.Franchise> popularClubsChosen = new List<Privelia.Franchise>();

    public Image theFlag;
    public GameObject theGlow;

    public void FillScrollerClub(List<Franchise> clubs)
    {
        if (myClubScroller != null)
        {
            loadedClubs = clubs;

            // set up the data
            _data = new List<TeamSelectScrollerData>();

            for (var i = 0; i < loadedClubs.Count; i++)
            {
                TeamSelectScrollerData thisData = new TeamSelectScrollerData();
                thisData.clubName = loadedClubs[i].name;
                thisData.clubInfo = loadedClubs[i];
                _data.Add(thisData);
            }

            // tell the scroller to reload now that we have the data
            myClubScroller.Delegate = this;
            // The delegate is assigned just before this so that the reload pulls the new count and
            // cells from this object.
            myClubScroller.ReloadData();
        }
    }

    public void FillPopularClubs(long[] listOfClubs)
    {
        for(int gh = 0; gh < listOfClubs.Length; gh++)
        {
            AddPopularClub(listOfClubs[gh]);
        }
       // The shared accumulated list is passed without sorting, so rows appear in the order the
       // ids were given.
       FillScrollerClub(popularClubsChosen);
    }

    void AddPopularClub(long franchiseId)
    {
        // An id with no matching franchise is skipped, so three ids with one unknown give a
        // two-row list.
        var foundClub = DataManager.Instance.allFranchiseClubs.FirstOrDefault(x => franchiseId.Equals(x.id));
        if (foundClub != null)
            popularClubsChosen.Add(foundClub);
    }

    public void FillScrollerClub(List<Franchise> clubs, Sprite FlagToUse)
    {
        if (myClubScroller != null)
        {
            // set up the data
            _data = new List<TeamSelectScrollerData>();

            for (var i = 0; i < clubs.Count; i++)
            {
                TeamSelectScrollerData thisData = new TeamSelectScrollerData();
                thisData.clubName = clubs[i].name;
                thisData.clubInfo = clubs[i];
                _data.Add(thisData);
            }

            ClubAnimation(FlagToUse);
            // Sorts by club name before the reload, so "Rovers" and "Albion" show Albion first.
            // OrderBy is stable, so equal names keep their input order.
            _data = _data.OrderBy(x => x.clubName).ToList();

            // tell the scroller to reload now that we have the data
            myClubScroller.Delegate = this;
            // Scrolls back to the first row so a newly chosen country's list does not open part
            // way down.
            myClubScroller.JumpToDataIndex(0);
            myClubScroller.ReloadData();
        }
    }

    public void ClubAnimation(Sprite FlagToUse)
    {
        theFlag.sprite = FlagToUse;
        // A near-zero duration makes this an almost instant alpha set to 0. The fade that follows
        // then starts from transparent.
        LeanTween.alphaCanvas(myClubScroller.gameObject.GetComponent<CanvasGroup>(), 0, 0.000001f);
        LeanTween.alphaCanvas(myClubScroller.gameObject.GetComponent<CanvasGroup>(), 1, 0.2f).setEase(LeanTweenType.easeInCirc).setDelay(0.001f);
        LeanTween.alpha(theGlow.GetComponent<RectTransform>(), 0, 0.001f);
        // setFrom(0) forces the fade to start from transparent even if the earlier instant tween
        // has not been applied yet.
        LeanTween.alpha(theGlow.GetComponent<RectTransform>(), 1, 0.3f).setEase(LeanTweenType.easeInCirc).setFrom(0).setDelay(0.05f);
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every club row is 90 units tall.
        return 90f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // The scroller hands back a new or reused cell view, and SetData rebinds it to this row's
        // club each time.
        ClubCellView cellView = scroller.GetCellView(clubCellViewPrefab) as ClubCellView;
        cellView.SetData(_data[dataIndex], teamSelectScrollerController);

        return cellView;
    }
}
