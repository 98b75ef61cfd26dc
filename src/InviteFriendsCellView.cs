/*
 * Recycled scroller row that shows one profile per slot, with slots spread across parallel arrays
 * of backgrounds, leg marks, pictures, names and buttons. Selection lives in the controller's
 * shared selectedIDs, not in the cell. Whenever a cell receives data it redraws each slot's
 * selected state from that list. Clicking a slot toggles its id in the list and refreshes the
 * modal's count label and maximum mark.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class InviteFriendsCellView : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
{
    /// <summary>
    /// Assigned by the controller in GetCellView before SetData runs, because SetData reads it.
    /// </summary>
    [HideInInspector]
    public InviteFriendsScrollerController scrollerController;

    public Image[] profileBackgrounds;

    public Image[] flyLegs;

    public FacebookPicture[] profileFBImages;

    public TMPro.TextMeshProUGUI[] names;

    public MainButton[] buttons;

    InviteFriendsCellData dataHolder;

    /// <summary>
    /// Re-applies the last data so that selection changes made elsewhere, such as select maximum,
    /// appear on visible cells.
    /// </summary>
    public override void RefreshCellView()
    {
        base.RefreshCellView();
        SetData(dataHolder);
    }

    public void SetData(InviteFriendsCellData data)
    {
        dataHolder = data;
        // The slot count comes from profileBackgrounds, and the other arrays are indexed the same
        // way.
        for (int i = 0; i < profileBackgrounds.Length; i++)
        {
            // Equivalent to i < Count: a row holding 2 profiles fills slots 0 and 1 and hides the
            // rest.
            if (i + 1 <= data.profiles.Count)
            { 
                // Copied so each click handler keeps its own slot instead of sharing the loop
                // variable.
                int index = i;
                
                buttons[index].ButtonClick = delegate {
                    if (!scrollerController.selectedIDs.Contains(data.profiles[index].id))
                    {
                        scrollerController.selectedIDs.Add(data.profiles[index].id);
                        ToggleSelectedVisuals(index, true);
                    }
                    else
                    {
                        scrollerController.selectedIDs.Remove(data.profiles[index].id);
                        ToggleSelectedVisuals(index, false);
                    }

                    scrollerController.parentModal.UpdateMaximumSelectedCheckMark();
                };

                ToggleSelectedVisuals(i, scrollerController.selectedIDs.Contains(data.profiles[index].id));

                profileBackgrounds[i].gameObject.SetActive(true);
                names[i].text = data.profiles[i].name;

                // A picture is requested only when the profile has a picture url.
                if (data.profiles[i].picture != null)
                {
                    profileFBImages[i].SetFacebookPicture(data.profiles[i].id, data.profiles[i].picture);
                }
            }
            else
            {
                profileBackgrounds[i].gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// A green background with the leg mark visible means selected; grey with the mark hidden means
    /// not selected. The count label is refreshed on every call once a parent modal is set.
    /// </summary>
    void ToggleSelectedVisuals(int index, bool toggle)
    {
        if (toggle)
        {
            profileBackgrounds[index].sprite = ConfigManager.Instance.colorConfig.buttonGreen;
			flyLegs[index].gameObject.SetActive(true); 
        }
        else
        {
            profileBackgrounds[index].sprite = ConfigManager.Instance.colorConfig.buttonGrey;
			flyLegs[index].gameObject.SetActive(false);
        }

        if (scrollerController.parentModal != null)
            scrollerController.parentModal.UpdateSelectedLabel();
    }
}
