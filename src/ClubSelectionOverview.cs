/*
 * Shows one selectable club, read from a JSON token, as a summary card with manager, name,
 * founding date, cash, credits, league level, shirt and best-player cards. Clicking the select
 * button passes the stored platform token and user id back to the parent SelectClub_ModalContent.
 */
using UnityEngine;
using TMPro;
using Privelia;
using UnityEngine.UI;

public class ClubSelectionOverview : MonoBehaviour 
{
	public PhotoShootRequester photoForTshirt;
	public TextMeshProUGUI managerName;
	public TextMeshProUGUI clubName;
	public TextMeshProUGUI creationDate;
	public TextMeshProUGUI cashAmount;
	public TextMeshProUGUI proAmount;
	public TextMeshProUGUI clubLevel;
	public GameObject[] bestPlayerCardHolders;
	public MainButton selectThisClub;
	public Image league_icon;
	private Club clubFromData;
	private SelectClub_ModalContent parentModalSlide;
	private string tokenForUser;
	private long userId;
	private Newtonsoft.Json.Linq.JToken savedData;
	
	/// <summary>
	/// If reading any key throws, for example because it is missing, the rest of the setup is
	/// skipped and the select button is hidden, so the club cannot be chosen.
	/// </summary>
	public void SetDataForClub(Newtonsoft.Json.Linq.JToken dataToken, SelectClub_ModalContent parentSlide, string token)
	{
		try
		{
			this.savedData = dataToken;
			this.tokenForUser = token;
			this.userId = dataToken["user_id"].ToObject<long>();
			this.parentModalSlide = parentSlide;
			// Plain assignment replaces any handler left over from an earlier call.
			selectThisClub.ButtonClick = ClubSelected;
			clubFromData = Club.ClubFromToken(dataToken["club"]);
			managerName.text = "<sprite=10> "+clubFromData.managerName;
			clubName.text = clubFromData.name;
			creationDate.text = I2.Loc.ScriptLocalization.Get("Clubs/Founded") + ": " + "<color=orange>" + Pro11Helper.TimeConverter(dataToken["user_created"].ToObject<long>(), Pro11Helper.TimeConvertOptionsEnum.DateMonthAbbrYear) + "</color=orange>";
			cashAmount.text = UtilityFunctions.CashToString(clubFromData.cash);
			proAmount.text = dataToken ["credits"].ToObject<int>().ToString ("n0");
			if(clubFromData.hasLeagueType)
            {
                league_icon.sprite = Club.ClubLeagueTypeIconFromToken(clubFromData.league_type);
                clubLevel.text = Club.GetLeagueDivisionText(clubFromData.league_type, clubFromData.league_division);
            }
			else
            {
                clubLevel.text = clubFromData.league_division.ToString();
            }
			
			photoForTshirt.CustomRenderSize = 512;
			photoForTshirt.SetTexture(clubFromData.kit);
			// Invoke finds the method by its name, so renaming SetTshirts breaks this call. The
			// cards are built from savedData a tenth of a second later.
			Invoke("SetTshirts", 0.1f);
		}
		catch(System.Exception)
		{
			this.selectThisClub.gameObject.SetActive(false);
		}
	}
	
	private void SetTshirts()
	{
		// Holder i gets players[i] from the saved token. Each slot has its own try, so a missing
		// player leaves only that slot empty.
		for (int count = 0; count < this.bestPlayerCardHolders.Length; count++)
		{
			try
			{
				PlayerCard.GeneratePlayerCard2D(this.bestPlayerCardHolders[count].transform.position, 0.35f, this.bestPlayerCardHolders[count].transform, Player.ClubFromToken (savedData ["players"] [count]));
			}
			catch (System.Exception)
			{
			}
		}
	}
	
	private void ClubSelected()
	{
		parentModalSlide.SelectPlatformToken(this.tokenForUser, this.userId);
	}
}
