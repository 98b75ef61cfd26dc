/*
 * Drives the inbox screen. On enable it wires the reply and mark-all buttons, requests a page of
 * messages from "user/get-messages" and fades and slides the three windows in; the first page is
 * larger when a saved selection must be restored. OnDataSuccess passes each response to the inbox
 * scroller, which holds the loaded message ids and the current selection. The fields firstLoad,
 * showMorePressed, nextMessagePressed, totalCount and loadedMessageCount carry paging state from
 * one request to the next. The public listener methods handle paging, navigation, modals and offer
 * claims; those that leave the screen set rememberMessage so OnDisable keeps the saved selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class Inbox_Slide : TalbeTo
{
	[Header("Data Array")]
	private int[] messageIDs;
    private int msgRead;

	[Header("Scroller")]
	public InboxScrollerController inboxScroller;

	[Header("Main Windows")]
	public GameObject frameWindow;
	public GameObject buttonWindow;
	public GameObject messageWindow;
	public MainButton buttonReply;
	public MainButton buttonNextMessage;
	public MainButton buttonMarkAllRead;
	public TextMeshProUGUI markAllAsReadLabel;

    public override string GetPageName ()
    {
        return ScriptLocalization.Get("Users/Inbox/Inbox");
    }
	#region Monobehaviours Functions
	/// <summary>
	/// showMoreIndexer is the offset of the most recent show-more request, starting at 0 for the
	/// first page; firstLoad stays true until the first non-empty response is filled.
	/// </summary>
	private int showMoreIndexer;
	private bool showMorePressed;
	private bool rememberMessage;
	private bool firstLoad=true;
	private int totalCount;
	private Transform explosionPos;
	private GameObject btnClaim;
	private string msgID;

	private int loadedMessageCount;
	private bool nextMessagePressed = false;
	void OnEnable ()
	{
		// Assigning with = rather than += replaces any earlier handler, so enabling the slide
		// again doesn't stack clicks.
		buttonMarkAllRead.ButtonClick = delegate
		{
			MarkAllAsRead ();
		};

		buttonReply.ButtonClick = delegate
		{
			ComposeMessage ();
		};
		// When a message was saved, the first request is enlarged to reach the saved selection
		// index. Example: selection 14 gives indexer 19, a request of 19 from offset 0, and
		// showMoreIndexer 9. Any selection of 10 or less requests 10 with showMoreIndexer 0.
		if (DataManager.Instance.InboxMessageID != 0) {
			int indexer=DataManager.Instance.InboxMessageSelectionID;
			if (indexer > 10) {
				indexer += 5;
			} else {
				indexer = 10;
			}
			showMoreIndexer = indexer - 10;
			LoadData (indexer+"", "0");
		} else {
			LoadData ("10", "0");
		}





		// Each window starts invisible and 150 units to the left. It fades in over 0.2s and slides
		// back to x=0 over 0.1s after a 0.1s delay.
		frameWindow.GetComponent<CanvasGroup>().alpha = 0;
		buttonWindow.GetComponent<CanvasGroup>().alpha = 0;
		messageWindow.GetComponent<CanvasGroup>().alpha = 0;
		
		LeanTween.moveLocalX(frameWindow, -150, 0);
		LeanTween.moveLocalX(buttonWindow, -150, 0);
		LeanTween.moveLocalX(messageWindow, -150, 0);
		
		LeanTween.alphaCanvas(frameWindow.GetComponent<CanvasGroup>(), 1, 0.2f).setEase(LeanTweenType.easeInCirc);
		LeanTween.alphaCanvas(buttonWindow.GetComponent<CanvasGroup>(), 1, 0.2f).setEase(LeanTweenType.easeInCirc);
		LeanTween.alphaCanvas(messageWindow.GetComponent<CanvasGroup>(), 1, 0.2f).setEase(LeanTweenType.easeInCirc);
		
		LeanTween.moveLocalX(frameWindow, 0f, 0.1f).setDelay(0.1f);
		LeanTween.moveLocalX(buttonWindow, 0f, 0.1f).setDelay(0.1f);
		LeanTween.moveLocalX(messageWindow, 0f, 0.1f).setDelay(0.1f);

		markAllAsReadLabel.text = ScriptLocalization.Get ("Users/Inbox/Mark all as read");
	}

    void OnDisable ()
	{
		// The saved message ids are cleared on leaving unless a listener set rememberMessage,
		// which lets OnEnable restore the selection on return.
		if (!rememberMessage) {
			DataManager.Instance.SetInboxMessageID (0);
			DataManager.Instance.SetInboxMessageSelectionID (0);
		}
	}
	#endregion

	#region Network functions

	private void LoadData (string limit_amount, string limit_from)
	{
		//works only if the total count is different than the number of messages loaded
		if (loadedMessageCount != totalCount||loadedMessageCount==0	) {
			ShowLoadingOverlay ();
			Dictionary<string, string> param = new Dictionary<string, string> ();
			param ["limit"] = limit_amount;
			param ["offset"] = limit_from;

			APICallManager.Instance.Post (param, "user/get-messages", OnDataSuccess);
		}

	}


	/// <summary>
	/// A valid response with an empty message list means nothing is left to page, so a trailing
	/// show-more cell is removed.
	/// </summary>
	private void OnDataSuccess (Newtonsoft.Json.Linq.JObject data)
	{
		if (data != null && (!JsonUtilityFunctions.CheckIfJTokenExists (data ["error"]))) {
			if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["messages"])) {
				if (data ["data"] ["messages"].ToObject<Newtonsoft.Json.Linq.JArray> ().Count == 0) {
					if (inboxScroller.listOfCellData != null && inboxScroller.listOfCellData.Count != 0) {
						if (inboxScroller.listOfCellData [inboxScroller.listOfCellData.Count - 1].isShowMoreButton) {
							
							inboxScroller.RemoveShowMore ();
						}
					} 
				}
			}
		}



		// This check runs before the response is filled, so the next-message button is greyed out
		// whenever the scroller held no ids when the response arrived.
		if (inboxScroller.messageIDList == null || inboxScroller.messageIDList.Count == 0) {
			buttonNextMessage.GetComponent<MainButton> ().ButtonColor = MainButton.ButtonColors.Grey;
			buttonNextMessage.GetComponent<MainButton> ().IsInteractable = false;
		}
		// Only a valid, non-empty response updates totalCount and loadedMessageCount and reaches
		// one of the fill branches below.
		if (data != null && (!JsonUtilityFunctions.CheckIfJTokenExists (data ["error"]))) {
			if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"] ["messages"])) {
				if (data ["data"] ["messages"].ToObject<Newtonsoft.Json.Linq.JArray> ().Count != 0) {


					totalCount = data ["data"] ["total_count"].ToObject<int> ();
					loadedMessageCount = data ["data"] ["messages"].ToObject<Newtonsoft.Json.Linq.JArray> ().Count;
					// Branch order matters: a remembered selection wins on the first load, then the first load, then
					// an empty list, then a show-more append; any other response fills nothing.
					if (DataManager.Instance.InboxMessageSelectionID != 0 && firstLoad) {
						inboxScroller.FillData (data, false, DataManager.Instance.InboxMessageSelectionID,totalCount);
						firstLoad=false;
					} else if(firstLoad){
						inboxScroller.FillData (data, false,-1,totalCount);
						firstLoad=false;
					}
					else if (totalCount != 0 && inboxScroller.messageIDList.Count == 0) {
						
							inboxScroller.FillData (data, showMorePressed,-1,totalCount);
						
					}else if(totalCount > inboxScroller.messageIDList.Count && showMorePressed){
						
						
						// A show-more page is appended and the current selection is kept;
						// showMorePressed is reset so a later plain response doesn't append again.
						inboxScroller.FillData (data, showMorePressed, inboxScroller.currentSelectionID,totalCount);
						
						showMorePressed = false;
						
						// When the page was loaded by the next-message search, the selection steps
						// back by one cell, or two if it sits on a date header, before
						// NextUnreadMessage runs again on the enlarged list.
						if(nextMessagePressed){
							if(inboxScroller.IsCurrentSelectionDateHeader()){
								inboxScroller.currentSelectionID-=2;
							}else{
								inboxScroller.currentSelectionID-=1;
							}
							inboxScroller.NextUnreadMessage();
						}
					}
				}
			}


		}
		
		// The loading overlay is hidden for every response, including null or error responses.
		HideLoadingOverlay();

	}

	private void ComposeMessage ()
	{
		PageOptions opts = new PageOptions ();
		// The ids are passed as strings under the keys defined on Inbox_Page. The club name option
		// combines the sender and club names, e.g. "Name / Club".
		opts.Add (Inbox_Page.OPTS_PLAYER_ID, inboxScroller.currentSenderID + "");
		opts.Add (Inbox_Page.OPTS_CLUB_ID, inboxScroller.currentSenderClubID + "");
		opts.Add (Inbox_Page.OPTS_CLUB_NAME, inboxScroller.fromName + " / " + inboxScroller.fromClubName);
		
		PageManager.Instance.ShowPage (PageState.Page_InboxCompose, opts, true);
	}
	
	private void MarkAllAsRead ()
	{
		// Nothing happens unless at least one message is unread. Then one "user/read-message" post
		// is sent for every loaded message id, read or not.
		if (inboxScroller.unreadList.Count > 0) {
			ShowLoadingOverlay ();
			//sending read_message for each of the messages
			for (int i=0; i<inboxScroller.messageIDList.Count; i++) {
				Dictionary<string, string> param = new Dictionary<string, string> ();
				param ["message_id"] = inboxScroller.messageIDList [i] + "";
				param ["type"] = "personnel";
				APICallManager.Instance.Post (param, "user/read-message", ReadMessageComplete);
			}
		}
	}
	
	private void ReadMessageComplete (Newtonsoft.Json.Linq.JToken data)
	{
        // msgRead counts completed callbacks; the inbox page is shown again once the count equals
        // the number of loaded ids.
        msgRead++;
        if(msgRead == inboxScroller.messageIDList.Count)
        {
            HideLoadingOverlay();
            PageManager.Instance.ShowPage(PageState.Page_Inbox, true);
        }
		
	}

	#endregion

	#region Inbox Scroller Listener
	public void ShowMoreButtonClick(bool nextMessageWasPressed=false)
	{
		// Each call requests 10 messages at the next offset. From 0 the offsets run 10, 20 … 90;
		// after that showMoreIndexer is 90 and further calls do nothing.
		if(showMoreIndexer<=80){
			int auxIndexer=showMoreIndexer+10;
			showMorePressed=true;
			nextMessagePressed=nextMessageWasPressed;
			LoadData("10",""+auxIndexer);
			showMoreIndexer+=10;
		}
	}

	public void PersonnelClubButtonClick (long clubID)
	{
		PageManager.Instance.ShowPage (PageState.Page_Club, PageOptions.GetInstance ("club_id", clubID), true);
		// The current selection is saved through the scroller, and rememberMessage stops OnDisable
		// from clearing it when this slide closes.
		inboxScroller.GetSelectedMessageID ();
		inboxScroller.GetSelectedMessageSelectionID ();
		rememberMessage = true;
	}
	
	public void PersonnelPlayerButtonClick (long playerID)
	{
		PlayerCard.GeneratePlayerCard3D (playerID + "", null);
	}
	
	public void PlayerMessageClubButtonClick (long clubID)
	{
		PageManager.Instance.ShowPage (PageState.Page_Club, PageOptions.GetInstance ("club_id", clubID), true);
		inboxScroller.GetSelectedMessageID ();
		inboxScroller.GetSelectedMessageSelectionID ();
		rememberMessage = true;
	}
	
	public void PopShopButtonClick ()
	{
		ConfigManager.Instance.modalConfig.PopBuyPro ();
		inboxScroller.GetSelectedMessageID ();
		inboxScroller.GetSelectedMessageSelectionID ();
		rememberMessage = true;
	}

	public void ClaimOfferClick(string messageID, Transform btnPos, GameObject btn, int messageIndex)
	{
		// The button and message id are kept in fields for ClaimSuccess, so they always refer to
		// the most recent claim request.
		explosionPos = btnPos;
		btnClaim=btn;
		msgID=messageID;

		Dictionary<string, string> param = new Dictionary<string, string> ();
		param ["message_id"] = messageID;

		APICallManager.Instance.Post (param, "user/claim-message", ClaimSuccess);
	}

	public void ClaimSuccess(Newtonsoft.Json.Linq.JToken data)
	{
		// A "pro" or "cash" claim sends 10 particles from the claim button to the matching top-bar
		// button; any other type spawns none.
		int count = 10;
		string type = data ["data"] ["type"].ToObject<string>();
		if (type == "pro") {
			ParticleSpawner.StaticSpawner (explosionPos, PageManager.Instance.GetTopBar ().buttonPro.transform, ParticleSpawner.ParticleType.Pro, count);
		} else if (type == "cash")
        {
            ParticleSpawner.StaticSpawner(explosionPos, PageManager.Instance.GetTopBar().buttonCash.transform, ParticleSpawner.ParticleType.Cash, count);
        }
		PageManager.Instance.RestartCanvases ();
		// The matching cell is found by comparing its message id as a string, then marked claimed
		// so refreshed cell views show the claimed state.
		for(int i=0;i<inboxScroller.listOfCellData.Count;i++)
		if(inboxScroller.listOfCellData[i].messageID+""==msgID)
		{
			inboxScroller.listOfCellData[i].claimRecieved=true;
			inboxScroller.inboxScroller.RefreshActiveCellViews();
		}
		// The pressed button is greyed out, relabelled and made non-interactive so the same offer
		// can't be claimed again from this view.
		btnClaim.GetComponent<MainButton>().ButtonColor=MainButton.ButtonColors.Grey;
		btnClaim.GetComponentInChildren<TextMeshProUGUI>().text=ScriptLocalization.Get("Misc/Claimed");
		btnClaim.GetComponent<MainButton>().useTweenOnPress=false;
		btnClaim.GetComponent<Button>().interactable=false;
		SoundManager.Instance.soundConfig.inboxClaimCredits.Play();

	}

	public void PopCashInjectionButtonClick ()
	{
		ConfigManager.Instance.modalConfig.PopCashInjection ();
	}

	public void PageButtonClick (string slideInfo, string paramsInfo, string pageInfo)
	{
		if (slideInfo != null) {
			// Page_Home links are redirected to Page_Next_Match. pageInfo must match a PageState
			// name, since Enum.Parse throws on an unknown name.
			if (pageInfo == "Page_Home") {
				pageInfo = "Page_Next_Match";
			}
			if (pageInfo == "Page_Squad") {
				pageInfo = "Page_Squad";
			}
			
			// A "Staff" slide opens the club page after telling DataManager which club slide to
			// show; other slides open the parsed page with 4 as the last argument, and links
			// without a slide pass 0.
			if (slideInfo == "Staff") {
				DataManager.Instance.SetClubSlideToOpen ("Staff");
				PageManager.Instance.ShowPage(PageState.Page_Club,true,1);
			}else {
				PageManager.Instance.ShowPage ((PageState)System.Enum.Parse (typeof(PageState), pageInfo), true, 4);
			}
		} else {
			PageManager.Instance.ShowPage ((PageState)System.Enum.Parse (typeof(PageState), pageInfo), true, 0);
		}
		inboxScroller.GetSelectedMessageID ();
		inboxScroller.GetSelectedMessageSelectionID ();
		rememberMessage = true;
	}

	#endregion
}
