/*
 * Renders one row of an EnhancedScroller inbox list and, when that row is chosen, fills the shared
 * message detail panel with the row's message. SetData takes an InboxScrollerData and turns the
 * row into a date header, a "show more" row or a message row. For a message row it caches the
 * data's references to detail-panel widgets and action buttons. UpdateMessageLabel then writes the
 * selection into the owning InboxScrollerController and shows either the player layout or the
 * personnel layout. For personnel messages it also fills placeholders in the text and wires up to
 * two action buttons from the message's button JSON. Opening an unread message posts a read
 * request, and its callback updates the controller's cell data and unread list. Clicks are
 * forwarded to the inboxPage on the grandparent controller, and the static nextUnreadEvent lets
 * the controller ask the matching cell to open itself.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EnhancedUI.EnhancedScroller;
using Privelia;
using System.Text.RegularExpressions;


/// <summary>
/// EnhancedScroller reuses cell views for different rows, so per-message state lives in fields that
/// SetData overwrites each time it binds a row.
/// </summary>
public class InboxCellView : EnhancedScrollerCellView
{

    /// <summary>
    /// The row's own click target. SetData assigns its ButtonClick to UpdateMessageLabel with "=",
    /// which replaces any handler from an earlier binding.
    /// </summary>
    public MainButton buttonUpdateMessageLabel;

    /// <summary>
    /// For message rows, SetData replaces these three Inspector values with the detail panel's
    /// requesters. The center one serves a single action button; left and right serve a pair.
    /// </summary>
    public PhotoShootRequester centerPhotoShoot;
    public PhotoShootRequester rightPhotoshoot;
    public PhotoShootRequester leftPhotoshoot;

    public TextMeshProUGUI subjectLineLabel;
    public TextMeshProUGUI messageContentLabel;
    public TextMeshProUGUI messageIDLabel;
    public TextMeshProUGUI messageSenderLabel;
    public TextMeshProUGUI messageTimeLabel;

    /// <summary>
    /// The detail panel's content and date text boxes, taken from the bound data.
    /// UpdateMessageLabel writes into them, so whichever cell was opened last decides what they
    /// show.
    /// </summary>
    TextMeshProUGUI message, date;

    public Image cellSpriteBG;
    public Image icon;

    public Sprite unreadIcon;
    public Sprite readIcon;

    /// <summary>
    /// Chooses between the player layout and the staff layout in UpdateMessageLabel, and whether
    /// SetData sets the read or unread icon directly.
    /// </summary>
    public bool msgIsFromPlayer;

    /// <summary>
    /// Set to -1 for date header and show-more rows. Otherwise it comes from the data and is
    /// removed from the controller's unread list once a read succeeds.
    /// </summary>
    public int messageIndexNumber;

    public long messageSenderID, messageSenderClubID;

    /// <summary>
    /// Appended to the localization key "Staff/Messages/MSG_". For example, type 12 looks up
    /// "Staff/Messages/MSG_12".
    /// </summary>
    private int messageType = -1;
    /// <summary>
    /// -1 means no personnel type. Any other value is converted into personnelTypeEnum, which picks
    /// the staff title and sprites, and it makes MarkAsRead send "personnel" as the read type.
    /// </summary>
    private int personnelType = -1; //Staff Type

    private string titleOfStaffHolder;

    /// <summary>
    /// CreatePageButton fills the Left or Right set of slide, params and page values depending on
    /// the button's GameObject name. PageButtonClickLeft and PageButtonClickRight pass that set to
    /// inboxPage.PageButtonClick.
    /// </summary>
    private string slideInfoContainerLeft = string.Empty;
    private string paramsInfoContainerLeft = string.Empty;
    private string pageTypeContainerLeft = string.Empty;

    private string slideInfoContainerRight = string.Empty;
    private string paramsInfoContainerRight = string.Empty;
    private string pageTypeContainerRight = string.Empty;

   

    /// <summary>
    /// Loaded from the data and set to true by ClaimOfferClick. While true, CreateClaimOfferButton
    /// shows the button grey, labelled as claimed and not interactable.
    /// </summary>
    public bool claimRecieved;

    /// <summary>
    /// ChangeButtonColor compares this with the controller's messageIDList count to decide whether
    /// the next-unread button stays enabled.
    /// </summary>
    private int totalCount;

    private string subjectLine;

    private bool msgFromTG;
    /// <summary>
    /// A JSON object whose keys are placeholder strings in staff message text and whose values
    /// replace them.
    /// </summary>
    private JToken replaceTextToken;

    /// <summary>
    /// Its activeSelf at the end of SetData tells apart date header rows from show-more and message
    /// rows.
    /// </summary>
    public GameObject dateHeader;

    public bool isRead; //bool for sake of Messages
    /// <summary>
    /// Stays null until SetData runs for a message row. UpdateMessageLabel, ChangeButtonColor and
    /// ShowMoreButtonHandler do nothing while it is null.
    /// </summary>
    private InboxScrollerController ownScrollerController;

    public GameObject showMore;
    public MainButton showMoreButton;
    /// <summary>
    /// ChangeButtonColor reads this flag from the controller's inboxCellView rather than from the
    /// cell being drawn.
    /// </summary>
    public bool showMoreHidden;

    /// <summary>
    /// Written by UpdateMessageLabel. While true, UpdateMessageSprite leaves the row icon
    /// untouched.
    /// </summary>
    private bool messageIsFromPersonnel;

    //Buttons 
    private string buttonClub_name;
    private long buttonClub_id;
    private string buttonPlayer_name;
    private long buttonPlayer_id;
    private PersonnelTypes personnelTypeEnum;

    private string buttonPage_Page;
    private string buttonPage_Slide;
    private JObject buttonPage_Params;
    private int buttonPage_MatchId;

    private string buttonOffer_OfferType;

    private string multiButtonLabel;

    [Header("Intelli-buttons/stuff")]
    private GameObject buttonReply; 
    private GameObject buttonNextUnread;
    private GameObject buttonCenter;
    private GameObject buttonLeft;
    private GameObject buttonRight;

    private GameObject playerPicture;
    private GameObject personnelPicture;
    string replyToThisName;
    string replyToThisClubName;
    
    /// <summary>
    /// A snapshot of the data's button list. UpdateMessageLabel uses at most its first two entries.
    /// </summary>
    JToken[] buttonArray;
    private Player playerKit;
    private ClubKit clubKit;

    public bool isVisable;
    public bool isSelected;
    /// <summary>
    /// Both are recorded by CreateClaimOfferButton and handed to inboxPage.ClaimOfferClick along
    /// with the message ID.
    /// </summary>
    Transform btnPos;
    public GameObject btnClaim;

    private void OnEnable()
    {
        // The event is static and so outlives single cells. OnDisable removes the handler, so
        // disabled or recycled cells stop reacting.
        InboxScrollerController.nextUnreadEvent += UnreadHandler;
        
        isVisable = true;
    }

    private void OnDisable()
    {
        // SetData adds ShowMoreButtonClick with "+=", so it is removed here to keep a cell that is
        // disabled and later rebound from running it twice.
        showMoreButton.ButtonClick -= ShowMoreButtonClick;
        InboxScrollerController.nextUnreadEvent -= UnreadHandler;
        isVisable = false;
    }

    //If you click the Show More button 
    private void ShowMoreButtonClick()
    {
        // Every click forwarder here reaches inboxPage by getting InboxScrollerController from the
        // grandparent transform, so the cell must stay two levels below that controller.
        this.transform.parent.parent.GetComponent<InboxScrollerController>().inboxPage.ShowMoreButtonClick(false);
    }

    //PLayers click --> load Player page with given ID
    private void PlayerButtonClick()
    {
        this.transform.parent.parent.GetComponent<InboxScrollerController>().inboxPage.PersonnelPlayerButtonClick(buttonPlayer_id);
    }

    //Message from Staff 
    private void ClubButtonClick()
    {
        this.transform.parent.parent.GetComponent<InboxScrollerController>().inboxPage.PersonnelClubButtonClick(buttonClub_id);
    }

    private void ClaimOfferClick()
    {

        // Sends the message ID text, the claim button's transform and GameObject, and the row
        // index. claimRecieved is set straight after, so any rebuild of the button in this cell
        // shows it as claimed.
        this.transform.parent.parent.GetComponent<InboxScrollerController>().inboxPage.ClaimOfferClick(messageIDLabel.text, btnPos, btnClaim, messageIndexNumber);
        claimRecieved = true;
    }

    private void PopShopButtonClick()
    {
        this.transform.parent.parent.GetComponent<InboxScrollerController>().inboxPage.PopShopButtonClick();
    }

    private void PopCashInjectionButtonClick()
    {
        this.transform.parent.parent.GetComponent<InboxScrollerController>().inboxPage.PopCashInjectionButtonClick();
    }

    private void PageButtonClickLeft()
    {
        //set params and page for the button 
        this.transform.parent.parent.GetComponent<InboxScrollerController>().inboxPage.PageButtonClick(slideInfoContainerLeft,paramsInfoContainerLeft,pageTypeContainerLeft);
    }

    private void PageButtonClickRight()
    {
        // Same as the left handler but reads the values CreatePageButton stored for the right
        // button.
        this.transform.parent.parent.GetComponent<InboxScrollerController>().inboxPage.PageButtonClick(slideInfoContainerRight, paramsInfoContainerRight, pageTypeContainerRight);
    }

    //From player - the crest of the club should send to said club
    private void PlayerMessageClubButtonClick()
    {
       // Sends the sender's club ID instead of buttonClub_id, which ClubButtonClick uses.
       this. transform.parent.parent.GetComponent<InboxScrollerController>().inboxPage.PlayerMessageClubButtonClick(messageSenderClubID);
    }

    //set up UI 
    public void SetData(InboxScrollerData data)
    {
        // Back-reference so the data can reach the cell view now showing it.
        data.ownCellView = this;

        ownScrollerController = data.inboxScrollerController;
        replyToThisName = data.messageFromName;
        replyToThisClubName = data.messageFromClubName;
       

        msgIsFromPlayer = data.messageIsFromPlayer;
        msgFromTG = data.msgFromDraroLin;

        buttonUpdateMessageLabel.ButtonClick = () =>
        {
            UpdateMessageLabel();
        };

        // Date header rows hide the background, subject and icon, disable the row's Button and get
        // index -1, so they can't be selected as messages.
        if (data.showDateInfo)
        {
            showMore.SetActive(false);
            dateHeader.SetActive(true);
            dateHeader.GetComponent<TextMeshProUGUI>().text = data.dateInfo;
            
            cellSpriteBG.gameObject.SetActive(false);
            subjectLineLabel.gameObject.SetActive(false);
            icon.gameObject.SetActive(false);
            this.gameObject.GetComponent<Button>().interactable = false;
            messageIndexNumber = -1;
        }
        else if (data.isShowMoreButton)
        {
            dateHeader.GetComponent<TextMeshProUGUI>().text = string.Empty;
            dateHeader.SetActive(false);
            showMore.SetActive(true);
            showMoreButton.ButtonClick += ShowMoreButtonClick;
            showMore.GetComponentInChildren<TextMeshProUGUI>().text = ScriptLocalization.Get("Misc/Buttons/Show More");
            cellSpriteBG.gameObject.SetActive(false);
            subjectLineLabel.gameObject.SetActive(false);
            icon.gameObject.SetActive(false);
            messageIndexNumber = -1;

        }
        else
        {
            showMore.SetActive(false);
            dateHeader.SetActive(false);
            cellSpriteBG.gameObject.SetActive(true);
            subjectLineLabel.gameObject.SetActive(true);
            icon.gameObject.SetActive(true);
            this.gameObject.GetComponent<Button>().interactable = true;

            //// ///   Shared Variables //////
            subjectLine = data.messageSubjectLine; 
            subjectLineLabel.text = subjectLine;
            messageContentLabel.text = data.messageContent;
            
            // Appending "" turns each value into a string for the label.
            messageTimeLabel.text = data.messageTime + "";
            messageIDLabel.text = data.messageID + "";
            messageSenderLabel.text = data.messageFromName + "";

            message = data.messageContentBoxReference;
            date = data.messageDateReference;
            isRead = data.isRead;
            msgIsFromPlayer = data.messageIsFromPlayer;
            
            // Only player messages set the icon here. UpdateMessageSprite below handles any row
            // not marked as personnel.
            if (msgIsFromPlayer)
            {
                if (isRead)
                {
                    icon.sprite = readIcon;
                }
                else
                {
                    icon.sprite = unreadIcon;
                }
            }

            buttonClub_id = data.buttonClub_Id;
            buttonCenter = data.buttonMultiFunctionReference;
            buttonReply = data.buttonReplyReference;
            buttonNextUnread = data.buttonNextUnreadReference;
            messageIndexNumber = data.messageIndexNumber;
            playerPicture = data.playerPictureReference;
            personnelPicture = data.personnelPictureReference;
            messageSenderClubID = data.messageFromClubID;
            messageSenderID = data.messageFromID;
            messageType = data.messageType;
            buttonPlayer_name = data.buttonPlayer_Name;
            replaceTextToken = data.replaceTextToken;
            buttonPlayer_id = data.buttonPlayer_Id;
            buttonClub_name = data.buttonClub_Name;

            buttonPage_Slide = data.buttonPage_Slide;

            personnelType = data.personnelType;
            
            // Converts the raw int into the enum that the title and sprite lookups take.
            personnelTypeEnum = UtilityFunctions.CheckAvailablePersonnel(personnelType);

            // For a staff message, the staff title replaces the subject line in the row. This
            // needs a personnel type, not msgFromTG and not from a player.
            if (personnelType != -1 && (!msgFromTG )  && !msgIsFromPlayer )
            {
                string personnel = UtilityFunctions.CheckAvailablePersonnelTitel(personnelTypeEnum);

                //show only if personnel message has a given int
                
                subjectLineLabel.text = personnel;
                titleOfStaffHolder = personnel;

            }

            centerPhotoShoot = data.centerPhotoShootRequesterReference;
            rightPhotoshoot = data.rightPhotoShootRequesterReference;
            leftPhotoshoot = data.leftPhotoShootRequesterReference;

            playerKit = data.playerKit;
            clubKit = data.clubKit;

            buttonLeft = data.buttonLeftReference;
            buttonRight = data.buttonRightReference;
            buttonCenter = data.buttonMultiFunctionReference;

            // Copied to an array so UpdateMessageLabel can index the entries later.
            buttonArray = data.buttonsList.ToArray();

            claimRecieved = data.claimRecieved;
            totalCount = data.totalCount;

            UpdateMessageSprite();
        }

        // Show-more and message rows both get the background, icon and show-more refresh. Date
        // header rows skip it.
        if (!dateHeader.activeSelf)
        {
            ChangeButtonColor();
            UpdateMessageSprite();
            ShowMoreButtonHandler();
        }
    }
    
    
    /// <summary>
    /// Opens this row in the detail panel. It records the selection on the controller, picks the
    /// player or staff layout, sets up buttons and pictures, marks an unread message read and
    /// recolours this row.
    /// </summary>
    public void UpdateMessageLabel()
    {
        if(ownScrollerController != null)
        {
            //update the Inbox Page index and ID 
            ownScrollerController.currentSelectionID = cellIndex;
            ownScrollerController.currentSenderID = messageSenderID;
            ownScrollerController.currentSenderClubID = messageSenderClubID;
            ownScrollerController.fromName = replyToThisName;
            ownScrollerController.fromClubName = replyToThisClubName;
            // The detail date box shows the same text as this row's time label.
            date.text = messageTimeLabel.text;

            //toggle visibilities and update messageScroller data (selected cell) MF buttons below the scroll
            ownScrollerController.ColorUpdater();


            // Player messages hide all action buttons and the personnel picture, then show the
            // player picture captioned with the sender's name.
            if (msgIsFromPlayer)
            {
                messageIsFromPersonnel = false;
                //hide buttons and photos if message is from Player
                buttonLeft.SetActive(false);
                buttonRight.SetActive(false);
                buttonCenter.SetActive(false);
                buttonReply.SetActive(false);

                personnelPicture.SetActive(false);
                playerPicture.SetActive(true);

                //set player name above title 
                message.text = messageContentLabel.text;
                playerPicture.GetComponentInChildren<TextMeshProUGUI>().text = replyToThisName;

                // For msgFromTG messages the row keeps the original subject, and no reply or club
                // button is set up.
                if (msgFromTG)
                {
                    subjectLineLabel.text = subjectLine;
                }
                else
                {
                    // currentSenderClubID was just copied from messageSenderClubID, so 0 here
                    // means the message has no sender club and so no reply button.
                    if (ownScrollerController.currentSenderClubID == 0)
                    {
                        //no reply button if has no sender ID 
                        buttonReply.SetActive(false);
                    }
                    else
                    {
                        //change text 
                        buttonReply.SetActive(true);
                        buttonReply.GetComponent<MainButton>().labelText.text = ScriptLocalization.Get("Users/Inbox/Reply");
                    }

                    //OTHER REGULAR PLAYER MSGS 
                    if (clubKit != null)
                    {
                        //set right buttons according to message type
                        CreateClubButton(buttonRight, rightPhotoshoot, true, true);
                    }

                    // In the row, the subject line is replaced by the sender's name.
                    subjectLineLabel.text = replyToThisName;

                }
                

            }
            else
            {
                //messages from Staff 

                this.transform.parent.parent.GetComponent<InboxScrollerController>().textTitle.text = UtilityFunctions.CheckAvailablePersonnelTitel(personnelTypeEnum);

                playerPicture.SetActive(false);
                buttonReply.SetActive(false);
                messageIsFromPersonnel = true;
                personnelPicture.SetActive(true);
                personnelPicture.GetComponent<Image>().sprite = UtilityFunctions.CheckAvailablePersonnelSprite(personnelTypeEnum,false); ;

                // The text comes from localization by message type and is then changed by the
                // placeholder passes below.
                message.text = ScriptLocalization.Get("Staff/Messages/MSG_" + messageType);
                
                // Replacement order matters. The tournament and achievement values are localized
                // and quoted first, so the generic loop no longer finds those keys. Then every key
                // is replaced by its raw value, and finally credit and cash amounts become sprite
                // markup.
                if (replaceTextToken != null)
                {
                    // Indexing a JToken for a missing key gives null here, so an absent
                    // placeholder is skipped. For example, "[tournament]": "Cup" looks up the key
                    // "Cup" and falls back to "(MISSING: Cup)" if the result is empty.
                    JToken tournamentToken = replaceTextToken["[tournament]"];
                    if (tournamentToken != null)
                    {
                        string translatedTournamentName = ScriptLocalization.Get("" + tournamentToken + "");

                        if (string.IsNullOrEmpty(translatedTournamentName))
                            translatedTournamentName = "(MISSING: " + tournamentToken + ")";
                        
                        message.text = message.text.Replace("[tournament]", "\"" + translatedTournamentName + "\"");
                    }

                    JToken achievementToken = replaceTextToken["[achievement]"];
                    if (achievementToken != null)
                    {
                        // The achievement value is converted by Pro11Helper.AchievementConverter
                        // before the "Clubs/Achievements/" key is looked up.
                        string translatedAchievementName = ScriptLocalization.Get("Clubs/Achievements/" + Pro11Helper.AchievementConverter("" + achievementToken + ""));

                        if (string.IsNullOrEmpty(translatedAchievementName))
                            translatedAchievementName = "(MISSING: " + achievementToken + ")";

                        message.text = message.text.Replace("[achievement]", "\"" + translatedAchievementName + "\"");
                    }
                    // ToObject<JObject> needs the token to be an object. Each key is replaced
                    // literally, so a key such as "[name]" swaps every "[name]" in the text for
                    // its value.
                    foreach (var obj in replaceTextToken.ToObject<JObject>())
                    {
                        message.text = message.text.Replace(obj.Key + "", obj.Value + "");
                    }
                    // Amounts are done before the bare tags. For example, "[credits=-250]" becomes
                    // "<nobr><sprite=5> " plus CashToString(-250) and "</nobr>", and a plain
                    // "[cash]" left over becomes "<sprite=4>".
                    message.text = replaceAmount(replaceAmount(message.text, "credits", 5), "cash", 4).Replace("[credits]", "<sprite=5>").Replace("[cash]", "<sprite=4>");
                }
                
                // All three slots are hidden first, so slots this message does not use stay hidden
                // when the panel switches messages.
                buttonLeft.SetActive(false);
                buttonRight.SetActive(false);
                buttonCenter.SetActive(false);
                
                // At most two buttons are wired. For example, three entries give buttonNum 2, and
                // entries past index 1 are ignored.
                int buttonNum = 0;
                if(buttonArray.Length <= 2)
                {
                    //2 buttons max
                    buttonNum = buttonArray.Length;
                }
                else
                {
                    buttonNum = 2;
                }

                for (int i = 0; i < buttonNum; i++)
                {
                    // "type" is read without an existence check, unlike the optional fields below,
                    // which stay empty strings when absent.
                    string type =  buttonArray[i]["type"].ToObject<string>();
                    string page = string.Empty;
                    string offer_type = string.Empty;
                    string paramsInfo = string.Empty;
                    string slideInfo = string.Empty;

                    if (JsonUtilityFunctions.CheckIfJTokenExists(buttonArray[i]["page"]))
                    {
                        page = buttonArray[i]["page"].ToObject<string>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(buttonArray[i]["offer_type"]))
                    {
                        offer_type = buttonArray[i]["offer_type"].ToObject<string>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(buttonArray[i]["params"]))
                    {
                        paramsInfo = buttonArray[i]["params"].ToObject<string>();
                    }

                    if (JsonUtilityFunctions.CheckIfJTokenExists(buttonArray[i]["slide"]))
                    {
                        slideInfo = buttonArray[i]["slide"].ToObject<string>();
                        //pass this to message system to open a specific page and then another modal 

                    }

                    // A single button uses the center slot. The else-if chain means a "page" entry
                    // is a page button even if its page is "Page_Club".
                    if (buttonNum == 1)
                    {
                        if(type == "player")
                        {
                            CreatePlayerButton(buttonCenter, centerPhotoShoot);

                        }
                        else if(type == "claim_offer")
                        {
                            CreateClaimOfferButton(buttonCenter, centerPhotoShoot, offer_type);
                        }
                        else if (type == "pop_cash_injection")
                        {
                            CreatePopCashButton(buttonCenter, centerPhotoShoot);
                        }
                        else if (type == "page")
                        {
                            CreatePageButton(buttonCenter, centerPhotoShoot, page, slideInfo,paramsInfo);
                        }
                        else if (type == "club" || page == "Page_Club")
                        {
                            CreateClubButton(buttonCenter, centerPhotoShoot, false, false);
                        }
                        else if(type == "pop_shop")
                        {
                            CreatePopShopButton(buttonCenter, centerPhotoShoot);
                        }

                    }
                    else if (buttonNum > 1)
                    {
                        // The first of two entries goes to the left slot.
                        if (i == 0 && buttonNum < 3)
                        {
                            //l
                            if (type == "player")
                            {
                                CreatePlayerButton(buttonLeft, leftPhotoshoot);
                            }

                            if (type == "claim_offer")
                            {
                                CreateClaimOfferButton(buttonLeft, leftPhotoshoot, offer_type);
                            }

                            if (type == "pop_cash_injection")
                            {
                                CreatePopCashButton(buttonLeft, leftPhotoshoot);
                            }

                            // These checks are separate ifs. A "page" entry whose page is
                            // "Page_Club" runs CreateClubButton and then CreatePageButton on the
                            // same button, and the page setup, running last, decides the label,
                            // photo visibility and handler.
                            if (type == "club" || page == "Page_Club")
                            {
                                CreateClubButton(buttonLeft, leftPhotoshoot,false,false);
                            }

                            if (type == "page")
                            {
                                CreatePageButton(buttonLeft, leftPhotoshoot, page, slideInfo, paramsInfo);
                            }

                            if(type == "pop_shop")
                            {
                                CreatePopShopButton(buttonLeft, leftPhotoshoot);
                            }

                        }
                        // The second entry goes to the right slot, with the same separate checks
                        // as the left.
                        if (i == 1 && buttonNum < 3)
                        {

                            //r
                            if (type == "player")
                            {
                                CreatePlayerButton(buttonRight, rightPhotoshoot);
                            }

                            if (type == "claim_offer")
                            {
                                CreateClaimOfferButton(buttonRight, rightPhotoshoot, offer_type);
                            }

                            if (type == "pop_cash_injection")
                            {
                                CreatePopCashButton(buttonRight, rightPhotoshoot);
                            }

                            if (type == "club" || page == "Page_Club")
                            {
                                CreateClubButton(buttonRight, rightPhotoshoot, false,false);
                            }

                            if (type == "page")
                            {
                                CreatePageButton(buttonRight, rightPhotoshoot, page, slideInfo, paramsInfo);
                            }

                            if (type == "pop_shop")
                            {
                                CreatePopShopButton(buttonRight, rightPhotoshoot);
                            }
                        }
                    }
                }
            }
            // The read request is sent only after the panel is filled, and only for messages not
            // yet read.
            if (!isRead)
            {
                MarkAsRead();
            }
            ChangeButtonColor();
        }
    }

    //Create Button -----------------------
    private void CreatePlayerButton(GameObject button,PhotoShootRequester photoReq)
    {
        button.SetActive(true);
        photoReq.gameObject.SetActive(true);

        button.GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Green;
        button.GetComponentInChildren<TextMeshProUGUI>().text = "";
       
        //text in front of pic...
        photoReq.GetComponentInChildren<TextMeshProUGUI>().text = buttonPlayer_name;
        photoReq.photoType = PlayerModel.ViewModes.HEAD;
        photoReq.SetTexture(playerKit, true);

        button.GetComponent<MainButton>().ButtonClick = null;
        button.GetComponent<MainButton>().ButtonClick += PlayerButtonClick;
    }

    /// <summary>
    /// isClubKit chooses between the clubKit texture and a shirt view of playerKit. isPlayerMsg
    /// chooses whether the click sends messageSenderClubID or buttonClub_id.
    /// </summary>
    private void CreateClubButton(GameObject button, PhotoShootRequester photoReq,bool isClubKit = false, bool isPlayerMsg = false)
    {
        button.SetActive(true);
        photoReq.gameObject.SetActive(true);

        button.GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Green;
        button.GetComponentInChildren<TextMeshProUGUI>().text = "";

        //text in front of club...
        photoReq.GetComponentInChildren<TextMeshProUGUI>().text = buttonClub_name;

        if (!isClubKit)
        {
            photoReq.photoType = PlayerModel.ViewModes.SHIRT;
            photoReq.SetTexture(playerKit, true);
        }
        else
        {
            photoReq.SetTexture(clubKit, true);
        }

        if (!isPlayerMsg)
        {
            button.GetComponent<MainButton>().ButtonClick = null;
            button.GetComponent<MainButton>().ButtonClick += ClubButtonClick;
        }
        else
        {
            button.GetComponent<MainButton>().ButtonClick = null;
            button.GetComponent<MainButton>().ButtonClick += PlayerMessageClubButtonClick;
        }
        
    }

    /// <summary>
    /// Hides the photo and labels the button with the translated page name. The page, slide and
    /// params are stored by button GameObject name, so the click handler for that side can send
    /// them later.
    /// </summary>
    private void CreatePageButton(GameObject button, PhotoShootRequester photoReq, string pageType,string slideInfo, string paramsInfo)
    {

        //gameObject.name  = button_left || button_right
        photoReq.gameObject.SetActive(false);
        button.SetActive(true);
        button.GetComponentInChildren<TextMeshProUGUI>().text = PageNameTranslate(pageType);
        button.GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Green;

        // For example, the center button has neither name, so it falls to the last branch and
        // shares the left containers.
        if(button.gameObject.name == "button_left")
        {   
            pageTypeContainerLeft = pageType;
            slideInfoContainerLeft = slideInfo;
            paramsInfoContainerLeft = paramsInfo;
            button.GetComponent<MainButton>().ButtonClick = null;
            button.GetComponent<MainButton>().ButtonClick += PageButtonClickLeft;
        }
        else if(button.gameObject.name == "button_right")
        {
            button.GetComponentInChildren<TextMeshProUGUI>().text = PageNameTranslate(pageType);
            pageTypeContainerRight = pageType;
            slideInfoContainerRight = slideInfo;
            paramsInfoContainerRight = paramsInfo;
            button.GetComponent<MainButton>().ButtonClick = null;
            button.GetComponent<MainButton>().ButtonClick += PageButtonClickRight;
        }
        else
        {
            pageTypeContainerLeft = pageType;
            slideInfoContainerLeft = slideInfo;
            paramsInfoContainerLeft = paramsInfo;

            //unknown button name case uses left.
            button.GetComponent<MainButton>().ButtonClick = null;
            button.GetComponent<MainButton>().ButtonClick += PageButtonClickLeft;
        }

        
    }

    /// <summary>
    /// Records the button for ClaimOfferClick and shows it either claimed (grey, no tween, not
    /// interactable) or claimable (orange, tween, interactable). The click handler is rebound in
    /// both states.
    /// </summary>
    private void CreateClaimOfferButton(GameObject button, PhotoShootRequester photoReq, string offerType)
    {
        photoReq.gameObject.SetActive(false);
        button.SetActive(true);
        btnPos = button.transform;
        btnClaim = button;
        button.GetComponentInChildren<TextMeshProUGUI>().text = ScriptLocalization.Get("Misc/Buttons/Claim");

        if (claimRecieved)
        {
            button.GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Grey;
            button.GetComponentInChildren<TextMeshProUGUI>().text = ScriptLocalization.Get("Misc/Claimed");
            button.GetComponent<MainButton>().useTweenOnPress = false;
            button.GetComponent<Button>().interactable = false;
        }
        else
        {
            button.GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Orange;
            button.GetComponent<MainButton>().useTweenOnPress = true;
            button.GetComponent<Button>().interactable = true;
        }

        //condition for claim button 
        button.GetComponent<MainButton>().ButtonClick = null;
        
        button.GetComponent<MainButton>().ButtonClick += ClaimOfferClick;
    }
    
    private void CreatePopCashButton(GameObject button, PhotoShootRequester photoReq)
    {
        photoReq.gameObject.SetActive(false);
        button.SetActive(true);
        button.GetComponentInChildren<TextMeshProUGUI>().text = ScriptLocalization.Get("Game/Cash Injection/Cash Injection");
        button.GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Green;

        button.GetComponent<MainButton>().ButtonClick = null;
        button.GetComponent<MainButton>().ButtonClick += PopCashInjectionButtonClick;
    }
    private void CreatePopShopButton(GameObject button, PhotoShootRequester photoReq)
    {
        photoReq.gameObject.SetActive(false);
        button.SetActive(true);
        button.GetComponentInChildren<TextMeshProUGUI>().text = "Pop Shop";
        button.GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Green;

        button.GetComponent<MainButton>().ButtonClick = null;
        button.GetComponent<MainButton>().ButtonClick += PopShopButtonClick;
    }

    // --------------------------------- //
    public void ChangeButtonColor()
    {
        if (ownScrollerController != null)
        {
            if (ownScrollerController.currentSelectionID == cellIndex)
            {
                cellSpriteBG.sprite = ConfigManager.Instance.colorConfig.buttonGreenHighlight;
                isSelected = true;
            }
            else
            {
                isSelected = false;
                if (isRead)
                {
                    cellSpriteBG.sprite = ConfigManager.Instance.colorConfig.buttonBlue;
                }
                else
                {
                    cellSpriteBG.sprite = ConfigManager.Instance.colorConfig.buttonGreen;
                }
            }

            if(!ownScrollerController.inboxCellView.showMoreHidden)
            {
                // For example, with 10 entries in listOfCellData and the flag false, selecting
                // index 9 greys the button, and index 8 leaves it orange.
                if (ownScrollerController.currentSelectionID == ownScrollerController.listOfCellData.Count - 1)
                {
                    buttonNextUnread.GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Grey;
                    buttonNextUnread.GetComponent<MainButton>().IsInteractable = false;
                    buttonNextUnread.GetComponent<Button>().interactable = false;
                }
                else
                {
                    buttonNextUnread.GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Orange;
                    buttonNextUnread.GetComponent<MainButton>().IsInteractable = true;
                    buttonNextUnread.GetComponent<Button>().interactable = true;
                }
                
            }
            else if (ownScrollerController.currentSelectionID == ownScrollerController.listOfCellData.Count - 2 && totalCount == ownScrollerController.messageIDList.Count)
            {
                buttonNextUnread.GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Grey;
                buttonNextUnread.GetComponent<MainButton>().IsInteractable = false;
                buttonNextUnread.GetComponent<Button>().interactable = false;
            }
            else
            {
                buttonNextUnread.GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Orange;
                buttonNextUnread.GetComponent<MainButton>().IsInteractable = true;
                buttonNextUnread.GetComponent<Button>().interactable = true;
            }
        }

    }

    //Always reside over location of last element of Cell Scroller
    public void ShowMoreButtonHandler()
    {

        if(ownScrollerController != null)
        {
            if (ownScrollerController.listOfCellData.Count != cellIndex)
            {
                showMore.SetActive(false);
            }
            else
            {
                if(showMoreHidden)
                {
                    showMore.SetActive(false);
                }
                else
                {   
                    showMore.SetActive(true);
                }
            }
        }
        
        
    }

    /// <summary>
    /// Posts the message ID text to "user/read-message", with type "personnel" for staff messages
    /// and empty otherwise. Local read state changes only in OnReadSuccess.
    /// </summary>
    private void MarkAsRead()
    {
        Dictionary<string, string> paramsJson = new Dictionary<string, string>();
        paramsJson["message_id"] = messageIDLabel.text;

        if(personnelType != -1)
        {
            paramsJson["type"] = "personnel";
        }
        else
        {
        paramsJson["type"] = string.Empty;
                       
        }

        APICallManager.Instance.Post(paramsJson, "user/read-message", OnReadSuccess);

    }

    /// <summary>
    /// Does nothing when the response is null, has an "error" key or lacks "data". On success it
    /// sets isRead, updates the controller's cell data at cellIndex, removes messageIndexNumber
    /// from the unread list and refreshes the icon.
    /// </summary>
    private void OnReadSuccess(JObject data)
    {
        if (data != null)
        {
            if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
            {
                if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
                {
                    try
                    {
                        isRead = true;
                        ownScrollerController.listOfCellData[cellIndex].isRead = true;
                        ownScrollerController.unreadList.Remove(ownScrollerController.listOfCellData[cellIndex].messageIndexNumber);
                        UpdateMessageSprite();
                    }
                    catch { }

                }
            }
        }
    }
    
    //called from API  + On Controller 
    private void UpdateMessageSprite()
    {
        // Personnel rows keep their icon. Others get the read icon at 32x40 or the unread icon at
        // 32x23.
        if(!messageIsFromPersonnel)
        {
            if (isRead)
            {
                icon.GetComponent<Image>().sprite = readIcon;
                icon.GetComponent<RectTransform>().sizeDelta = new Vector2(32, 40);
            }
            else
            {
                icon.GetComponent<Image>().sprite = unreadIcon;
                icon.GetComponent<RectTransform>().sizeDelta = new Vector2(32, 23);
            }
        }
        

    }

    private void RemoveFromUnreadList()
    {
        // GetComponentInParent searches this object and its ancestors for the controller.
        GetComponentInParent<InboxScrollerController>().unreadList.Remove(this.messageIndexNumber);
    }

    /// <summary>
    /// Every enabled cell receives the event, and at most one acts. With unread messages, the cell
    /// whose cellIndex equals the first unread entry and is not read opens itself. Otherwise the
    /// cell at the current selection reopens.
    /// </summary>
    private void UnreadHandler()
    {
        if(GetComponentInParent<InboxScrollerController>().unreadList.Count > 0)
        {
            //List Not Empty = Jump to unread messages first

            if (cellIndex == GetComponentInParent<InboxScrollerController>().unreadList[0]  && !isRead)
            {
                ownScrollerController.currentSelectionID = GetComponentInParent<InboxScrollerController>().unreadList[0];
                UpdateMessageLabel();
            }

        }
        else
        {
            //No unreads , jump to the currently selected message

            if (cellIndex == GetComponentInParent<InboxScrollerController>().currentSelectionID)
            {
                UpdateMessageLabel();
            }

        }
    }

    /// <summary>
    /// Sets the row icon to the small personnel sprite at the 40x40 size used for personnel.
    /// </summary>
    public void UpdatePersonnelSmallImage()
    {
        icon.rectTransform.sizeDelta = new Vector2(40, 40);
        icon.sprite = UtilityFunctions.CheckAvailablePersonnelSprite(personnelTypeEnum,true);
        //new Vector2(40, 40); for Personnel , Small 
        //new Vector2(32, 23); for Unreads , Small 
        //new Vector2(32, 40); for Reads , Small 
    }

    /// <summary>
    /// Maps a page id to a localized button label. Unknown ids return the id unchanged, and
    /// "Page_Club" with slide "Staff" becomes the Staff label.
    /// </summary>
    private string PageNameTranslate(string pageType)
    {
        string translate = pageType;

        string slideInfo = string.Empty;

        // The slide is read from buttonPage_Slide, set in SetData, not from the slide value of the
        // button entry.
        if(buttonPage_Slide != null || buttonPage_Slide != string.Empty)
        {
            slideInfo = buttonPage_Slide;
        }

         if (pageType == "Page_Club_Finances")
        {
            translate = ScriptLocalization.Get("Clubs/Finances/Finances");
        }
        else if (pageType == "Page_Transfer")
        {
            translate = ScriptLocalization.Get("Players/Transfer/Transfer");
        }
        else if (pageType == "Page_Fan_League")
        {
            translate = ScriptLocalization.Get("Tournaments/TourneyNames/Fan League");
        }
        else if (pageType == "Page_Tournaments_League")
        {
            translate = ScriptLocalization.Get("Tournaments/TourneyNames/League");
        }
        else if (pageType == "Page_Tactics")
        {
            translate = ScriptLocalization.Get("Players/Tactics/Tactics");
        }
        else if (pageType == "Page_Club")
        {
            translate = ScriptLocalization.Get("Clubs/Club");

        }
        else if (pageType == "Page_FanSection")
        {
            translate = ScriptLocalization.Get("Clubs/FanSection/Fan Section");
        }
        else if (pageType == "Page_Home")
        {
            translate = ScriptLocalization.Get("Matches/NextMatch/NextMatch");
        }
        else if (pageType == "Page_Achievements")
        {
            translate = ScriptLocalization.Get("Clubs/Achievements");
        }
        else if (pageType == "Page_Tournaments_ChampionsLeagueHub")
        {
            translate = ScriptLocalization.Get("Tournaments/TourneyNames/Champions League");
        }
        else if (pageType == "Page_Tournaments_Cup")
        {
            translate = ScriptLocalization.Get("Tournaments/TourneyNames/Cup");
        }
        else if (pageType == "Page_Squad")
        {
            translate = ScriptLocalization.Get("Players/Squad");
        }

        
        if(slideInfo == "Staff" && pageType == "Page_Club")
        {
            translate = ScriptLocalization.Get("Staff/Staff");
        }
        

        return translate;

    }

    /// <summary>
    /// Replaces each "[type=N]" tag (N an optional minus and digits) with sprite markup and
    /// CashToString(N, with a plus for positives). For example, "[cash=1500]" becomes
    /// "&lt;nobr&gt;&lt;sprite=4&gt; " plus the formatted 1500 and "&lt;/nobr&gt;".
    /// </summary>
    private string replaceAmount(string text, string type, int sprite)
    {
        return Regex.Replace(text, @"\[" + type + "=(-?[0-9]+)\\]", match =>
            {
                if (match.Success)
                {
                    try
                    {
                        // long.Parse throws on values out of long's range, such as 20 digits. The
                        // catch then keeps the original tag text.
                        return "<nobr><sprite=" + sprite + "> " + UtilityFunctions.CashToString(long.Parse(match.Groups[1].Value), showPlusIfPositive: true) + "</nobr>";
                    }
                    catch (Exception)
                    {
                    }
                }
                return match.Value;
            });
    }
}
