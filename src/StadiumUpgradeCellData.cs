/*
 * Scroller cell view for one stadium facility, plus the plain record it renders. SetData links the
 * record back to this view, localizes the facility type, draws a star tier and condition dots from
 * the level, and applies a locked or unlocked look. ButtonPress sends the record to the
 * ClubOwnStadium_Slide info box and marks this cell as selected in the shared scroller controller.
 * ChangeButtonColor compares the controller's currentSelectionID with each view's cellIndex to
 * pick a blue, grey or green background.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine.UI;
using I2.Loc;

public class StadiumUpgradeCellView : EnhancedScrollerCellView
{
	private StadiumUpgradeCellData cellData;
	public TextMeshProUGUI type;
	public Image[] conditionArr;

	private StadiumUpgradeScrollerController ownScrollerController;

	[Header("Elements on this gameobject")]
	public MainButton mainBtn;
	public Image background;
	
	public GameObject conditionHolder;
	public GameObject starObj;
	public TextMeshProUGUI starValue;
	public Image icon;
	public Sprite[] iconList;
	[HideInInspector]
	public bool isLocked;

	public void SetData(StadiumUpgradeCellData data)
	{
		cellData = data;
		// These back-links let the controller reach the live view, for example to call ButtonPress
		// after a jump or to redraw conditions after an upgrade.
		cellData.ownCellView = this;
		cellData.cellViewObject = this.gameObject;

		ownScrollerController = data.scrollerController;

		// The star is hidden first; ConditionHandler shows it again for level 5 and above, and
		// LockCell hides it for locked cells.
		starObj.SetActive(false);
		type.text = TypeLocalizer(cellData.type);
		// The localized name is stored on the record so others can read it without localizing
		// again.
		cellData.translatedType = type.text;
		ConditionHandler(cellData.level);
		isLocked = cellData.isLocked;

		if (isLocked == true)
		{
			LockCell();
		}
		else
		{
			UnlockCell();
		}
	}

	public void ButtonPress()
	{
		// This assumes the current slide has a ClubOwnStadium_Slide; if it does not, GetComponent
		// returns null and the call throws.
		PageManager.Instance.CurrentSlide.GetComponent<ClubOwnStadium_Slide>().UpdateInfoBox(cellData);

		// The selection is stored before the colours are redrawn, so this cell comes out blue.
		ownScrollerController.currentSelectionID = this.cellIndex;
		cellData.scrollerController.ColorUpdater();
		ChangeButtonColor();
	}

	public void ConditionHandler(int condition)
	{
		// level / 5 gives the tier: 0–4 shows no star, 5–9 is tier 1 and so on up to 25–29, and
		// anything higher shows none. An upgradable or building cell shows tier×5, and other cells
		// show the previous multiple. For example, level 12 shows 10 when upgradable and 5 when
		// idle; tier 1 has no fallback, so its star stays hidden.
		switch (condition / 5)
		{
			case 0:
				break;
			case 1:
				if (cellData.canUpgrade == true)
					ShowStars(5, cellData.canUpgrade);
				else if (cellData.cellStatus == "building" && cellData.level >= 5)
					ShowStars(5, true);
				break;
			case 2:
				if (cellData.canUpgrade == true)
					ShowStars(10, cellData.canUpgrade);
				else if (cellData.cellStatus == "building" && cellData.level >= 10)
					ShowStars(10, true);
				else
					ShowStars(5, true);
				break;
			case 3:
				if (cellData.canUpgrade == true)
					ShowStars(15, cellData.canUpgrade);
				else if (cellData.cellStatus == "building" && cellData.level >= 15)
					ShowStars(15, true);
				else
					ShowStars(10, true);
				break;
			case 4:
				if (cellData.canUpgrade == true)
					ShowStars(20, cellData.canUpgrade);
				else if (cellData.cellStatus == "building" && cellData.level >= 20)
					ShowStars(20, true);
				else
					ShowStars(15, true);
				break;
			case 5:
				if (cellData.canUpgrade == true)
					ShowStars(25, cellData.canUpgrade);
				else if (cellData.cellStatus == "building" && cellData.level >= 25)
					ShowStars(25, true);
				else
					ShowStars(20, true);
				break;
			default:
				break;
		}

		int dots;
		// At an exact multiple of 5 there are 5 dots if the status is max and 0 otherwise. Other
		// levels use the remainder, so level 12 gives 2 green dots and the rest red.
		if (condition == 5 || condition == 10 || condition == 15 || condition == 20 || condition == 25)
		{
			if (cellData.cellStatus == "max")
				dots = 5;
			else
				dots = 0;	
		}
		else
		{
			dots = condition % 5;
		}

		for (int i = 0; i < conditionArr.Length; i++)
		{
			if (i < dots)
				conditionArr[i].color = ColorSwatches.BGGreen;
			else
				conditionArr[i].color = ColorSwatches.BGRed;

			// While building, the first unfilled dot turns orange; at level 12 dots 0–1 are green
			// and dot 2 is orange. If dots reaches the array length, no dot turns orange.
			if (i == dots && cellData.cellStatus == "building")
				conditionArr[i].color = ColorSwatches.TextOrange;
		}
	}

	void ShowStars(int val = 0, bool showObj = true)
	{
		starObj.SetActive(true);
		// The count is wrapped in a rich-text colour tag so it renders black.
		starValue.text = "<color=black>" + val + "</color>";
	}

	void LockCell()
	{
		conditionHolder.SetActive(false);
		starObj.SetActive(false);
		// A locked cell picks its icon by status, not by type. Its "locked" status is not a
		// facility key, so the fallback icon at index 10 is used.
		IconPicker(cellData.cellStatus);
	}

	void UnlockCell()
	{
		conditionHolder.SetActive(true);
		IconPicker(cellData.type);
	}

	public void ChangeButtonColor()
	{
		if (cellData.scrollerController != null)
		{
			// The selected cell wins over the locked grey.
			if (ownScrollerController.currentSelectionID == this.cellIndex)
				background.sprite = ConfigManager.Instance.colorConfig.buttonBlueActive;
			else if (isLocked == true)
			{
				background.sprite = ConfigManager.Instance.colorConfig.buttonGrey;
			}
			else
				background.sprite = ConfigManager.Instance.colorConfig.buttonGreen;
		}
	}

	/// <summary>
	/// A key with no case is returned unchanged as the label.
	/// </summary>
	string TypeLocalizer(string str)
    {
		string newStr = str;
		switch (str)
		{
			case "seats":
					newStr = ScriptLocalization.Get("Clubs/Stadium/Seats");
				break;
			case "roof":
				newStr = ScriptLocalization.Get("Clubs/Stadium/Roof");
				break;
			case "vipbooth":
				newStr = ScriptLocalization.Get("Clubs/Stadium/VIP Booth");
				break;
			case "food":
				newStr = ScriptLocalization.Get("Clubs/Stadium/Food & Drinks");
				break;
			case "pitch":
				newStr = ScriptLocalization.Get("Clubs/Stadium/Pitch");
				break;
			case "floodlight":
				newStr = ScriptLocalization.Get("Clubs/Stadium/Floodlights");
				break;
			case "toilets":
				newStr = ScriptLocalization.Get("Clubs/Stadium/Toilets");
				break;
			case "medicalcenter":
				newStr = ScriptLocalization.Get("Clubs/Stadium/Medical Center");
				break;
			case "parking":
				newStr = ScriptLocalization.Get("Clubs/Stadium/Parking");
				break;
			case "merchandise":
				newStr = ScriptLocalization.Get("Clubs/Stadium/Merchandise Store");
				break;
			default:
				newStr = str;
				break;
		}
		return newStr;
    }

	void IconPicker(string str)
    {
		// iconList must hold at least 11 sprites: index 0–9 for each facility key and 10 for
		// anything else.
		int icon_num = 10;
		switch (str)
		{
			case "seats":
				icon_num = 0;
				break;
			case "roof":
				icon_num = 1;
				break;
			case "vipbooth":
				icon_num = 2;
				break;
			case "food":
				icon_num = 3;
				break;
			case "pitch":
				icon_num = 4;
				break;
			case "floodlight":
				icon_num = 5;
				break;
			case "toilets":
				icon_num = 6;
				break;
			case "medicalcenter":
				icon_num = 7;
				break;
			case "parking":
				icon_num = 8;
				break;
			case "merchandise":
				icon_num = 9;
				break;
			default:
				icon_num = 10;
				break;
		}
		icon.sprite = iconList[icon_num];
    }
}

/// <summary>
/// Record for one facility, filled by the controller from the server JSON. cellStatus is
/// "building", "locked", "max" or left null. nextBoost is -1 when the server sends false,
/// upgradeCost is -1 for locked cells, and sortPos comes from StadiumSortingOrder, or 99 for an
/// unknown key.
/// </summary>
public class StadiumUpgradeCellData
{
	public int stadiumLevel;
	public string type;
	public string translatedType;
	public int level;
	public long upgradeCost;
	public bool canUpgrade;
	public float boost;
	public float nextBoost;
	public string cellStatus;
	public long buildingTimer;
	public long completionTime;
	public int currentSelectionCellID;
	public int minLevel;
	public GameObject cellViewObject;
	public StadiumUpgradeScrollerController scrollerController;
	public bool isSelected;
	public bool isLocked;
	public int sortPos;
	public StadiumUpgradeCellView ownCellView;
}
