/*
 * Keeps the queue of pending live orders (substitutions and position changes) and shows them in an
 * EnhancedScroller. Init assigns the scroller delegate, wires submit to hand the whole listData to
 * OnSubmit, and greys out and disables submit in tutorial matches. MakeListChange uses IsSub to
 * decide whether a player pair is a substitution or a position change. Each add stores Clone()
 * results of the players, appends the order and reloads the scroller.
 */
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using UnityEngine;
using Privelia;

public class LiveTacticsList : MonoBehaviour, IEnhancedScrollerDelegate {

    public EnhancedScroller tacticsScroller;

    public List<LiveOrder> listData = new List<LiveOrder>();

    public PlayerChangeRow rowPrefab;

    public MainButton submit;

    public List<MatchPlayer> clonedLiveTacticsPlayers;
    public List<MatchPlayer> originalPlayers;

    public enum LiveOrderType {
        NONE, SUBSTITUTION, POSITION_CHANGE, MENTALITY, ATTACKING_STYLE, FOCUS
    }

    public System.Action<List<LiveOrder>> OnSubmit;

    public Dictionary<int, string> orders = new Dictionary<int, string>();

    public class LiveOrder {
        public LiveOrderType type;
        public MatchPlayer player1;//The player hes changing
        public MatchPlayer player2;//The player hes changed with. If null then its a sub
        /// <summary>
        /// Stays NONE except for a one-player position change, where it records that player's field
        /// position.
        /// </summary>
        public MatchPlayer.FieldPositions position1 = MatchPlayer.FieldPositions.NONE;
    }

    public void Init(MatchController con) {
        tacticsScroller.Delegate = this;

        submit.ButtonClick = () => {
            // The handler checks IsInteractable itself, so the tutorial state set below also
            // blocks submission here.
            if (submit.IsInteractable) {
                OnSubmit(listData);
            }


        };

        if (con.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH) {
            submit.buttonGraphics.GetComponent<UnityEngine.UI.Image>().sprite = ConfigManager.Instance.colorConfig.buttonGrey;
            submit.IsInteractable = false;
        }

    }

    public void MakeListChange(MatchPlayer p1, MatchPlayer p2) {
        // The pair is a substitution if either non-null player is a sub; only when neither is a
        // sub does it become a position change.
        if ((p1 != null && p1.IsSub(false)) || (p2 != null && p2.IsSub(false))) {
            AddSubToList(p1, p2);
        } else {
            AddPositionChangeToList(p1, p2);
        }
    }

    private void AddSubToList(MatchPlayer p1, MatchPlayer p2) {
        LiveOrder newOrder = new LiveOrder();
        // When p1 is the sub, it is flagged subbedOut and its clone goes into player1.
        if (p1.IsSub(false)) {//If player 1 is the substitute
            p1.subbedOut = true;
            newOrder.player1 = p1.Clone();
            if (p2 != null) {
                newOrder.player2 = p2.Clone();
            }
        } else {
            // Here p2 is the sub, because MakeListChange routes to this method only when one of
            // the players is a sub. The clones swap sides, so player1 again holds the sub and
            // player2 holds p1.
            p2.subbedOut = true;
            newOrder.player2 = p1.Clone();
            if (p2 != null) {
                newOrder.player1 = p2.Clone();
            }
        }
        newOrder.type = LiveOrderType.SUBSTITUTION;
        listData.Add(newOrder);
        tacticsScroller.ReloadData();
    }

    /// <summary>
    /// With two players this records a swap between them. With one player, it records that player's
    /// current field position in position1.
    /// </summary>
    private void AddPositionChangeToList(MatchPlayer p1, MatchPlayer p2) {
        LiveOrder newOrder = new LiveOrder();
        newOrder.player1 = p1.Clone();
        if (p2 != null) {
            newOrder.player2 = p2.Clone();
        } else {
            newOrder.position1 = p1.fieldPositionEnum;
        }
        newOrder.type = LiveOrderType.POSITION_CHANGE;
        listData.Add(newOrder);
        tacticsScroller.ReloadData();
    }

    public int GetNumberOfCells(EnhancedScroller scroller) {
        return (listData.Count);
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
        return 50;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
        PlayerChangeRow cellView = scroller.GetCellView(rowPrefab) as PlayerChangeRow;

        // The row fills its texts and icon from the order; see PlayerChangeRow.SetRow.
        cellView.SetRow(listData[dataIndex]);

        return cellView;
    }

}
