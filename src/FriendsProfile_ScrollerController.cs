using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Privelia;
using UnityEngine;

/// <summary>
/// The friends list of the friends center: the manager's own club first, then the friends'
/// clubs, each as a club row (manager, club, world rank, league level) that opens the club page.
/// A search text keeps only the friends whose manager or club name holds it.
/// </summary>
public class FriendsProfile_ScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public ClubSearchRow friendCellView;
    public EnhancedScroller myReportScroller = null;

    public float cellSize = 65f;

    /// <summary>
    /// Every friend loaded so far; pages are added to it until a reload replaces it.
    /// </summary>
    private List<Club> _friends = new List<Club>();
    private List<ClubSearch_ScrollerData> _data = new List<ClubSearch_ScrollerData>();

    /// <summary>
    /// reload replaces the friends held so far (after a removal or for a new search); otherwise
    /// friends is a further page and is added to them. A null list adds nothing.
    /// </summary>
    public void FillFriendsProfile(List<Club> friends, string searchText, bool reload, Club ownClub)
    {
        if (reload)
        {
            _friends = new List<Club>();
        }
        if (friends != null)
        {
            foreach (Club friend in friends)
            {
                if (friend != null && !_friends.Contains(friend))
                {
                    _friends.Add(friend);
                }
            }
        }

        _data.Clear();
        bool searching = !string.IsNullOrEmpty(searchText);
        if (ownClub != null && !searching)
        {
            _data.Add(RowFor(ownClub));
        }
        foreach (Club friend in _friends)
        {
            if (!searching || Matches(friend, searchText))
            {
                _data.Add(RowFor(friend));
            }
        }
        if (_data.Count == 0)
        {
            ClubSearch_ScrollerData empty = new ClubSearch_ScrollerData();
            empty.empty = true;
            _data.Add(empty);
        }

        myReportScroller.Delegate = this;
        myReportScroller.ReloadData();
    }

    private static bool Matches(Club club, string searchText)
    {
        string s = searchText.ToLower();
        return (club.managerName != null && club.managerName.ToLower().Contains(s))
            || (club.nameMed != null && club.nameMed.ToLower().Contains(s))
            || (club.facebook_name != null && club.facebook_name.ToLower().Contains(s));
    }

    private static ClubSearch_ScrollerData RowFor(Club club)
    {
        ClubSearch_ScrollerData row = new ClubSearch_ScrollerData();
        row.leagueDivision = club.league_division;
        row.leagueType = club.LeagueLevelTypeAbbr;
        row.managerName = club.managerName;
        row.teamName = club.nameMed + InlineFlags.getFlag(club.country);
        row.id = club.id;
        row.franchiseID = club.franchiseId;
        row.userID = club.userId;
        row.clubKit = club.kit;
        row.nationality = club.country;
        row.rank = club.ranks != null ? club.ranks.world : 0;
        return row;
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return cellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        ClubSearchRow cellView = scroller.GetCellView(friendCellView) as ClubSearchRow;
        cellView.SetData(_data[dataIndex]);
        return cellView;
    }
}
