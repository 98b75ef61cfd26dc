/*
 * Sends a message to a player's club from the inbox. On enable it reads the player id, club id and
 * club name that the inbox passed as page options. It then localizes the labels, prefills the
 * recipient field and subscribes the cancel and send buttons; OnDisable unsubscribes them. Sending
 * checks the recipient and content texts, then posts to "user/send-message" with the ids from
 * OnEnable. On success it plays a sound, shows a status overlay, locks the send button and returns
 * to the inbox after 1.5 seconds; invalid input shows a short-lived error overlay instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class ComposeMessage_Slide : Slide
{
	#region Variables

	// Button component, calls CancelMessage function
	public MainButton buttonCancel;
	
	// Button component, calls SendMessage function
	public MainButton buttonSendMessage;
	
	// The overlay and text label for message sent status
	public GameObject messageSentOverlay;
	public TextMeshProUGUI messageStatusText;
	public TMP_InputField inputFieldTextRecipent;
	public TextMeshProUGUI mailTo;
	public TextMeshProUGUI mailContent;
	public TextMeshProUGUI mailToLabel;
	public TextMeshProUGUI messageLabel;
	public TextMeshProUGUI messagePlaceholderLabel;
	public TextMeshProUGUI composeMsgHeader;
	
	// The names to be displayed
	private string clubName;
	private string clubId;
	
	private string userId;
	#endregion
	
	#region Monobehaviours Functions
	protected override void OnEnable ()
	{
		base.OnEnable ();
		// Get passed variables
		clubName = PageManager.Instance.GetPageOptions ().GetString (Inbox_Page.OPTS_CLUB_NAME,null);
		userId = PageManager.Instance.GetPageOptions ().GetString (Inbox_Page.OPTS_PLAYER_ID,null);
		// A missing club id falls back to 0, so clubId becomes the string "0" rather than null.
		clubId = PageManager.Instance.GetPageOptions ().GetLong (Inbox_Page.OPTS_CLUB_ID, 0) + "";
		
		// Set dynamic texts
		buttonSendMessage.labelText.text = ScriptLocalization.Get ("Users/Send Message");
		buttonCancel.labelText.text = ScriptLocalization.Get ("Misc/Buttons/Cancel");
		
		mailToLabel.text = ScriptLocalization.Get ("Users/Inbox/To");
		messageLabel.text = ScriptLocalization.Get ("Users/Inbox/Message");
		messagePlaceholderLabel.text = ScriptLocalization.Get ("Users/Inbox/Write text here");
		composeMsgHeader.text = ScriptLocalization.Get ("Users/Inbox/Compose");

		// The recipient field is prefilled with the passed club name only when the player id
		// parses to a nonzero number.
		if(int.Parse(userId)!=0){
			inputFieldTextRecipent.text=clubName;
		}

		// Add Button Events
		buttonCancel.ButtonClick += new MainButton.ButtonClickEvent (CancelMessage);
		// Handlers are added on every enable. OnDisable removes them with new delegate instances,
		// which works because delegates compare equal by target and method, so repeated
		// enable/disable cycles don't stack handlers.
		buttonSendMessage.ButtonClick += new MainButton.ButtonClickEvent (SendMessage);
	}
	
    protected override void OnDisable()
    {
        base.OnDisable ();
		// Remove button events
		buttonCancel.ButtonClick -= new MainButton.ButtonClickEvent (CancelMessage);
		buttonSendMessage.ButtonClick -= new MainButton.ButtonClickEvent (SendMessage);
	}
	#endregion
	
	#region Button Functions
	// Go back to inbox (without saving)
	private void CancelMessage ()
	{
		PageManager.Instance.ShowPage (PageState.Page_Inbox, true);
	}
	
	// Sends the compsed message
	private void SendMessage ()
	{
		// Both the recipient and the content text must be longer than one character; otherwise
		// nothing is posted and the error overlay is shown.
		if (mailTo.text.Length>1 && mailContent.text.Length>1) {
			ShowLoadingOverlay (true);
			Dictionary <string, string> param = new Dictionary <string, string> ();
			// The request names the recipient by the ids read in OnEnable, not by the text shown
			// in the recipient field.
			param ["user_id"] = userId;
			param ["club_id"] = clubId;
			param ["content"] = mailContent.text;
			APICallManager.Instance.Post (param, "user/send-message", MessageSent);
		} else {
			MessageError ();
		}
	}
	#endregion
	
	#region Callback
	private void MessageSent (Newtonsoft.Json.Linq.JToken data)
	{
		ConfigManager.Instance.soundConfig.inboxSendMessage.Play ();
		HideLoadingOverlay ();
		messageSentOverlay.SetActive (true);
		// Locking the send button keeps a second post from going out during the 1.5 second wait
		// before the inbox is shown again.
		buttonSendMessage.GetComponent <Button> ().interactable = false;
		messageStatusText.text = ScriptLocalization.Get ("Users/Message sent");
		LeanTween.delayedCall (1.5f, () => {
			// Go to inbox
			PageManager.Instance.ShowPage (PageState.Page_Inbox, true);
		});
	}
	
	private void MessageError ()
	{
		// Unlike MessageSent, this leaves the send button enabled and hides the overlay after 1.5
		// seconds, so the user can edit the text and try again.
		messageSentOverlay.SetActive (true);
		
		// Check whether the problem was no message text or no recipient
		if (mailContent.GetTextInfo (mailContent.text).characterCount == 1) {
			messageStatusText.text = ScriptLocalization.Get ("Game/Error/Oops");
		} else {
			messageStatusText.text = ScriptLocalization.Get ("Game/Error/Oops");
		}
		
		LeanTween.delayedCall (1.5f, () => {
			// Hide notification
			messageSentOverlay.SetActive (false);
		});
	}
	#endregion
}
