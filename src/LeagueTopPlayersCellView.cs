/*
 * Draws one row of the top players list from a LeagueTopPlayersData entry, either as a show-more
 * button or as a player row with name, club, manager, amount, face photo and shirt. The entry is
 * kept in savedData, so RefreshCellView redraws the same data. Awake wires the show-more button to
 * the parent slide's LoadNextPage and the row button to spawning a 3D player card.
 */
using UnityEngine;
using TMPro;

using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;

using Privelia;

public class LeagueTopPlayersCellView : EnhancedScrollerCellView
{

	/// <summary>
	/// Assigned by the scroller controller when it hands out the cell; the show-more click depends
	/// on it being set.
	/// </summary>
	[HideInInspector]
	public LeagueTopPlayers_Slide slideParent;

	public GameObject playerCell;
	public GameObject showMore;
	public GameObject managerIcon;

	public TextMeshProUGUI playerNameLabel;
	public TextMeshProUGUI clubNameLabel;
	public TextMeshProUGUI clubOwnerLabel;
	public TextMeshProUGUI amountLabel;

	public Image playerCellBG;

	public MainButton showMoreButton;

    public MainButton buttonSpawnPlayerCard;

    /// <summary>
    /// Saved as a string in SetData for SpawnPlayerCard to use.
    /// </summary>
    private string playerID;
    bool isAShowMoreButton;

    public PhotoShootRequester photoForFace;
	public PhotoShootRequester photoForShirt;

	private LeagueTopPlayersData savedData;

	private void Awake() {
		// Assigned with = rather than +=, so any earlier handler on these buttons is replaced.
		showMoreButton.ButtonClick = delegate {
			this.slideParent.LoadNextPage();
		};

        buttonSpawnPlayerCard.ButtonClick = delegate
        {
            SpawnPlayerCard();
        };
	}
    
    public override void RefreshCellView() {
		base.RefreshCellView ();

		SetData (savedData);
	}

	public void SetData(LeagueTopPlayersData data) {
		savedData = data;

		// Show-more rows hide the player content and the background; player rows turn both back
		// on, since recycled cells may carry the other state.
		if (data.isShowMoreButton) {
            isAShowMoreButton = true;
			showMore.SetActive (true);
			playerCell.SetActive (false);
			playerCellBG.enabled = false;
		} else {
            isAShowMoreButton = false;
			showMore.SetActive (false);
			playerCell.SetActive (true);
			playerCellBG.enabled = true;

			// The manager icon is re-enabled for each player row because the sold branch below may
			// have hidden it on a reused cell.
			managerIcon.SetActive (true);

            playerID = data.player.id + "";

            // Player Name
			playerNameLabel.text = data.player.name.fullName;

            // ClubName
            clubNameLabel.text = data.player.club.name; 
            // ClubOwnerName
            clubOwnerLabel.text = data.player.club.managerName;

            // Amount
            if (data.amount % 1 != 0 || data.showDecimal)
            {
                // Reached when amount has a fraction or showDecimal is set, e.g. 6.5 prints "6.5";
                // a whole 3 without showDecimal takes the else branch and prints "3".
                amountLabel.text = data.amount.ToString("F1");
            }
            else
            {
                amountLabel.text = data.amount + "";
            }

			photoForFace.SetTexture(data.player, true);

			// A club id of 0 is shown as a sold player: default kit, a localized "Sold" label, no
			// owner and no manager icon.
			if (data.player.club.id != 0) {
				photoForShirt.SetTexture(data.player.club.kit, true);
			} else {
				photoForShirt.SetTexture(ClubKit.CreateDefault(), true);
				clubNameLabel.text = I2.Loc.ScriptLocalization.Get("Players/Stamps/Sold");
				clubOwnerLabel.text = "";

				managerIcon.SetActive (false);
			}

		}
	}

    private void SpawnPlayerCard()
    {
        // Don't do this for load more cells
        if (!isAShowMoreButton)
        {
            // playerID comes from the last SetData call on this cell.
            PlayerCard.GeneratePlayerCard3D(playerID,null);
        }
    }
}
