/*
 * Renders one row of the top-players list: either a show-more button, or a player with face,
 * shirt, club, manager and stat value. SetData keeps the row data so RefreshCellView can redraw a
 * recycled cell. Show-more clicks go to the slide parent set by the scroller controller.
 */
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using Privelia;
using static Privelia.Club;
using UnityEngine;
using UnityEngine.UI;

public class SuperLeagueTopPlayersCellView : EnhancedScrollerCellView
{
	[HideInInspector]
	public SuperLeagueTopPlayers_Slide slideParent;
	public GameObject playerCell;
	public GameObject showMore;
	public GameObject managerIcon;
	public TMPro.TextMeshProUGUI playerNameLabel;
	public TMPro.TextMeshProUGUI clubNameLabel;
	public TMPro.TextMeshProUGUI clubOwnerLabel;
	public TMPro.TextMeshProUGUI amountLabel;
	public Image playerCellBG;
	public MainButton showMoreButton;
	public MainButton buttonSpawnPlayerCard;
	string playerID;
	private bool isAShowMoreButton;
	public PhotoShootRequester photoForFace;
	public PhotoShootRequester photoForShirt;

	private SuperLeagueTopPlayersData savedData;

	void Awake()
	{
		// slideParent must be assigned before a show-more click; GetCellView in the scroller
		// controller sets it each time it hands out this cell.
		showMoreButton.ButtonClick = delegate
		{
			slideParent.LoadNextPage();
		};

		buttonSpawnPlayerCard.ButtonClick = delegate
		{
			SpawnPlayerCard();
		};
	}

	public override void RefreshCellView()
	{
		base.RefreshCellView();
		SetData(savedData);
	}

	public void SetData(SuperLeagueTopPlayersData data)
    {
		savedData = data;
        if (data.isShowMoreButton == true)
        {
			isAShowMoreButton = true;
			showMore.SetActive(true);
			playerCell.SetActive(false);
			playerCellBG.enabled = false;
		}
		else
		{
			isAShowMoreButton = false;
			showMore.SetActive(false);
			playerCell.SetActive(true);
			playerCellBG.enabled = true;
			managerIcon.SetActive(true);

			playerID = data.player.id + string.Empty;
			playerNameLabel.text = data.player.name.fullName;
			clubNameLabel.text = data.player.club.name;
			clubOwnerLabel.text = data.player.club.managerName;

            // Fractions and rating rows use one decimal: 7.5 shows 7.5 and a rating of 7 shows
            // 7.0, while 12 goals show 12.
            if (data.amount % 1 != 0 || data.showDecimal == true)
            {
				amountLabel.text = data.amount.ToString("F1");
			}
            else
            {
				amountLabel.text = data.amount + string.Empty;
			}

			photoForFace.SetTexture(data.player, true);

			// Club id 0 is shown as a sold player with a default kit, no owner and no manager
			// icon.
			if (data.player.club.id != 0)
			{
				photoForShirt.SetTexture(data.player.club.kit, true);
			}
			else
			{
				photoForShirt.SetTexture(ClubKit.CreateDefault(), true);
				clubNameLabel.text = I2.Loc.ScriptLocalization.Get("Players/Stamps/Sold");
				clubOwnerLabel.text = string.Empty;
				managerIcon.SetActive(false);
			}

		}


	}

	private void SpawnPlayerCard()
	{
		// Tapping a show-more row does not open a card.
		if (isAShowMoreButton == false)
		{
			PlayerCard.GeneratePlayerCard3D(playerID);
		}
	}

}
