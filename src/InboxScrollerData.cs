using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Privelia;
using TMPro;
using UnityEngine;

/// <summary>
/// One row of the inbox list: a date header, a message, or the trailing "show more" row. A
/// message row also carries the shared detail panel (text, date, pictures, buttons below the
/// list) that its cell fills when the message is opened.
/// </summary>
public class InboxScrollerData
{
    public InboxScrollerController inboxScrollerController;

    /// <summary>
    /// The cell currently showing this row; cells are recycled, so it can be out of date.
    /// </summary>
    public InboxCellView ownCellView;

    // Row kind
    public bool showDateInfo;
    public string dateInfo;
    public bool isShowMoreButton;

    // Message
    public int messageID;

    /// <summary>
    /// Position of this row in the list; unreadList holds these values.
    /// </summary>
    public int messageIndexNumber;
    public int messageType = -1;
    public int personnelType = -1;
    public string messageSubjectLine;
    public string messageContent;
    public string messageTime;
    public bool isRead;
    public bool claimRecieved;
    public int totalCount;
    public JToken replaceTextToken;

    // Sender
    public bool messageIsFromPlayer;
    public bool msgFromDraroLin;
    public string messageFromName;
    public string messageFromClubName;
    public long messageFromID;
    public long messageFromClubID;

    // What the message's buttons point at
    public List<JToken> buttonsList = new List<JToken>();
    public long buttonClub_Id;
    public string buttonClub_Name;
    public long buttonPlayer_Id;
    public string buttonPlayer_Name;
    public string buttonPage_Slide;
    public Player playerKit;
    public ClubKit clubKit;

    // The shared detail panel
    public TextMeshProUGUI messageContentBoxReference;
    public TextMeshProUGUI messageDateReference;
    public GameObject playerPictureReference;
    public GameObject personnelPictureReference;
    public GameObject buttonMultiFunctionReference;
    public GameObject buttonLeftReference;
    public GameObject buttonRightReference;
    public GameObject buttonReplyReference;
    public GameObject buttonNextUnreadReference;
    public PhotoShootRequester centerPhotoShootRequesterReference;
    public PhotoShootRequester leftPhotoShootRequesterReference;
    public PhotoShootRequester rightPhotoShootRequesterReference;
}
