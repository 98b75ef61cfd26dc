/*
 * Feeds the invite scroller. FillData splits a profile list into rows of six and makes itself the
 * scroller's delegate, and the delegate methods return one fixed-height cell per row. It also owns
 * selectedIDs, the selection shared by every cell. Its select and clear methods change that
 * selection, refresh the visible cells and update the parent modal's label and maximum mark.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class InviteFriendsScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public InviteFriends_ModalContent parentModal;

    public InviteFriendsCellView inviteFriendsCellView;

    public EnhancedScroller scroller;

    /// <summary>
    /// The flat list last passed to FillData; SelectProfiles takes ids from it in order.
    /// </summary>
    List<InviteFriendsProfileInfo> dataHolder;
    List<InviteFriendsCellData> listData = new List<InviteFriendsCellData>();

    public List<string> selectedIDs = new List<string>();

    public void FillData(List<InviteFriendsProfileInfo> data)
    {
        listData.Clear();
        // The scroller jumps back to the top each time new data is loaded.
        scroller.ScrollRect.verticalNormalizedPosition = 1f;
        dataHolder = data;
        if (data.Count > 0) {
            int remainder = data.Count;
            int index = 0;
            // Builds rows of six: 14 profiles become rows of 6, 6 and 2, giving three cells. An
            // empty list gives no rows.
            while (remainder > 0) {
                InviteFriendsCellData newData = new InviteFriendsCellData();

                for (int i = 0; i < 6; i++) {
                    if (remainder > 0) {
                        newData.profiles.Add(data[index]);
                        index++;
                        remainder--;
                    }
                }
                listData.Add(newData);
            }
        }

        // Set after listData is rebuilt so the scroller reads the new rows through this
        // controller.
        scroller.Delegate = this;
    }

    /// <summary>
    /// Works as a toggle. If the selection already holds amount ids, or every loaded profile, it is
    /// cleared; otherwise it becomes the first amount profiles. With 80 profiles and amount 50, one
    /// call selects 50 and the next clears them. With no profiles loaded and nothing selected, 0
    /// equals 0, so it clears.
    /// </summary>
    public void SelectProfiles(int amount) {
        if (dataHolder != null)
        {
            if (selectedIDs.Count >= amount || selectedIDs.Count == dataHolder.Count) {
                selectedIDs.Clear();
            }
            else
            {
                selectedIDs.Clear();
                for (int i = 0; i < amount && i < dataHolder.Count; i++)
                {
                    if (amount == selectedIDs.Count)
                    {
                        return;
                    }

                    // An id that appears twice in the list is added only once.
                    if (!selectedIDs.Contains(dataHolder[i].id))
                    {
                        selectedIDs.Add(dataHolder[i].id);
                    }
                }
            }

            // Only visible cells are redrawn; other cells pick up the selection when they next
            // receive data.
            scroller.RefreshActiveCellViews();
            parentModal.UpdateSelectedLabel();
            parentModal.UpdateMaximumSelectedCheckMark();
        }
    }

    public void ClearAllSelected() {
        selectedIDs.Clear();
        scroller.RefreshActiveCellViews();
        parentModal.UpdateSelectedLabel();
        parentModal.UpdateMaximumSelectedCheckMark();
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return listData.Count;
    }

    /// <summary>
    /// Every row is 205 units tall, whatever its contents.
    /// </summary>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 205f;
    }

    public EnhancedUI.EnhancedScroller.EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Reuses a recycled view of the prefab when the scroller has one, and sets the controller
        // before SetData, which reads it.
        InviteFriendsCellView cell = scroller.GetCellView(inviteFriendsCellView) as InviteFriendsCellView;
        cell.scrollerController = this;
        cell.SetData(listData[dataIndex]);
        return cell;
    }
}
