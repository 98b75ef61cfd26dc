/*
 * Plays the login reward modal, in which the secretary appears over the next-match or manager-hub
 * slide. Awake moves the staff member, frames and card off screen and hides the slide's own reward
 * card and timer. It animates in only when the current slide is one of those two. While the modal
 * is open, a once-per-second poll copies the slide's countdown text and closes the modal when the
 * countdown reaches zero. The button sends the card and timer toward fixed positions for the
 * current page, then hides the modal and pops the slide's own card and timer back in.
 */
using UnityEngine;
using UnityEngine.UI;
using Privelia;
using I2.Loc;
using TMPro;

public class RetentionReward_ModalContent : MonoBehaviour
{
	public TextMeshProUGUI mainLabel;
	public TextMeshProUGUI buttonLabel;
	public TextMeshProUGUI staffTitleLabel;
	public TextMeshProUGUI availableInLabel;
	public TextMeshProUGUI timerLabel;
	public MainButton mainButton;
	public RectTransform staffTitleBackground;
	public GameObject frames;
	public GameObject staffMember;
	public GameObject cardObj;
	/// <summary>
	/// Awake sets at most one of these. Every later branch checks nextMatchSlide first.
	/// </summary>
	private NextMatch_Slide nextMatchSlide;
	private ManagerHub_Slide managerHubSlide;
	public Image staffImage;

	/// <summary>
	/// AnimationOut sets these before its delayed tweens read them.
	/// </summary>
	private Vector2 cardEndPos;
	private Vector2 timerEndPos;

	public void Awake()
	{
		staffImage.sprite = UtilityFunctions.CheckAvailablePersonnelSprite (PersonnelTypes.SECRETARY, false);
		PageManager.Instance.GetTopBar().imageBlocker.SetActive(false);
		mainButton.ButtonClick = delegate { AnimationOut(); };
		// Zero-duration tweens apply the hidden start state at once: transparent, staff 800 below,
		// frames 1500 to the right and card at zero scale. AnimationIn eases everything in from
		// there.
		LeanTween.alphaCanvas (staffMember.GetComponent<CanvasGroup>(), 0f, 0f);
		LeanTween.alphaCanvas (frames.GetComponent<CanvasGroup>(), 0f, 0f);
		staffMember.transform.localPosition = new Vector3(staffMember.transform.localPosition.x, -800f, staffMember.transform.localPosition.z);
		frames.transform.localPosition = new Vector3(1500f, frames.transform.localPosition.y, frames.transform.localPosition.z);
		cardObj.transform.localScale = Vector3.zero;
		availableInLabel.text = ScriptLocalization.Get("Game/Available in");
		mainLabel.text = ScriptLocalization.Get("Game/Login reward");
		staffTitleLabel.text = UtilityFunctions.CheckAvailablePersonnelTitel (PersonnelTypes.SECRETARY);
		timerLabel.color = ColorSwatches.TextOrange;
		timerLabel.text = string.Empty;
		// If the current slide has neither component, nothing animates in and the timer poll never
		// starts, so everything stays hidden.
		if(PageManager.Instance.CurrentSlide.GetComponent<NextMatch_Slide>() != null)
		{
			nextMatchSlide = PageManager.Instance.CurrentSlide.GetComponent<NextMatch_Slide>();
			nextMatchSlide.timeLeftRewardLabel.gameObject.SetActive(false);
			nextMatchSlide.rewardCardObj.SetActive(false);
			// A timeLeftReward of 86400 or more shows the Awesome label, and anything less shows
			// the see-you-tomorrow label. The manager-hub branch uses the same rule.
			if (nextMatchSlide.timeLeftReward >= 86400)
			{
				buttonLabel.text = ScriptLocalization.Get("Misc/Buttons/Awesome");
			}
			else
			{
				buttonLabel.text = ScriptLocalization.Get("Game/See you tomorrow");
			}
			AnimationIn();
		}
		else if(PageManager.Instance.CurrentSlide.GetComponent<ManagerHub_Slide>() != null)
		{
			managerHubSlide = PageManager.Instance.CurrentSlide.GetComponent<ManagerHub_Slide>();
			managerHubSlide.timeLeftRewardLabel.gameObject.SetActive(false);
			managerHubSlide.rewardCardObj.SetActive(false);
			if (managerHubSlide.timeLeftReward >= 86400)
			{
				buttonLabel.text = ScriptLocalization.Get("Misc/Buttons/Awesome");
			}
			else
			{
				buttonLabel.text = ScriptLocalization.Get("Game/See you tomorrow");
			}
			AnimationIn();
		}
	}

	/// <summary>
	/// Runs once a second through InvokeRepeating, started in AnimationIn. Copying the slide's
	/// label makes both countdowns show the same text. A timeLeftReward of exactly 0 hides the
	/// staff modal.
	/// </summary>
	private void UpdateTimerLabel()
	{
		if(nextMatchSlide != null)
		{
			timerLabel.text = nextMatchSlide.timeLeftRewardLabel.text;
			if (nextMatchSlide.timeLeftReward == 0)
			{
				Modal_Staff.Instance.Hide();
			}
		}
		else if(managerHubSlide != null)
		{
			timerLabel.text = managerHubSlide.timeLeftRewardLabel.text;
			if (managerHubSlide.timeLeftReward == 0)
			{
				Modal_Staff.Instance.Hide();
			}
		}
	}

	private void AnimationIn()
	{
		// The entrance is staggered: staff at 0.2 s, frames at 0.4 s, the card with an elastic pop
		// at 0.5 s, and the timer fade and scale at 0.7 s.
		LeanTween.moveLocalY(staffMember, -28.3f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f);
		LeanTween.alphaCanvas(staffMember.GetComponent<CanvasGroup>(), 1f, 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f);

		LeanTween.moveLocalX(frames, -42f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.4f);
		LeanTween.alphaCanvas(frames.GetComponent<CanvasGroup>(), 1f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.4f);

		LeanTween.scale(cardObj, Vector3.one, 0.6f).setDelay(0.5f).setEase(LeanTweenType.easeOutElastic);
		LeanTween.delayedCall(0.7f, delegate { LeanTween.alphaCanvas(timerLabel.gameObject.GetComponent<CanvasGroup>(), 1f, 0.3f); });
		if(nextMatchSlide != null || managerHubSlide != null)
		{
			timerLabel.gameObject.transform.localScale = Vector3.zero;
			InvokeRepeating("UpdateTimerLabel", 0f, 1f);
			LeanTween.scale(timerLabel.gameObject, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic).setDelay(0.7f);
		}
	}

	private void AnimationOut()
	{
		float animSpeedTimer = 0.25f;
		float animSpeedCard = 0.45f;
		// The card and timer targets are fixed local coordinates for each page. On any page other
		// than next match or manager hub, both fly to the origin.
		if(PageManager.Instance.CurrentPageState == PageState.Page_Next_Match)
		{
			this.cardEndPos = new Vector2(611.7f, 242.1f);
			this.timerEndPos = new Vector2(546.4f, 240.8f);
		}
		else if(PageManager.Instance.CurrentPageState == PageState.Page_ManagerHub)
		{
			this.cardEndPos = new Vector2(215, 70f);
			this.timerEndPos = new Vector2(469f, 17f);
		}
		else
		{
			this.cardEndPos = Vector2.zero;
			this.timerEndPos = Vector2.zero;
		}

		SoundManager.Instance.soundConfig.generalClose.Play();
		LeanTween.moveLocalX(frames, 1500f, 0.2f).setEase(LeanTweenType.easeOutCubic);
		LeanTween.alphaCanvas(frames.GetComponent<CanvasGroup>(), 0f, 0.2f).setEase(LeanTweenType.easeOutCubic);
		LeanTween.moveLocalY(staffMember, -800f, 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(0.1f);
		LeanTween.alphaCanvas(staffMember.GetComponent<CanvasGroup>(), 0f, 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(0.1f);
		// The card moves while shrinking to about 0.0855 scale over 0.45 s, then to zero over 0.2
		// s. Only after that is the modal hidden and the slide's reward card scaled up from zero.
		LeanTween.delayedCall(0f, delegate {
			LeanTween.moveLocal(cardObj, cardEndPos, animSpeedCard).setEase(LeanTweenType.easeOutExpo);
			LeanTween.scale(cardObj, new Vector2(0.08554433f, 0.08554433f), animSpeedCard).setOnComplete(delegate {
				LeanTween.scale(cardObj, Vector3.zero, 0.2f).setOnComplete(delegate{
					DisableStaffModal();
					if(nextMatchSlide != null)
					{
						nextMatchSlide.rewardCardObj.SetActive(true);
						nextMatchSlide.rewardCardObj.transform.localScale = Vector3.zero;
						LeanTween.scale(nextMatchSlide.rewardCardObj, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
					}
					else if(managerHubSlide != null)
					{
						managerHubSlide.rewardCardObj.SetActive(true);
						managerHubSlide.rewardCardObj.transform.localScale = Vector3.zero;
						LeanTween.scale(managerHubSlide.rewardCardObj, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
					}
				});
			});
		});
		// After 0.15 s the timer moves for 0.25 s while shrinking to about 0.28, then to zero.
		// When the move ends, a 0.2 s alpha tween runs, after which the label is turned off and
		// the slide's own countdown label pops in.
		LeanTween.delayedCall(0.15f, delegate {
			LeanTween.moveLocal(timerLabel.gameObject, timerEndPos, animSpeedTimer).setEase(LeanTweenType.easeOutExpo).setOnComplete(delegate { LeanTween.alphaCanvas(timerLabel.gameObject.GetComponent<CanvasGroup>(), 1f, 0.2f).setOnComplete(delegate {
					timerLabel.gameObject.SetActive(false);
					if(nextMatchSlide != null)
					{
						nextMatchSlide.timeLeftRewardLabel.gameObject.SetActive(true);
						nextMatchSlide.timeLeftRewardLabel.gameObject.transform.localScale = Vector3.zero;
						LeanTween.scale(nextMatchSlide.timeLeftRewardLabel.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
					}
					else if(managerHubSlide != null)
					{
						managerHubSlide.timeLeftRewardLabel.gameObject.SetActive(true);
						managerHubSlide.timeLeftRewardLabel.gameObject.transform.localScale = Vector3.zero;
						LeanTween.scale(managerHubSlide.timeLeftRewardLabel.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
					}
				});
			});
			LeanTween.scale(timerLabel.gameObject, new Vector3(0.279222f, 0.279222f, 0.279222f), animSpeedTimer).setOnComplete(delegate { LeanTween.scale(timerLabel.gameObject, Vector3.zero, 0.1f); });
		});
	}

	private void DisableStaffModal()
	{
		Modal_Staff.Instance.Hide();
	}
}
