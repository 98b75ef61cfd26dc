using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using Privelia;
using TMPro;
using UnityEngine;

/// <summary>
/// The inbox list: messages from user/get-messages grouped under a date header per day, and a
/// "show more" row while the server holds more than are loaded. It keeps the selected row, the
/// sender a reply goes to, and the unread rows that "next" walks through. It sits on the
/// scroller's object, where the cells find it (two parents up from a cell).
///
/// A message reads: id, time (unix seconds), subject, content, read, claimed, type (staff
/// message text key), personnel_type (absent for a manager's or the game's message), from_tg,
/// from_user_id, from_club_id, from_name, from_club_name, from_club_kit, replace, and buttons
/// (type, page, slide, params, offer_type, club_id, club_name, player_id, player_name, player).
/// </summary>
public class InboxScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    /// <summary>
    /// Raised by NextUnreadMessage; the cell showing the first unread row (or, with none left,
    /// the selected row) opens itself.
    /// </summary>
    public static event Action nextUnreadEvent;

    public Inbox_Slide inboxPage;
    public EnhancedScroller inboxScroller;
    public InboxCellView inboxCellView;

    public float messageCellSize = 90f;
    public float dateHeaderSize = 40f;
    public float showMoreSize = 90f;

    [Header("Message detail")]
    public TextMeshProUGUI textTitle;
    public TextMeshProUGUI messageContentBox;
    public TextMeshProUGUI messageDate;
    public GameObject playerPicture;
    public GameObject personnelPicture;
    public GameObject buttonMultiFunction;
    public GameObject buttonLeft;
    public GameObject buttonRight;
    public GameObject buttonReply;
    public GameObject buttonNextUnread;
    public PhotoShootRequester centerPhotoShoot;
    public PhotoShootRequester leftPhotoShoot;
    public PhotoShootRequester rightPhotoShoot;

    [HideInInspector] public List<InboxScrollerData> listOfCellData = new List<InboxScrollerData>();
    [HideInInspector] public List<int> messageIDList = new List<int>();

    /// <summary>
    /// Row positions (messageIndexNumber) of the unread messages, top first.
    /// </summary>
    [HideInInspector] public List<int> unreadList = new List<int>();

    /// <summary>
    /// Row position of the opened message.
    /// </summary>
    [HideInInspector] public int currentSelectionID;

    // The sender of the opened message, for a reply.
    [HideInInspector] public long currentSenderID;
    [HideInInspector] public long currentSenderClubID;
    [HideInInspector] public string fromName;
    [HideInInspector] public string fromClubName;

    private string _lastDateHeader;

    /// <summary>
    /// The "next" button below the list walks the unread messages.
    /// </summary>
    private void Awake()
    {
        MainButton next = buttonNextUnread != null ? buttonNextUnread.GetComponent<MainButton>() : null;
        if (next != null)
        {
            next.ButtonClick = NextUnreadMessage;
        }
    }

    /// <summary>
    /// showMorePressed adds a further page after the loaded ones; otherwise the list starts
    /// again. selectionID is the row to open (-1: the first unread message, or the first one).
    /// </summary>
    public void FillData(JObject data, bool showMorePressed, int selectionID, int totalCount)
    {
        if (showMorePressed)
        {
            RemoveShowMore();
        }
        else
        {
            listOfCellData.Clear();
            messageIDList.Clear();
            unreadList.Clear();
            _lastDateHeader = null;
        }

        JArray messages = data["data"]["messages"].ToObject<JArray>();
        foreach (JToken message in messages)
        {
            long time = Read<long>(message["time"], 0);
            string day = Pro11Helper.TimeConverter(time, Pro11Helper.TimeConvertOptionsEnum.DateMonthAbbrYear);
            if (day != _lastDateHeader)
            {
                _lastDateHeader = day;
                InboxScrollerData header = new InboxScrollerData();
                header.inboxScrollerController = this;
                header.showDateInfo = true;
                header.dateInfo = day;
                header.messageIndexNumber = listOfCellData.Count;
                listOfCellData.Add(header);
            }

            InboxScrollerData row = MessageRow(message, time, totalCount);
            if (!row.isRead)
            {
                unreadList.Add(row.messageIndexNumber);
            }
            messageIDList.Add(row.messageID);
            listOfCellData.Add(row);
        }

        if (totalCount > messageIDList.Count)
        {
            // The show-more row carries no controller: a cell given one recolours itself and the
            // "next" button below the list, which only message rows hand it.
            InboxScrollerData showMore = new InboxScrollerData();
            showMore.isShowMoreButton = true;
            showMore.messageIndexNumber = listOfCellData.Count;
            listOfCellData.Add(showMore);
        }

        if (selectionID < 0)
        {
            selectionID = unreadList.Count > 0 ? unreadList[0] : 0;
        }
        currentSelectionID = FirstMessageFrom(selectionID);

        inboxScroller.Delegate = this;
        inboxScroller.ReloadData();

        if (IsMessageRow(currentSelectionID))
        {
            inboxScroller.JumpToDataIndex(currentSelectionID);
            InboxCellView selected = listOfCellData[currentSelectionID].ownCellView;
            if (selected != null && selected.cellIndex == currentSelectionID)
            {
                selected.UpdateMessageLabel();
            }
        }
    }

    private InboxScrollerData MessageRow(JToken message, long time, int totalCount)
    {
        InboxScrollerData row = new InboxScrollerData();
        row.inboxScrollerController = this;
        row.messageIndexNumber = listOfCellData.Count;
        row.totalCount = totalCount;

        row.messageID = Read<int>(message["id"], 0);
        row.messageTime = Pro11Helper.TimeConverter(time, Pro11Helper.TimeConvertOptionsEnum.HourMinuteDateMonthYear);
        row.messageSubjectLine = Read<string>(message["subject"], string.Empty);
        row.messageContent = Read<string>(message["content"], string.Empty);
        row.isRead = Read<bool>(message["read"], false);
        row.claimRecieved = Read<bool>(message["claimed"], false);
        row.messageType = Read<int>(message["type"], -1);
        row.personnelType = Read<int>(message["personnel_type"], -1);
        row.msgFromDraroLin = Read<bool>(message["from_tg"], false);
        // Staff messages carry a personnel type; everything else reads as a manager's message.
        row.messageIsFromPlayer = row.personnelType == -1;
        row.messageFromID = Read<long>(message["from_user_id"], 0);
        row.messageFromClubID = Read<long>(message["from_club_id"], 0);
        row.messageFromName = Read<string>(message["from_name"], string.Empty);
        row.messageFromClubName = Read<string>(message["from_club_name"], string.Empty);
        if (JsonUtilityFunctions.CheckIfJTokenExists(message["from_club_kit"]))
        {
            row.clubKit = ClubKit.FromJToken(message["from_club_kit"]);
        }
        if (JsonUtilityFunctions.CheckIfJTokenExists(message["replace"]) && message["replace"].Type == JTokenType.Object)
        {
            row.replaceTextToken = message["replace"];
        }

        if (JsonUtilityFunctions.CheckIfJTokenExists(message["buttons"]))
        {
            foreach (JToken button in message["buttons"].ToObject<JArray>())
            {
                row.buttonsList.Add(button);
                if (JsonUtilityFunctions.CheckIfJTokenExists(button["club_id"]))
                {
                    row.buttonClub_Id = button["club_id"].ToObject<long>();
                    row.buttonClub_Name = Read<string>(button["club_name"], string.Empty);
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(button["player_id"]))
                {
                    row.buttonPlayer_Id = button["player_id"].ToObject<long>();
                    row.buttonPlayer_Name = Read<string>(button["player_name"], string.Empty);
                }
                if (JsonUtilityFunctions.CheckIfJTokenExists(button["player"]))
                {
                    row.playerKit = Player.PlayerFromToken(button["player"]);
                }
                if (row.buttonPage_Slide == null && JsonUtilityFunctions.CheckIfJTokenExists(button["slide"]))
                {
                    row.buttonPage_Slide = button["slide"].ToObject<string>();
                }
            }
        }

        row.messageContentBoxReference = messageContentBox;
        row.messageDateReference = messageDate;
        row.playerPictureReference = playerPicture;
        row.personnelPictureReference = personnelPicture;
        row.buttonMultiFunctionReference = buttonMultiFunction;
        row.buttonLeftReference = buttonLeft;
        row.buttonRightReference = buttonRight;
        row.buttonReplyReference = buttonReply;
        row.buttonNextUnreadReference = buttonNextUnread;
        row.centerPhotoShootRequesterReference = centerPhotoShoot;
        row.leftPhotoShootRequesterReference = leftPhotoShoot;
        row.rightPhotoShootRequesterReference = rightPhotoShoot;
        return row;
    }

    private static T Read<T>(JToken token, T fallback)
    {
        return JsonUtilityFunctions.CheckIfJTokenExists(token) ? token.ToObject<T>() : fallback;
    }

    private bool IsMessageRow(int index)
    {
        return index >= 0 && index < listOfCellData.Count
            && !listOfCellData[index].showDateInfo && !listOfCellData[index].isShowMoreButton;
    }

    /// <summary>
    /// The row itself when it is a message, else the next message row below it (or the row
    /// itself when there is none).
    /// </summary>
    private int FirstMessageFrom(int index)
    {
        for (int i = Mathf.Max(index, 0); i < listOfCellData.Count; i++)
        {
            if (IsMessageRow(i))
            {
                return i;
            }
        }
        return index;
    }

    /// <summary>
    /// Takes the trailing "show more" row away, before a further page is added or when the
    /// server has no more.
    /// </summary>
    public void RemoveShowMore()
    {
        if (listOfCellData.Count > 0 && listOfCellData[listOfCellData.Count - 1].isShowMoreButton)
        {
            listOfCellData.RemoveAt(listOfCellData.Count - 1);
            inboxScroller.ReloadData();
        }
    }

    public bool IsCurrentSelectionDateHeader()
    {
        return currentSelectionID >= 0 && currentSelectionID < listOfCellData.Count && listOfCellData[currentSelectionID].showDateInfo;
    }

    /// <summary>
    /// Opens the first unread message; with none left, the message below the selected one. At
    /// the end of the loaded messages it asks the inbox for the next page, which comes back here.
    /// </summary>
    public void NextUnreadMessage()
    {
        if (unreadList.Count > 0)
        {
            inboxScroller.JumpToDataIndex(unreadList[0]);
        }
        else
        {
            int next = currentSelectionID + 1;
            while (next < listOfCellData.Count && listOfCellData[next].showDateInfo)
            {
                next++;
            }
            if (next >= listOfCellData.Count)
            {
                return;
            }
            if (listOfCellData[next].isShowMoreButton)
            {
                currentSelectionID = next;
                inboxPage.ShowMoreButtonClick(true);
                return;
            }
            currentSelectionID = next;
            inboxScroller.JumpToDataIndex(currentSelectionID);
        }

        if (nextUnreadEvent != null)
        {
            nextUnreadEvent();
        }
    }

    /// <summary>
    /// Stores the opened message's id, so a return to the inbox opens it again.
    /// </summary>
    public int GetSelectedMessageID()
    {
        int id = IsMessageRow(currentSelectionID) ? listOfCellData[currentSelectionID].messageID : 0;
        DataManager.Instance.SetInboxMessageID(id);
        return id;
    }

    /// <summary>
    /// Stores the opened message's row, so a return to the inbox loads enough rows to reach it.
    /// </summary>
    public int GetSelectedMessageSelectionID()
    {
        DataManager.Instance.SetInboxMessageSelectionID(currentSelectionID);
        return currentSelectionID;
    }

    /// <summary>
    /// Recolours the rows on screen after the selection changed.
    /// </summary>
    public void ColorUpdater()
    {
        foreach (InboxScrollerData row in listOfCellData)
        {
            if (row.ownCellView != null && row.ownCellView.isActiveAndEnabled && !row.showDateInfo && !row.isShowMoreButton)
            {
                row.ownCellView.ChangeButtonColor();
            }
        }
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return listOfCellData.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        if (listOfCellData[dataIndex].showDateInfo)
        {
            return dateHeaderSize;
        }
        return listOfCellData[dataIndex].isShowMoreButton ? showMoreSize : messageCellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        InboxCellView cellView = scroller.GetCellView(inboxCellView) as InboxCellView;

        // The cell compares its index with the selection while it sets itself up, so the index is
        // given before SetData (the scroller sets the same value afterwards).
        cellView.dataIndex = dataIndex;
        cellView.cellIndex = cellIndex;
        cellView.SetData(listOfCellData[dataIndex]);

        // The cell keeps its show-more control only past the data's end; this row is the
        // show-more row, so it is shown again unless the cell hides it.
        if (listOfCellData[dataIndex].isShowMoreButton)
        {
            cellView.showMore.SetActive(!cellView.showMoreHidden);
        }
        return cellView;
    }
}
