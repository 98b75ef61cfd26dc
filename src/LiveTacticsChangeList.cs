/*
 * Lists the selectable values for one in-match tactic setting in an EnhancedScroller. SetData
 * rebuilds listData for the given type, marks the entry matching the match's current value and
 * reloads the scroller. Each cell is a TacticsChangeRow filled from its entry, and clicking the
 * row passes the row's value and type to OnChange. The scroller delegate is assigned in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using Privelia;
using EnhancedUI.EnhancedScroller;

public class LiveTacticsChangeList : MonoBehaviour, IEnhancedScrollerDelegate {
    public EnhancedScroller tacticsChangeScroller;

    public List<TacticsLiveChange> listData = new List<TacticsLiveChange>();

    public TacticsChangeRow rowPrefab;

    public System.Action<int, Tactics.TacticsChangeType> OnChange;

    /// <summary>
    /// One option in the list: value is the numeric setting offered, type is the setting it belongs
    /// to, and selected marks the match's current value.
    /// </summary>
    public class TacticsLiveChange{
        public bool selected { get; set; }
        public int value { get; set; }
        public Tactics.TacticsChangeType type { get; set; }
    }

    public void Start() {
        tacticsChangeScroller.Delegate = this;
    }

    public void SetData(Tactics.TacticsChangeType listType, MatchClub.MatchData data) {
        Debug.Log("type : " + listType);
        // A new list replaces the old one, so options from a previous type never remain.
        listData = new List<TacticsLiveChange>();
        // ATTACK offers the attacking styles 1–6, matched against attackingStyle; anything else
        // offers focus 1–4. If the current value is out of range, nothing is selected.
        if (listType == Tactics.TacticsChangeType.ATTACK) {
            for (int i = 1; i < 7; i++) {
                TacticsLiveChange change = new TacticsLiveChange();
                change.type = listType;
                change.value = i;
                if (data.attackingStyle == i) change.selected = true;
                listData.Add(change);
            }
        } else {
            for (int i = 1; i < 5; i++) {
                TacticsLiveChange change = new TacticsLiveChange();
                change.type = listType;
                change.value = i;
                if (data.focus == i) change.selected = true;
                listData.Add(change);
            }
        }

        tacticsChangeScroller.ReloadData();
    }

    public int GetNumberOfCells(EnhancedScroller scroller) {
        return (listData.Count);
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
        return 70;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
        TacticsChangeRow cellView = scroller.GetCellView(rowPrefab) as TacticsChangeRow;

        // The data index is passed along with the entry so the row knows its position.
        cellView.SetRow(listData[dataIndex], dataIndex);
        AddButtonClick(cellView);

        return cellView;
    }

    private void AddButtonClick(TacticsChangeRow row) {
        // ButtonClick is assigned with = rather than +=, so a reused row view replaces the handler
        // from its earlier row instead of adding to it.
        row.GetComponent<MainButton>().ButtonClick = () => {
            if (Config.DEBUG) Debug.Log("ROW CLICKED:" + row.value + "  : " + row.rowType);
            // OnChange is called without a null check, so it must be assigned before any row can
            // be clicked.
            OnChange(row.value, row.rowType);
        };
    }

}
