using System;
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClubStaff_Slide : Slide
{
	public class PersonnelDataClass
	{
		public string personnelTitle;

		public int personnelLevel;

		public int personnelType;

		public float[] perkLevels;
	}

	[Serializable]
	public struct ClubPageStaffInfo
	{
		public string title;

		public Image[] levelIndicators;

		public int level;

		public int type;

		public int id;
	}

	[Header("Staff Members")]
	public ClubPageStaffInfo[] staffMembers;

	private int currentStaffID;

	public Sprite[] staffPics;

	public GameObject avatarImageHolder;

	public GameObject[] staffGameObjects;

	public GameObject[] buttonAvatarImages;

	public GameObject staffObjHolder;

	[Header("Unlock")]
	public GameObject staffCountDownGameObject;

	public Countdown staffCountDown;

	private int personnelCount;

	private bool firstTimeSet = true;

	private long unlockTimeLeft;

	private bool unlockTimerSet;

	private bool testUnlockBool;

	public VerticalLayoutGroup staffListLayoutGroup;

	[Header("Reset staff")]
	public MainButton resetStaffButton;

	private int resetStaffPrice;

	private bool resetStaffPriceExists;

	private List<PersonnelDataClass> pData = new List<PersonnelDataClass>();

	[Header("Hires")]
	public GameObject hireModeGameObject;

	public GameObject hireFramesObj;

	public ClubStaffHires[] hireLeftAndRight;

	private bool hireMode;

	private int hireSlotIndex;

	public Image hiredStaffImage;

	public GameObject tempHirePosObj;

	public HorizontalLayoutGroup horizontalLeftAndRightLayout;

	public GameObject hireContentObj;

	[Header("Staff Buttons")]
	public MainButton buttonClubPresident;

	public MainButton buttonSporting;

	public MainButton buttonFinancial;

	public MainButton buttonAssistant;

	public MainButton buttonYouth;

	public MainButton buttonSecretary;

	public MainButton buttonPhysio;

	public MainButton buttonStadium;

	public Color levelColorIndicatorFull;

	public Color levelColorIndicatorEmpty;

	private MainButton currentSelectedButton;

	[Header("Info Panels")]
	public GameObject listFramesObj;

	public GameObject perkFramesObj;

	public MainButton closeInfoPanelButton;

	public TextMeshProUGUI infoPanelHeader;

	public GameObject infoPanelDefault;

	public GameObject infoPanelStaff;

	public CanvasGroup[] perkIconCanvases;

	public GameObject[] perkIconsUnlocked;

	public GameObject[] perkIconsLocked;

	public GameObject[] upgradeIcon;

	public TextMeshProUGUI[] perkDescriptionLabels;

	public TextMeshProUGUI remainingXpLabel;

	public TextMeshProUGUI currentXPLabel;

	private string remainingXpString;

	public TextMeshProUGUI managerLevel;

	public MainButton buttonLevelUp;

	public GameObject levelUpReady;

	public GameObject levelUpNOTReady;

	public TextMeshProUGUI[] numbersPerks;

	private Club personnelData;

	public Slider xpSlider;

	public GameObject ownClubObject;

	private int staffType;

	public GameObject boosterCounterObject;

	public TextMeshProUGUI boosterCounter;

	public ClubMain_Slide mainSlide;

	private bool resetToFreshVisuals;

	[Header("Level up effects")]
	public GameObject effectsHolder;

	public GameObject buttonFlashEffect;

	public GameObject fragmentHolder;

	public GameObject[] buttonFragments;

	public GameObject[] swooshHolders;

	public GameObject textFlashEffect;

	private int staffMemberNumberHolder;

	private bool increaseLevelPressed;

	public override string GetSlideName()
	{
		return ScriptLocalization.Get("Clubs/Club") + " - " + ScriptLocalization.Get("Staff/Staff");
	}

	protected override void OnShow()
	{
		LoadData();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (Config.GAME == Config.GAMES.WSM)
		{
			xpSlider.fillRect.GetComponent<Image>().color = ConfigManager.Instance.colorConfig.use_SliderBarColoring;
		}
		firstTimeSet = true;
		ownClubObject.SetActive(true);
		closeInfoPanelButton.ButtonClick = delegate
		{
			LoadData();
		};
		buttonClubPresident.ButtonClick += ButtonClubPresident;
		buttonSporting.ButtonClick += ButtonSporting;
		buttonFinancial.ButtonClick += ButtonFinancial;
		buttonAssistant.ButtonClick += ButtonAssistant;
		buttonYouth.ButtonClick += ButtonYouth;
		buttonSecretary.ButtonClick += ButtonSecretary;
		buttonPhysio.ButtonClick += ButtonPhysio;
		buttonStadium.ButtonClick += ButtonStadium;
		buttonLevelUp.ButtonClick += IncreaseLevel;
		resetStaffButton.ButtonClick += ResetStaff;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		buttonClubPresident.ButtonClick -= ButtonClubPresident;
		buttonSporting.ButtonClick -= ButtonSporting;
		buttonFinancial.ButtonClick -= ButtonFinancial;
		buttonAssistant.ButtonClick -= ButtonAssistant;
		buttonYouth.ButtonClick -= ButtonYouth;
		buttonSecretary.ButtonClick -= ButtonSecretary;
		buttonPhysio.ButtonClick -= ButtonPhysio;
		buttonStadium.ButtonClick -= ButtonStadium;
		buttonLevelUp.ButtonClick -= IncreaseLevel;
		resetStaffButton.ButtonClick -= ResetStaff;
	}

	private void ResetToFresh()
	{
		resetToFreshVisuals = false;
		firstTimeSet = true;
		unlockTimerSet = false;
		hireMode = false;
		buttonClubPresident.IsInteractable = true;
		buttonAssistant.IsInteractable = true;
		buttonFinancial.IsInteractable = true;
		buttonPhysio.IsInteractable = true;
		buttonSecretary.IsInteractable = true;
		buttonStadium.IsInteractable = true;
		buttonSporting.IsInteractable = true;
		buttonYouth.IsInteractable = true;
		resetStaffPriceExists = false;
		staffCountDown.Reset();
		DisableVisuals();
	}

	private void DisableVisuals()
	{
		hireContentObj.transform.localPosition = Vector3.zero;
		hireModeGameObject.transform.localPosition = new Vector3(-238f, 100f, 0f);
		hireFramesObj.GetComponent<CanvasGroup>().alpha = 1f;
		horizontalLeftAndRightLayout.spacing = 250f;
		staffObjHolder.SetActive(value: false);
		perkFramesObj.SetActive(value: false);
		listFramesObj.SetActive(value: false);
		buttonLevelUp.gameObject.SetActive(value: false);
		avatarImageHolder.SetActive(value: false);
		staffCountDownGameObject.SetActive(value: false);
		buttonLevelUp.gameObject.SetActive(value: false);
		boosterCounterObject.SetActive(value: false);
		infoPanelStaff.SetActive(value: false);
		boosterCounterObject.SetActive(value: false);
		levelUpReady.SetActive(value: false);
		infoPanelDefault.SetActive(value: false);
		levelUpNOTReady.SetActive(value: false);
		hireModeGameObject.SetActive(value: false);
		closeInfoPanelButton.gameObject.SetActive(value: false);
	}

	private void LoadData(bool resetToFresh = true)
	{
		resetToFreshVisuals = resetToFresh;
		PageManager.ShowLoadingOverlay();
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		long clubId = PageManager.Instance.GetPageOptions().GetLong("club_id");
		if (clubId != 0L)
		{
			dictionary["club_id"] = clubId + string.Empty;
		}
		else
		{
			dictionary["club_id"] = DataManager.Instance.CLUBID + string.Empty;
		}
		APICallManager.Instance.Post(dictionary, "personnel/get-personnel2", OnDataSuccess);
	}

	private void OnDataSuccess(JObject data)
	{
		if (resetToFreshVisuals)
		{
			ResetToFresh();
		}
		personnelCount = DataManager.Instance.AVAILABLEPERSONNEL.Count;
		if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
		{
			pData.Clear();
			personnelData = Club.ClubFromToken(data["data"]);
			JToken[] personnelTokens = data["data"]["personnel"].ToObject<JToken[]>();
			if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["reset_cost"]))
			{
				resetStaffPriceExists = true;
				resetStaffPrice = data["data"]["reset_cost"].ToObject<int>();
			}
			else
			{
				resetStaffPriceExists = false;
				resetStaffPrice = 1900;
			}
			foreach (JObject personnelToken in personnelTokens)
			{
				PersonnelDataClass personnelDataClass = new PersonnelDataClass();
				PersonnelObject personnelObject = PersonnelObject.CreateFromJObject(personnelToken);
				personnelDataClass.personnelLevel = personnelObject.level;
				personnelDataClass.personnelType = personnelObject.type;
				personnelDataClass.personnelTitle = LocalizeHelper.StaffTitle(personnelObject.type);
				personnelDataClass.perkLevels = personnelObject.perkLevels.levelArray;
				pData.Add(personnelDataClass);
			}
			for (int j = 0; j < 8; j++)
			{
				if (j == 6)
				{
					staffMembers[7].title = pData[j].personnelTitle;
					staffMembers[7].id = 7;
					staffMembers[7].type = pData[j].personnelType;
					staffMembers[7].level = pData[j].personnelLevel - 1;
					SetupStaffLevelIndicators(staffMembers[7].levelIndicators, staffMembers[7].level);
				}
				else if (j == 7)
				{
					staffMembers[6].title = pData[j].personnelTitle;
					staffMembers[6].id = 6;
					staffMembers[6].type = pData[j].personnelType;
					staffMembers[6].level = pData[j].personnelLevel - 1;
					SetupStaffLevelIndicators(staffMembers[6].levelIndicators, staffMembers[6].level);
				}
				else
				{
					staffMembers[j].title = pData[j].personnelTitle;
					staffMembers[j].id = j;
					staffMembers[j].type = pData[j].personnelType;
					staffMembers[j].level = pData[j].personnelLevel - 1;
					SetupStaffLevelIndicators(staffMembers[j].levelIndicators, staffMembers[j].level);
				}
			}
			if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["unlock"]))
			{
				JToken unlockData = data["data"]["unlock"];
				if (JsonUtilityFunctions.CheckIfJTokenExists(unlockData["unlocked_personnel"]))
				{
					List<int> list = unlockData["unlocked_personnel"].ToObject<List<int>>();
					DataManager.Instance.SetAvailablePersonnel(list);
					personnelCount = DataManager.Instance.AVAILABLEPERSONNEL.Count;
				}
				if (DataManager.Instance.AVAILABLEPERSONNEL.Count < 8)
				{
					if (JsonUtilityFunctions.CheckIfJTokenExists(unlockData["to_next_personnel"]))
					{
						unlockTimerSet = true;
						unlockTimeLeft = unlockData["to_next_personnel"].ToObject<long>();
					}
					if (unlockTimerSet && unlockTimeLeft <= 0 && JsonUtilityFunctions.CheckIfJTokenExists(unlockData["available"]) && unlockData["available"].HasValues)
					{
						int[] possibleHires = unlockData["available"].ToObject<int[]>();
						HireModeOn(possibleHires);
					}
				}
			}
			if ((personnelData.manager_level.boostersAvailable > 0 && !hireMode) || (increaseLevelPressed && !hireMode))
			{
				TurnLevelUpOn();
			}
			else if (!hireMode)
			{
				TurnDefaultOn();
			}
			if (unlockTimerSet && unlockTimeLeft > 0)
			{
				SetTimerForStaffList(unlockTimeLeft);
			}
		}
		for (int k = 0; k < DataManager.Instance.AVAILABLEPERSONNEL.Count; k++)
		{
			staffGameObjects[DataManager.Instance.AVAILABLEPERSONNEL[k] - 1].SetActive(value: true);
		}
		staffListLayoutGroup.enabled = false;
		staffListLayoutGroup.enabled = true;
		PageManager.HideLoadingOverlay();
		firstTimeSet = false;
	}

	private void TurnLevelUpOn()
	{
		if (!infoPanelStaff.activeSelf)
		{
			DisableVisuals();
			listFramesObj.SetActive(value: true);
			staffObjHolder.SetActive(value: true);
			perkFramesObj.SetActive(value: true);
			infoPanelDefault.SetActive(value: true);
			levelUpNOTReady.SetActive(value: false);
			levelUpReady.SetActive(value: true);
			boosterCounterObject.SetActive(value: true);
		}
		boosterCounter.text = personnelData.manager_level.boostersAvailable + string.Empty;
		UpdatePerkIcons();
		UpdateLevelUpButton();
		increaseLevelPressed = false;
	}

	private void TurnDefaultOn()
	{
		if (!levelUpNOTReady.activeSelf)
		{
			DisableVisuals();
		}
		listFramesObj.SetActive(value: true);
		staffObjHolder.SetActive(value: true);
		perkFramesObj.SetActive(value: true);
		if (personnelData.manager_level.current.level >= 10)
		{
			resetStaffButton.gameObject.SetActive(value: true);
			resetStaffButton.labelTextCurrency.text = "<sprite=12>" + resetStaffPrice;
		}
		else
		{
			resetStaffButton.gameObject.SetActive(value: false);
		}
		infoPanelDefault.SetActive(value: true);
		float xpLeft = personnelData.manager_level.next.xp - personnelData.manager_level.xp;
		levelUpReady.SetActive(value: false);
		boosterCounterObject.SetActive(value: false);
		levelUpNOTReady.SetActive(value: true);
		remainingXpString = ScriptLocalization.Get("Staff/StaffBooster/XP Left For Next Boost");
		remainingXpString = remainingXpString.Replace("[xp]", xpLeft + " <sprite=13>");
		remainingXpLabel.text = remainingXpString;
		currentXPLabel.text = personnelData.manager_level.xp - personnelData.manager_level.current.xp + " / " + (personnelData.manager_level.next.xp - personnelData.manager_level.current.xp) + string.Empty;
		managerLevel.text = ScriptLocalization.Get("Clubs/Experience Level") + ": " + personnelData.manager_level.current.level + string.Empty;
		xpSlider.value = (float)personnelData.manager_level.percent;
		UpdatePerkIcons();
		UpdateLevelUpButton();
	}

	public void ActivateLevelUpEffects(int staffId)
	{
		effectsHolder.SetActive(value: true);
		if (staffMembers != null && staffMembers.Length > staffId)
		{
			staffMemberNumberHolder = staffMembers[staffId].type - 1;
		}
		else
		{
			staffMemberNumberHolder = staffMembers[0].type;
		}
		LeanTween.alphaCanvas(buttonFlashEffect.GetComponent<CanvasGroup>(), 0.4f, 0.1f);
		LeanTween.scale(buttonFlashEffect, new Vector3(7f, 7f, 7f), 0.2f).setEase(LeanTweenType.easeOutQuad);
		LeanTween.alphaCanvas(buttonFlashEffect.GetComponent<CanvasGroup>(), 0f, 0.1f).setDelay(0.2f).onComplete = delegate
		{
			LeanTween.scale(buttonFlashEffect, new Vector3(1f, 1f, 1f), 0f);
		};
		LeanTween.alphaCanvas(fragmentHolder.GetComponent<CanvasGroup>(), 0.7f, 0.1f).onComplete = delegate
		{
			for (int i = 0; i < buttonFragments.Length; i++)
			{
				LeanTween.alphaCanvas(buttonFragments[i].GetComponent<CanvasGroup>(), 0f, 0.1f).setDelay(0.25f);
			}
			LeanTween.moveLocal(buttonFragments[0], new Vector3(86.9f, 109.8f), 0.4f).setEase(LeanTweenType.easeInOutCirc);
			LeanTween.moveLocal(buttonFragments[1], new Vector3(97.9f, 205f), 0.4f).setEase(LeanTweenType.easeInOutCirc);
			LeanTween.moveLocal(buttonFragments[2], new Vector3(-61.5f, 149.4f), 0.4f).setEase(LeanTweenType.easeInOutCirc);
			LeanTween.moveLocal(buttonFragments[3], new Vector3(-139.9f, 78f), 0.4f).setEase(LeanTweenType.easeInOutCirc);
			LeanTween.moveLocal(buttonFragments[4], new Vector3(146f, 69.3f), 0.4f).setEase(LeanTweenType.easeInOutCirc);
			LeanTween.moveLocal(buttonFragments[5], new Vector3(108.3f, -65.4f), 0.4f).setEase(LeanTweenType.easeInOutCirc);
			LeanTween.moveLocal(buttonFragments[6], new Vector3(-33.8f, -75.8f), 0.4f).setEase(LeanTweenType.easeInOutCirc);
			LeanTween.moveLocal(buttonFragments[7], new Vector3(-103f, -64.5f), 0.4f).setEase(LeanTweenType.easeInOutCirc).onComplete = delegate
			{
				LeanTween.alphaCanvas(fragmentHolder.GetComponent<CanvasGroup>(), 0f, 0f);
				for (int i = 0; i < buttonFragments.Length; i++)
				{
					LeanTween.moveLocal(buttonFragments[i], new Vector3(0f, 0f), 0f);
					LeanTween.alphaCanvas(buttonFragments[i].GetComponent<CanvasGroup>(), 1f, 0f);
				}
			};
		};
		swooshHolders[staffMemberNumberHolder].SetActive(value: true);
		LeanTween.alphaCanvas(swooshHolders[staffMemberNumberHolder].GetComponent<CanvasGroup>(), 0f, 0.6f);
		LeanTween.moveLocalX(swooshHolders[staffMemberNumberHolder], -498.99f, 0.8f).setEase(LeanTweenType.easeInCirc);
		LeanTween.alphaCanvas(swooshHolders[staffMemberNumberHolder].GetComponent<CanvasGroup>(), 0.5f, 0f).setDelay(0.8f).onComplete = delegate
		{
			LeanTween.moveLocalX(swooshHolders[staffMemberNumberHolder], -785.4f, 0f);
			swooshHolders[staffMemberNumberHolder].SetActive(value: false);
			StaffUpgradeModal();
		};
		LeanTween.scale(avatarImageHolder, new Vector3(0.3f, 0.3f, 0.3f), 0.6f).setEase(LeanTweenType.easeInOutElastic);
		textFlashEffect.GetComponent<Transform>().position = perkDescriptionLabels[staffMembers[staffId].level + 1].GetComponent<Transform>().position;
		LeanTween.alphaCanvas(textFlashEffect.GetComponent<CanvasGroup>(), 1f, 0.2f).setEase(LeanTweenType.easeOutQuad).onComplete = delegate
		{
			LeanTween.alphaCanvas(textFlashEffect.GetComponent<CanvasGroup>(), 0f, 0.1f).setEase(LeanTweenType.easeInQuad);
		};
	}

	private void StaffUpgradeModal()
	{
		if (personnelData.manager_level.boostersAvailable == 0 && !TutorialProgress.IsEventCompleted(TutorialEvent.STAFFBOOSTER_TUTORIAL))
		{
			TutorialProgress.MarkEventAsCompleted(TutorialEvent.STAFFBOOSTER_TUTORIAL);
		}
	}

	private void ButtonClubPresident()
	{
		if (!hireMode)
		{
			currentStaffID = staffMembers[0].id;
			staffType = staffMembers[0].type;
			InfoChanger(buttonClubPresident);
		}
	}

	private void ButtonSporting()
	{
		if (!hireMode)
		{
			currentStaffID = staffMembers[1].id;
			staffType = staffMembers[1].type;
			InfoChanger(buttonSporting);
		}
	}

	private void ButtonFinancial()
	{
		if (!hireMode)
		{
			currentStaffID = staffMembers[2].id;
			staffType = staffMembers[2].type;
			InfoChanger(buttonFinancial);
		}
	}

	private void ButtonAssistant()
	{
		if (!hireMode)
		{
			currentStaffID = staffMembers[3].id;
			staffType = staffMembers[3].type;
			InfoChanger(buttonAssistant);
		}
	}

	private void ButtonPhysio()
	{
		if (!hireMode)
		{
			currentStaffID = staffMembers[4].id;
			staffType = staffMembers[4].type;
			InfoChanger(buttonPhysio);
		}
	}

	private void ButtonStadium()
	{
		if (!hireMode)
		{
			currentStaffID = staffMembers[5].id;
			staffType = staffMembers[5].type;
			InfoChanger(buttonStadium);
		}
	}

	private void ButtonYouth()
	{
		if (!hireMode)
		{
			currentStaffID = staffMembers[7].id;
			staffType = staffMembers[7].type;
			InfoChanger(buttonYouth);
		}
	}

	private void ButtonSecretary()
	{
		if (!hireMode)
		{
			currentStaffID = staffMembers[6].id;
			staffType = staffMembers[6].type;
			InfoChanger(buttonSecretary);
		}
	}

	private void SetupStaffLevelIndicators(Image[] imageArray, int level)
	{
		for (int i = 0; i < imageArray.Length; i++)
		{
			if (i <= level)
			{
				imageArray[i].color = levelColorIndicatorFull;
			}
			else
			{
				imageArray[i].color = levelColorIndicatorEmpty;
			}
		}
	}

	private void InfoChanger(MainButton buttonToColor)
	{
		if (!(currentSelectedButton == buttonToColor))
		{
			if (infoPanelDefault.activeSelf)
			{
				infoPanelDefault.SetActive(value: false);
				infoPanelStaff.SetActive(value: true);
				avatarImageHolder.SetActive(value: true);
				buttonLevelUp.gameObject.SetActive(value: true);
				closeInfoPanelButton.gameObject.SetActive(value: true);
			}
			UpdateButtonFace(buttonToColor);
			UpdateStaffHeader();
			UpdatePerkDescriptionLabels();
			UpdatePerkIcons();
			UpdateAvatarPic();
			UpdateLevelUpButton();
			AnimateInfoWindow();
		}
	}

	private void UpdateAvatarPic()
	{
		avatarImageHolder.GetComponent<Image>().sprite = staffPics[currentStaffID];
	}

	private void UpdateButtonFace(MainButton buttonToColor)
	{
		if (currentSelectedButton != null)
		{
			currentSelectedButton.buttonGraphics.GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGreen;
		}
		buttonToColor.buttonGraphics.GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGreenActive;
		currentSelectedButton = buttonToColor;
	}

	private void UpdateStaffHeader()
	{
		infoPanelHeader.text = staffMembers[currentStaffID].title;
	}

	private void UpdatePerkDescriptionLabels()
	{
		string text = string.Empty;
		string laterPerkTemplate = string.Empty;
		string amountPlaceholder = string.Empty;
		if (staffMembers[currentStaffID].type == 1)
		{
			text = ScriptLocalization.Get("Staff/StaffBooster/Improved sponsor first");
			laterPerkTemplate = ScriptLocalization.Get("Staff/StaffBooster/Improved sponsor 2-7");
			amountPlaceholder = "[amount]";
		}
		else if (staffMembers[currentStaffID].type == 2)
		{
			text = ScriptLocalization.Get("Staff/StaffBooster/Lower transfer prices first");
			laterPerkTemplate = ScriptLocalization.Get("Staff/StaffBooster/Lower transfer prices 2-7");
			amountPlaceholder = "[amount]";
		}
		else if (staffMembers[currentStaffID].type == 3)
		{
			text = ScriptLocalization.Get("Staff/StaffBooster/Lower wages first");
			laterPerkTemplate = ScriptLocalization.Get("Staff/StaffBooster/Lower wages 2-7");
			amountPlaceholder = "[amount]";
		}
		else if (staffMembers[currentStaffID].type == 4)
		{
			text = ScriptLocalization.Get("Staff/StaffBooster/Improved team training first");
			laterPerkTemplate = ScriptLocalization.Get("Staff/StaffBooster/Improved team training 2-7");
			amountPlaceholder = "[amount]";
		}
		else if (staffMembers[currentStaffID].type == 5)
		{
			text = ScriptLocalization.Get("Staff/StaffBooster/Chance of shorter injuries first");
			laterPerkTemplate = ScriptLocalization.Get("Staff/StaffBooster/Chance of shorter injuries 2-7");
			amountPlaceholder = "[amount]";
		}
		else if (staffMembers[currentStaffID].type == 6)
		{
			text = ScriptLocalization.Get("Staff/StaffBooster/Increased home match revenue first");
			laterPerkTemplate = ScriptLocalization.Get("Staff/StaffBooster/Increased home match revenue 2-7");
			amountPlaceholder = "[amount]";
		}
		else if (staffMembers[currentStaffID].type == 7)
		{
			text = ScriptLocalization.Get("Staff/StaffBooster/Higher youth potentials first");
			laterPerkTemplate = ScriptLocalization.Get("Staff/StaffBooster/Higher youth potentials 2-7");
			amountPlaceholder = "[amount]";
		}
		else if (staffMembers[currentStaffID].type == 8)
		{
			text = ScriptLocalization.Get("Staff/StaffBooster/credits added first");
			laterPerkTemplate = ScriptLocalization.Get("Staff/StaffBooster/Additional credits added 2-7");
			amountPlaceholder = "[credits]";
			text = text.Replace(amountPlaceholder, amountPlaceholder + " <sprite=5>");
			laterPerkTemplate = laterPerkTemplate.Replace(amountPlaceholder, amountPlaceholder + " <sprite=5>");
		}
		for (int i = 1; i < perkDescriptionLabels.Length + 1; i++)
		{
			if (i == 1)
			{
				text = text.Replace(amountPlaceholder, pData[staffMembers[currentStaffID].type - 1].perkLevels[i - 1] + string.Empty);
				perkDescriptionLabels[i - 1].text = text;
			}
			else
			{
				text = laterPerkTemplate;
				text = text.Replace(amountPlaceholder, pData[staffMembers[currentStaffID].type - 1].perkLevels[i - 1] + string.Empty);
				perkDescriptionLabels[i - 1].text = text;
			}
		}
	}

	private void UpdateLevelUpButton()
	{
		if (staffMembers[currentStaffID].level == 6)
		{
			buttonLevelUp.gameObject.SetActive(value: false);
		}
		else if (personnelData.manager_level.boostersAvailable > 0 && !firstTimeSet)
		{
			buttonLevelUp.gameObject.SetActive(value: true);
			if (!TutorialProgress.IsEventCompleted(TutorialEvent.CLUB_STAFF))
			{
				string text = ScriptLocalization.Get("Staff/Staff_modals/The secretary booster gives you");
				text = text.Replace("[creditsicon]", "<sprite=5>");
				ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SECRETARY, text, ScriptLocalization.Get("Misc/Buttons/Great"), PageState.Page_Empty);
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.CLUB_STAFF);
			}
		}
		else
		{
			buttonLevelUp.gameObject.SetActive(value: false);
		}
		int nextLevel = staffMembers[currentStaffID].level + 2;
		buttonLevelUp.labelText.text = ScriptLocalization.Get("Staff/StaffBooster/Unlock level [level]") + " ";
		buttonLevelUp.labelText.text = buttonLevelUp.labelText.text.Replace("[level]", nextLevel + string.Empty);
	}

	private void UpdatePerkIcons()
	{
		foreach (GameObject icon in perkIconsUnlocked)
		{
			icon.SetActive(value: false);
		}
		foreach (GameObject icon in perkIconsLocked)
		{
			icon.SetActive(value: false);
		}
		foreach (GameObject icon in upgradeIcon)
		{
			icon.SetActive(value: false);
		}
		for (int j = 0; j < perkIconsLocked.Length; j++)
		{
			perkIconsLocked[j].SetActive(value: true);
			if (j <= staffMembers[currentStaffID].level)
			{
				perkIconsUnlocked[j].SetActive(value: true);
				perkIconsLocked[j].SetActive(value: false);
				perkDescriptionLabels[j].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
				numbersPerks[j].color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
			}
			else if (j == staffMembers[currentStaffID].level + 1 && personnelData.manager_level.boostersAvailable > 0)
			{
				perkIconsLocked[j].SetActive(value: false);
				upgradeIcon[j].SetActive(value: true);
				perkDescriptionLabels[j].color = ColorSwatches.GetTextColor(TextColorPresets.LIGHTERGREY);
				numbersPerks[j].color = ColorSwatches.GetTextColor(TextColorPresets.LIGHTERGREY);
			}
			else
			{
				perkDescriptionLabels[j].color = ColorSwatches.GetTextColor(TextColorPresets.LIGHTGREY);
				numbersPerks[j].color = ColorSwatches.GetTextColor(TextColorPresets.LIGHTGREY);
			}
		}
	}

	private void AnimateInfoWindow()
	{
		foreach (CanvasGroup canvasGroup in perkIconCanvases)
		{
			canvasGroup.alpha = 0f;
		}
		LeanTween.alphaCanvas(perkIconCanvases[0], 1f, 0.1f).setDelay(0.1f);
		LeanTween.alphaCanvas(perkIconCanvases[1], 1f, 0.1f).setDelay(0.125f);
		LeanTween.alphaCanvas(perkIconCanvases[2], 1f, 0.1f).setDelay(0.15f);
		LeanTween.alphaCanvas(perkIconCanvases[3], 1f, 0.1f).setDelay(0.175f);
		LeanTween.alphaCanvas(perkIconCanvases[4], 1f, 0.1f).setDelay(0.2f);
		LeanTween.alphaCanvas(perkIconCanvases[5], 1f, 0.1f).setDelay(0.225f);
		LeanTween.alphaCanvas(perkIconCanvases[6], 1f, 0.1f).setDelay(0.25f);
	}

	private void IncreaseLevel()
	{
		if (!increaseLevelPressed)
		{
			increaseLevelPressed = true;
			Dictionary<string, string> parameters = new Dictionary<string, string>
			{
				["personnel_type"] = staffType + string.Empty
			};
			APICallManager.Instance.Post(parameters, "club/add-booster", UpgradeSuccess, OnUpgradeFail);
		}
	}

	private void UpgradeSuccess(JObject data)
	{
		if (data == null || JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) || !JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) || JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["error"]) || !data["data"]["success"].ToObject<bool>())
		{
			increaseLevelPressed = false;
			return;
		}
		ConfigManager.Instance.soundConfig.clubStaffBoosterAdded.Play();
		ActivateLevelUpEffects(currentStaffID);
		LoadData(resetToFresh: false);
	}

	private void OnUpgradeFail(string msg)
	{
		increaseLevelPressed = false;
	}

	private void DisableLevelUpButton()
	{
		buttonLevelUp.gameObject.SetActive(value: false);
	}

	private void ReloadPageWithFloat(float f)
	{
		staffCountDown.Reset();
		LoadData();
	}

	private void SetTimerForStaffList(long timeLeft)
	{
		staffCountDownGameObject.SetActive(value: true);
		staffCountDown.OnCountdownEnd = ReloadPageWithFloat;
		staffCountDown.SetSeconds(timeLeft);
		staffCountDown.LeadingZeroExceptOnDays = true;
		string text = ScriptLocalization.Get("Staff/staff_unlockcountdown") + string.Empty;
		text = text.Replace("[countdown]", string.Empty);
		staffCountDown.SetPreText(text);
		staffCountDown.Play();
	}

	private void HireModeOn(int[] possibleHires)
	{
		hireLeftAndRight[0].gameObject.SetActive(value: false);
		hireLeftAndRight[1].gameObject.SetActive(value: false);
		hireLeftAndRight[0].gameObject.GetComponent<CanvasGroup>().alpha = 0f;
		hireLeftAndRight[1].gameObject.GetComponent<CanvasGroup>().alpha = 0f;
		hireModeGameObject.SetActive(value: true);
		hireMode = true;
		buttonClubPresident.IsInteractable = false;
		buttonAssistant.IsInteractable = false;
		buttonFinancial.IsInteractable = false;
		buttonPhysio.IsInteractable = false;
		buttonSecretary.IsInteractable = false;
		buttonStadium.IsInteractable = false;
		buttonSporting.IsInteractable = false;
		buttonYouth.IsInteractable = false;
		for (int i = 0; i < possibleHires.Length; i++)
		{
			int staffIndex = possibleHires[i] - 1;
			hireLeftAndRight[i].internalNumber = staffIndex;
			if (staffIndex == 7)
			{
				staffIndex = 6;
			}
			else if (staffIndex == 6)
			{
				staffIndex = 7;
			}
			hireLeftAndRight[i].gameObject.SetActive(value: true);
			hireLeftAndRight[i].hireButton.gameObject.SetActive(value: true);
			hireLeftAndRight[i].title.text = staffMembers[staffIndex].title;
			hireLeftAndRight[i].staffImage.sprite = staffPics[staffMembers[staffIndex].id];
			hireLeftAndRight[i].typeOfStaff = staffMembers[staffIndex].type;
			hireLeftAndRight[i].boost.text = BoostDescription(hireLeftAndRight[i].typeOfStaff);
			hireLeftAndRight[i].gameObject.GetComponent<CanvasGroup>().alpha = 1f;
		}
		if (hireLeftAndRight[0].gameObject.activeSelf)
		{
			hireLeftAndRight[0].hireButton.ButtonClick = delegate
			{
				TryAndHire(hireLeftAndRight[0].typeOfStaff, 0);
			};
		}
		if (hireLeftAndRight[1].gameObject.activeSelf)
		{
			hireLeftAndRight[1].hireButton.ButtonClick = delegate
			{
				TryAndHire(hireLeftAndRight[1].typeOfStaff, 1);
			};
		}
	}

	private string BoostDescription(int staffType)
	{
		string text = string.Empty;
		text = text + ScriptLocalization.Get("Staff/Boost") + ": ";
		switch (staffType)
		{
		case 8:
			text += ScriptLocalization.Get("Staff/Stafftrait/secretary");
			break;
		case 1:
			text += ScriptLocalization.Get("Staff/Stafftrait/president");
			break;
		case 2:
			text += ScriptLocalization.Get("Staff/Stafftrait/sporting");
			break;
		case 3:
			text += ScriptLocalization.Get("Staff/Stafftrait/financial");
			break;
		case 4:
			text += ScriptLocalization.Get("Staff/Stafftrait/assman");
			break;
		case 5:
			text += ScriptLocalization.Get("Staff/Stafftrait/physio");
			break;
		case 6:
			text += ScriptLocalization.Get("Staff/Stafftrait/stadiumman");
			break;
		case 7:
			text += ScriptLocalization.Get("Staff/Stafftrait/youthcoach");
			break;
		}
		text = text.Replace("[credits]", "<sprite=5>");
		return text.Replace("[cash]", "<sprite=4>");
	}

	private void TryAndHire(int typeToHire, int leftOrRight)
	{
		hiredStaffImage.sprite = hireLeftAndRight[leftOrRight].staffImage.sprite;
		hiredStaffImage.transform.position = hireLeftAndRight[leftOrRight].staffImage.transform.position;
		hireSlotIndex = leftOrRight;
		if (hireLeftAndRight[0].gameObject.activeSelf)
		{
			hireLeftAndRight[0].hireButton.gameObject.SetActive(value: false);
		}
		if (hireLeftAndRight[1].gameObject.activeSelf)
		{
			hireLeftAndRight[1].hireButton.gameObject.SetActive(value: false);
		}
		tempHirePosObj.SetActive(value: true);
		staffListLayoutGroup.enabled = false;
		staffListLayoutGroup.enabled = true;
		Dictionary<string, string> parameters = new Dictionary<string, string>
		{
			["type"] = typeToHire + string.Empty
		};
		APICallManager.Instance.Post(parameters, "personnel/hire-personnel", HireSuccess);
	}

	private void HireSuccess(JObject data)
	{
		if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
		{
			if (!TutorialProgress.IsEventCompleted(TutorialEvent.FIRST_STAFF_HIRE))
			{
				Trophy_DeltaDNA.SendTutEvent("tut_staffHire ");
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.FIRST_STAFF_HIRE);
			}
			List<int> list = DataManager.Instance.AVAILABLEPERSONNEL;
			list.Add(hireLeftAndRight[hireSlotIndex].typeOfStaff);
			DataManager.Instance.SetAvailablePersonnel(list);
			personnelCount = DataManager.Instance.AVAILABLEPERSONNEL.Count;
			LeanTween.delayedCall(0f, delegate
			{
				ConfigManager.Instance.soundConfig.reportPointsAddedOnField.Play();
			});
			hiredStaffImage.gameObject.SetActive(value: true);
			perkFramesObj.GetComponent<CanvasGroup>().alpha = 0f;
			perkFramesObj.SetActive(value: true);
			listFramesObj.transform.localPosition = new Vector3(-500f, -10f, 0f);
			listFramesObj.SetActive(value: true);
			staffObjHolder.SetActive(value: true);
			LeanTween.moveLocalX(hireContentObj, -200f, 0.5f).setEase(LeanTweenType.easeOutCubic);
			LeanTween.moveLocalX(hireModeGameObject, 200f, 0.5f).setEase(LeanTweenType.easeOutCubic);
			LeanTween.moveLocalX(listFramesObj, 0f, 0.5f).setEase(LeanTweenType.easeOutCubic);
			LeanTween.alphaCanvas(hireFramesObj.GetComponent<CanvasGroup>(), 0f, 0.5f).setEase(LeanTweenType.easeOutCubic);
			LeanTween.alphaCanvas(perkFramesObj.GetComponent<CanvasGroup>(), 1f, 0.5f).setEase(LeanTweenType.easeOutCubic);
			LeanTween.value(horizontalLeftAndRightLayout.gameObject, 250f, 50f, 0.5f).onUpdateFloat = delegate(float f)
			{
				horizontalLeftAndRightLayout.spacing = f;
			};
			LeanTween.delayedCall(0.6f, delegate
			{
				staffGameObjects[hireLeftAndRight[hireSlotIndex].internalNumber].transform.SetSiblingIndex(staffObjHolder.transform.childCount - 3);
				LeanTween.alphaCanvas(hireLeftAndRight[0].gameObject.GetComponent<CanvasGroup>(), 0f, 0.25f).setEase(LeanTweenType.easeOutCubic);
				LeanTween.alphaCanvas(hireLeftAndRight[1].gameObject.GetComponent<CanvasGroup>(), 0f, 0.25f).setEase(LeanTweenType.easeOutCubic);
				hiredStaffImage.transform.position = hireLeftAndRight[hireSlotIndex].transform.position;
				LeanTween.alphaCanvas(hiredStaffImage.GetComponent<CanvasGroup>(), 1f, 0.25f).setEase(LeanTweenType.easeOutCubic);
				LeanTween.scale(hiredStaffImage.gameObject, Vector3.one * 0.15f, 0.8f).setEase(LeanTweenType.easeOutCubic);
				staffGameObjects[hireLeftAndRight[hireSlotIndex].internalNumber].transform.localScale = Vector3.zero;
				staffGameObjects[hireLeftAndRight[hireSlotIndex].internalNumber].SetActive(value: true);
				LeanTween.move(hiredStaffImage.gameObject, tempHirePosObj.transform.position, 0.8f).setEase(LeanTweenType.easeOutCubic).onComplete = delegate
				{
					tempHirePosObj.SetActive(value: false);
					hiredStaffImage.gameObject.SetActive(value: false);
					LeanTween.scale(staffGameObjects[hireLeftAndRight[hireSlotIndex].internalNumber], Vector3.one, 0.6f).setEase(LeanTweenType.easeOutBounce).onComplete = delegate
					{
						hireMode = false;
						testUnlockBool = false;
						LoadData();
					};
					ConfigManager.Instance.soundConfig.miniGameComplete.Play();
				};
			});
		}
		else
		{
			tempHirePosObj.SetActive(value: false);
			if (hireLeftAndRight[0].gameObject.activeSelf)
			{
				hireLeftAndRight[0].hireButton.gameObject.SetActive(value: true);
			}
			if (hireLeftAndRight[1].gameObject.activeSelf)
			{
				hireLeftAndRight[1].hireButton.gameObject.SetActive(value: true);
			}
		}
	}

	private void ResetStaff()
	{
		resetStaffButton.gameObject.SetActive(value: false);
		Dictionary<string, string> param = new Dictionary<string, string>();
		APICallManager.Instance.Post(param, "club/reset-boosters", OnPersonnelSuccess);
	}

	private void OnPersonnelSuccess(JObject data)
	{
		if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["success"]) && data["data"]["success"].ToObject<bool>())
		{
			LoadData();
		}
		else
		{
			resetStaffButton.gameObject.SetActive(value: true);
		}
	}
}
