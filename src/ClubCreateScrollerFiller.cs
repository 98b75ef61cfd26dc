/*
 * Feeds a list of Franchise records into an EnhancedScroller by acting as its delegate. Each fill
 * method wraps every franchise in a ClubCreateScrollerData row and stores the rows in _data. It
 * then sets itself as the scroller's delegate and reloads, so the scroller's callbacks read _data
 * only after it has been built. The popular-club path first looks up ids in DataManager's
 * franchise list. The flag path also sorts rows by name and plays a fade and glow animation.
 */
using EnhancedUI.EnhancedScroller;
using Privelia;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ClubCreateScrollerFiller : MonoBehaviour, IEnhancedScrollerDelegate
{
    public EnhancedScroller myClubScroller;
    public ClubCreateCellView clubCellViewPrefab;
    public ClubCreateScrollerController teamSelectScrollerController;

    //make sure these are set
    private List<ClubCreateScrollerData> _data;
    public Image theFlag;
    public GameObject theGlow;

    /// <summary>
    /// Reference to the list last passed to the single-argument fill; the flag overload does not
    /// update it.
    /// </summary>
    private List<Franchise> loadedClubs;

    public void FillScrollerClub(List<Franchise> clubs)
    {
        if (myClubScroller != null)
        {
            loadedClubs = clubs;

            _data = new List<ClubCreateScrollerData>();
            for (int i = 0; i < loadedClubs.Count; i++)
            {

                ClubCreateScrollerData scrollerData = new ClubCreateScrollerData();
                scrollerData.clubName = loadedClubs[i].name;
                scrollerData.clubInfo = loadedClubs[i];
                _data.Add(scrollerData);
            }

            myClubScroller.Delegate = this;
            myClubScroller.ReloadData();
        }
    }

    /// <summary>
    /// Ids with no matching franchise are dropped. popularClubsChosen is only appended to, so a
    /// second call adds its clubs after those of earlier calls.
    /// </summary>
    public void FillPopularClubs(long[] listOfClubs)
    {
        for(int i = 0; i < listOfClubs.Length; ++i) AddPopularClub(listOfClubs[i]);

        FillScrollerClub(popularClubsChosen);
    }

    private List<Franchise> popularClubsChosen = new List<Franchise>();

    private void AddPopularClub(long franchiseId)
    {
        // FirstOrDefault takes the first franchise whose id equals the given one and yields null
        // when there is none.
        var toBeAdded = DataManager.Instance.allFranchiseClubs.FirstOrDefault(x => franchiseId.Equals(x.id));
        if (toBeAdded != null) popularClubsChosen.Add(toBeAdded);
    }

    public void FillScrollerClub(List<Franchise> clubs, Sprite FlagToUse)
    {
        if (myClubScroller != null)
        {
            _data = new List<ClubCreateScrollerData>();
            for (int i = 0; i < clubs.Count; i++)
            {

                ClubCreateScrollerData scrollerData = new ClubCreateScrollerData();
                scrollerData.clubName = clubs[i].name;
                scrollerData.clubInfo = clubs[i];
                _data.Add(scrollerData);
            }

            //Start the lovely animation
            ClubAnimation(FlagToUse);

            //organize by alphabet
            _data = _data.OrderBy(x => x.clubName).ToList();

            myClubScroller.Delegate = this;
            // Jumping to row 0 before the reload puts the view at the top of the newly sorted
            // list.
            myClubScroller.JumpToDataIndex(0);
            myClubScroller.ReloadData();
        }
    }

    /// <summary>
    /// Sends data needed for animation events
    /// </summary> 
    public void ClubAnimation(Sprite FlagToUse)
    {
        // The list's CanvasGroup snaps to transparent almost at once, then fades to opaque over
        // 0.2 s. The glow does the same over 0.3 s, starting 0.05 s later.
        theFlag.sprite = FlagToUse;

        //Fade the thing in quickly plz
        LeanTween.alphaCanvas(myClubScroller.gameObject.GetComponent<CanvasGroup>(), 0f, 0.000001f);
        LeanTween.alphaCanvas(myClubScroller.gameObject.GetComponent<CanvasGroup>(), 1f, 0.2f).setEase(LeanTweenType.easeInOutSine).setDelay(0.001f);

        //League animation - Pop that thing baby!
        LeanTween.alpha(theGlow.GetComponent<RectTransform>(), 0f, 0.001f);
        LeanTween.alpha(theGlow.GetComponent<RectTransform>(), 1f, 0.3f).setEase(LeanTweenType.easeInOutSine).setFrom(0f).setDelay(0.05f);
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // The delegate is assigned only after _data is built, so this count matches the rows the
        // fill produced.
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row has the same fixed height of 90 units.
        return 90f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // grab a view from the recycled views
        ClubCreateCellView cellView = scroller.GetCellView(clubCellViewPrefab) as ClubCreateCellView;

        // set the data for what is to be displayed in the cell
        cellView.SetData(_data[dataIndex], teamSelectScrollerController);

        // return the cell to the scroller
        return cellView;
    }


}
