/*
 * Shows a staff member with a message and one button. Set picks the staff image and title, sets up
 * the button and animates in. The button animates out, and once the staff member has faded,
 * DisableStaffModal either hides the modal or resets it and retries.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using I2.Loc;

public class StaffModalNoButton_ModalContent : MonoBehaviour
{
	public TextMeshProUGUI mainLabel;
	public TextMeshProUGUI staffTitleLabel;
	public Button closeCollider;
	public RectTransform staffTitleBackground;
	public GameObject frames;
	public GameObject character;
	public Sprite[] staffImages;
	public GameObject staffMember;
	public MainButton retryButton;
	public GameObject backgroundIMG;

	/// <summary>
	/// Being static, the assigned handler is shared by every instance. DisableStaffModal calls it
	/// when closing on the connecting page.
	/// </summary>
	public delegate void retryClicked();
	public static retryClicked retryWasClicked;

	private bool oldClubDeleted;

	private void AnimationIn()
	{
		LeanTween.moveLocalY(staffMember, -800f, 0f);
		LeanTween.alphaCanvas(staffMember.GetComponent<CanvasGroup>(), 0f, 0f);

		LeanTween.moveLocalX(frames, 1500f, 0f);
		LeanTween.alphaCanvas(frames.GetComponent<CanvasGroup>(), 0f, 0f);
		LeanTween.moveLocalY(staffMember, -28.0f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f);
		LeanTween.alphaCanvas(staffMember.GetComponent<CanvasGroup>(), 1f, 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f);

		LeanTween.moveLocalX(frames, 37.6f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.4f);
		LeanTween.alphaCanvas(frames.GetComponent<CanvasGroup>(), 1f, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.4f);
	}

	private void AnimationOut()
	{
		SoundManager.Instance.soundConfig.generalClose.Play();
		LeanTween.moveLocalX(frames, 1500f, 0.2f).setEase(LeanTweenType.easeOutCubic);
		LeanTween.alphaCanvas(frames.GetComponent<CanvasGroup>(), 0f, 0.2f).setEase(LeanTweenType.easeOutCubic);
		LeanTween.moveLocalY(staffMember, -800.0f, 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(0.1f);
		// DisableStaffModal runs only when the staff fade finishes, about 0.3 s after the click.
		LeanTween.alphaCanvas(staffMember.GetComponent<CanvasGroup>(), 0f, 0.2f).setEase(LeanTweenType.easeOutCubic).setDelay(0.1f).setOnComplete(DisableStaffModal);
	}

	private void DisableStaffModal()
	{
		// A deleted-club notice just closes. Otherwise the modal is reset, and then either the
		// retry handler runs (on the connecting page) or the current page reloads.
		if(oldClubDeleted) 
		{
			Modal_Staff.Instance.Hide();
		}
		else
		{
			Modal_Staff.Instance.Reset();
			if(PageManager.Instance.CurrentPageState == PageState.Page_Connecting)
			{
				StaffModalNoButton_ModalContent.retryWasClicked();
			}
			else
			{
				PageManager.Instance.ReloadPage();	
			}
		}
	}

	public void Set(PersonnelTypes personnelType, string mainText, bool clubDeleted = false)
	{
		oldClubDeleted = clubDeleted;
		if(oldClubDeleted) 
		{
			backgroundIMG.SetActive(false);
			retryButton.labelText.text = ScriptLocalization.Get("Misc/Buttons/Okay");
		}
		// Cancelling first stops an entrance that is still running from competing with the exit
		// tweens on the same objects.
		retryButton.ButtonClick = delegate { 
			LeanTween.cancel(frames);
			LeanTween.cancel(staffMember);
			AnimationOut(); 
		};
		// The type may be replaced here, so the title and image follow the returned type, not the
		// one passed in.
		personnelType = UtilityFunctions.CheckAvailablePersonnel(personnelType);
		this.mainLabel.text = mainText;
		this.staffTitleLabel.text = LocalizeHelper.StaffTitle(personnelType);
		// Each type maps to a fixed index from 0 to 7 in staffImages, and the assistant manager is
		// also moved to x 90. Any other type keeps the current sprite.
		switch(personnelType)
		{
			case PersonnelTypes.PRESIDENT:
				character.GetComponent<Image>().sprite = staffImages[0];
				break;
			case PersonnelTypes.SPORTING_DIRECTOR:
				character.GetComponent<Image>().sprite = staffImages[1];
				break;
			case PersonnelTypes.FINANCIAL_DIRECTOR:
				character.GetComponent<Image>().sprite = staffImages[2];
				break;
			case PersonnelTypes.ASSISTANT_MANAGER:
				character.GetComponent<Image>().sprite = staffImages[3];
				LeanTween.moveLocalX(character, 90f, 0f);
				break;
			case PersonnelTypes.PHYSIO:
				character.GetComponent<Image>().sprite = staffImages[4];
				break;
			case PersonnelTypes.STADIUM_MANAGER:
				character.GetComponent<Image>().sprite = staffImages[5];
				break;
			case PersonnelTypes.YOUTH_ACADEMY_COACH:
				character.GetComponent<Image>().sprite = staffImages[6];
				break;
			case PersonnelTypes.SECRETARY:
				character.GetComponent<Image>().sprite = staffImages[7];
				break;
			default:
				break;
		}
		// A title of one character or fewer hides its background. A longer title sizes the
		// background to the text width plus 20.
		if(staffTitleLabel.text.Length > 1) {
			staffTitleBackground.gameObject.SetActive(true);
			staffTitleBackground.sizeDelta = new Vector2(staffTitleLabel.preferredWidth + 20f, staffTitleBackground.sizeDelta.y);
		}
		else
		{
			staffTitleBackground.gameObject.SetActive(false);
		}
		AnimationIn();
	}
}
