/*
 * Fills one pooled row of the advanced squad list from an AdvancedScrollerData item: either a
 * player row with name, age, portrait and ten attribute values, or a goalkeeper section header.
 * Each attribute value also gets a background colour from AttributeColor.ParseAColor. The
 * controller calls SetData every time the scroller hands out this view, so the same instance may
 * show a player, then a header, then another player.
 */
using UnityEngine;
using UnityEngine.UI;

using EnhancedUI.EnhancedScroller;
using TMPro;

public class AdvancedCellView : EnhancedScrollerCellView
{
	public MainButton buttonSpawnPlayerCard;
	public TextMeshProUGUI playerNameText;
	public TextMeshProUGUI playerAgeText;

	public TextMeshProUGUI strength;
	public TextMeshProUGUI stamina;
	public TextMeshProUGUI pacing;
	public TextMeshProUGUI tackling;
	public TextMeshProUGUI positioning;
	public TextMeshProUGUI passing;
	public TextMeshProUGUI crossing;
	public TextMeshProUGUI technique;
	public TextMeshProUGUI heading;
	public TextMeshProUGUI finishing;

	/// <summary>
	/// Kept so the click handler can open the card for the player currently shown; it is rewritten
	/// on every player SetData.
	/// </summary>
	public long playerID;

	public Image strengthBackground;
	public Image staminaBackground;
	public Image pacingBackground;
	public Image tacklingBackground;
	public Image positioningBackground;
	public Image passingBackground;
	public Image crossingBackground;
	public Image techniqueBackground;
	public Image headingBackground;
	public Image finishingBackground;

	public PhotoShootRequester playerProfileTexture;

	//for headers
	public bool headerGK;
	public GameObject gkHeaderInfoObj;
	public GameObject playerInfoObj;

	public GameObject retiringObj;


	public void SetData (AdvancedScrollerData data)
	{
		if(!data.headerGK)
		{
			gkHeaderInfoObj.SetActive(false);

			gameObject.GetComponent<Image>().enabled = true;
			playerInfoObj.SetActive(true);

			// Assigned rather than added to, so a reused view never keeps the previous row's
			// handler.
			buttonSpawnPlayerCard.ButtonClick = delegate {SpawnPlayerCard();};

			playerProfileTexture.SetTexture(data.playerData);
			playerID = data.playerData.id;
			playerNameText.text = data.playerData.name.fullName;
			playerAgeText.text = "" + data.playerData.age.ageInYears;

			strength.text = "" + data.strength;
			strengthBackground.color = AttributeColor.ParseAColor(data.strength);


			stamina.text = "" + data.stamina;
			staminaBackground.color = AttributeColor.ParseAColor(data.stamina);


			pacing.text = "" + data.pacing;
			pacingBackground.color = AttributeColor.ParseAColor(data.pacing);


			tackling.text = "" + data.tackling;
			tacklingBackground.color = AttributeColor.ParseAColor(data.tackling);


			positioning.text = "" + data.positioning;
			positioningBackground.color = AttributeColor.ParseAColor(data.positioning);


			passing.text = "" + data.passing;
			passingBackground.color = AttributeColor.ParseAColor(data.passing);


			crossing.text = "" + data.crossing;
			crossingBackground.color = AttributeColor.ParseAColor(data.crossing);


			technique.text = "" + data.technique;
			techniqueBackground.color = AttributeColor.ParseAColor(data.technique);


			heading.text = "" + data.heading;
			headingBackground.color = AttributeColor.ParseAColor(data.heading);


			finishing.text = "" + data.finishing;
			finishingBackground.color = AttributeColor.ParseAColor(data.finishing);

			// Both branches set the flag because views are reused; a view that last showed a
			// retiring player would otherwise keep the marker.
			if (data.isRetiring) {
				retiringObj.SetActive (true);
			}
			else {
				retiringObj.SetActive (false);
			}
		}
		else 
		{
			// Header mode hides the row's own background Image and the player block and turns the
			// button into a no-op, so a click on a header does nothing.
			gkHeaderInfoObj.SetActive(true);
			gameObject.GetComponent<Image>().enabled = false;
			playerInfoObj.SetActive(false);

			buttonSpawnPlayerCard.ButtonClick = delegate {return;};
		}
	}

	/// <summary>
	/// Passes the id as a decimal string, so 1042 becomes "1042".
	/// </summary>
	private void SpawnPlayerCard() {
		PlayerCard.GeneratePlayerCard3D(playerID+"");
	}
}
