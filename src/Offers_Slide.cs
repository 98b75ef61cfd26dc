/*
 * Offers screen with a rewarded-video button and an offerwall button. Start localises the texts,
 * sends a rewarded_videos engagement, registers refresh callbacks on OffersManager and sets up
 * both buttons once. Each button is green and clickable only while OffersManager reports its offer
 * available, and grey and disabled otherwise.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using I2.Loc;

public class Offers_Slide : Slide {
	public MainButton videoButton;
	public MainButton tasksButton;
	public TextMeshProUGUI header;
	public TextMeshProUGUI videoText;
	public TextMeshProUGUI wallText;


	public override string GetSlideName()
	{
		return (ScriptLocalization.Get("Game/Offers/Offers"));
	}


	void Start(){

		Privelia.DeltaDNA_Engage.Engage("rewarded_videos");
		header.text = ScriptLocalization.Get("Game/Offers/Free Offers");
		videoText.text = ScriptLocalization.Get("Game/Offers/Rewarded videos");
		wallText.text = ScriptLocalization.Get("Game/Offers/Offerwall");

		// Assigning with = replaces any earlier callback, so only this slide refreshes when
		// availability changes. The direct call that follows sets the starting state.
		OffersManager.Instance.OnVideoAvailabilityChanged = SetVideoButton;
		SetVideoButton();
		OffersManager.Instance.OnOfferWallAvailabilityChanged = SetOfferWallButton;
		SetOfferWallButton();
	}

	private void SetVideoButton ()
	{
		videoButton.SetLabel (ScriptLocalization.Get("Game/Offers/Watch"));
		if (OffersManager.Instance.IsVideoAvailable () && OffersManager.Instance.VideoOfferable) {
			videoButton.ButtonClick = () => {
				// The reward handler is subscribed only when a video is actually requested.
				// Clearing VideoOfferable means the next SetVideoButton call greys the button
				// until the manager offers a video again.
				OffersManager.Instance.OnVideoRewarded += ClaimVideoReward;
				OffersManager.Instance.ShowVideo();
				OffersManager.Instance.VideoOfferable = false;
			};
			videoButton.ButtonColor = MainButton.ButtonColors.Green;
			videoButton.IsInteractable = true;
		} else {
			videoButton.ButtonColor = MainButton.ButtonColors.Grey;
			videoButton.IsInteractable = false;
		}
	}

	private void SetOfferWallButton ()
	{
		tasksButton.SetLabel (ScriptLocalization.Get("Game/Offers/Complete tasks"));
		if (OffersManager.Instance.IsOfferwallAvailable ()) {
			tasksButton.ButtonClick = () => { Trophy_IronSource.Instance.ShowOfferwall(); };
			tasksButton.ButtonColor = MainButton.ButtonColors.Green;
			tasksButton.IsInteractable = true;
		} else {
			tasksButton.ButtonColor = MainButton.ButtonColors.Grey;
			tasksButton.IsInteractable = false;
		}
	}

	private void ClaimVideoReward(string name, int value)
	{
		// The reward is logged only when Config.DEBUG is on; the engagement is claimed either way.
		if(Config.DEBUG)
		{
			Debug.Log("Claim Video Reward:" + name + " - " + value);
		}
		Trophy_DeltaDNA.ClaimEngagement();
	}
}
