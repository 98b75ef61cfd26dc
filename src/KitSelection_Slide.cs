/*
 * Lets the user edit one of the club's three kits and save it. Start reads which kit from the page
 * options and posts to "user/get-settings". The response's club fills the kit selector and wires
 * the confirm and cancel buttons. Confirm collects pattern and colors from the selector's shirt,
 * shorts and socks panels and posts them to "club/set-kit". The reply either shows an inline error
 * or returns to the previous page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using TMPro;

public class KitSelection_Slide : Slide
{
	public KitSelector kitSelector;
	public MainButton confirm, cancel;
	public TextMeshProUGUI error;
	
	public enum KIT_TYPE
	{
		PRIMARY,
		SECONDARY,
		KEEPERARY
	}
	private KIT_TYPE _kitType;
	void Start ()
	{
		// The option stored under OPTS_KIT_TYPE is the enum's int value; a missing option means
		// the primary kit.
		_kitType = (KIT_TYPE)PageManager.Instance.GetPageOptions ().GetInt (KitSelection_Page.OPTS_KIT_TYPE, (int)KIT_TYPE.PRIMARY);
		LoadData ();
	}
	
	#region network
	void LoadData ()
	{
		Dictionary<string, string> param = new Dictionary<string, string> ();
		
		APICallManager.Instance.Post (param, "user/get-settings", OnDataSuccess);
	}
	
	private void OnDataSuccess (Newtonsoft.Json.Linq.JObject data)
	{
		// A response without data is only logged if its error is "club_does_not_exist"; the
		// selector is then never set up.
		if (data ["data"] != null) {
			print (data);
			Privelia.Club club = Privelia.Club.ClubFromToken (data ["data"] ["club"]);
			SetupSelectorSlide(club);
		}else if (data ["error"].ToObject<string> () == "club_does_not_exist") {
			Debug.Log("club does not exist");
		}
		
	}

	/// <summary>
	/// The boolean passed to the selector is true for the primary and secondary kits and false for
	/// the keeper kit.
	/// </summary>
	private void SetupSelectorSlide(Privelia.Club club){
		switch (_kitType) {
		case(KIT_TYPE.PRIMARY):
			kitSelector.SetSelector(club.kits.primary,true);
			break;
		case(KIT_TYPE.SECONDARY):
			kitSelector.SetSelector(club.kits.secondary,true);
			break;
		case(KIT_TYPE.KEEPERARY):
			kitSelector.SetSelector(club.kits.keeper,false);
			break;
		default:
			kitSelector.SetSelector(null,false);
			break;
		}
		
		confirm.SetLabel ("Confirm");
		// The kit starts from defaults and takes each panel's current pattern and three colors.
		// Each color ends up with exactly one leading '#': "ff0000" and "#ff0000" both become
		// "#ff0000".
		confirm.ButtonClick = delegate {
			    Privelia.ClubKit kit = Privelia.ClubKit.CreateDefault();

				kit.shirt_pattern = kitSelector.shirtP.chosenPattern;
				kit.shirt_color_1 = "#" + kitSelector.shirtP.pallet1Color.Replace("#", string.Empty);
				kit.shirt_color_2 = "#" + kitSelector.shirtP.pallet2Color.Replace("#", string.Empty);
				kit.shirt_color_3 = "#" + kitSelector.shirtP.pallet3Color.Replace("#", string.Empty);

				kit.shorts_pattern = kitSelector.shortP.chosenPattern;
				kit.shorts_color_1 = "#" + kitSelector.shortP.pallet1Color.Replace("#", string.Empty);
				kit.shorts_color_2 = "#" + kitSelector.shortP.pallet2Color.Replace("#", string.Empty);
				kit.shorts_color_3 = "#" + kitSelector.shortP.pallet3Color.Replace("#", string.Empty);

				kit.socks_pattern = kitSelector.sockP.chosenPattern;
				kit.socks_color_1 = "#" + kitSelector.sockP.pallet1Color.Replace("#", string.Empty);
				kit.socks_color_2 = "#" + kitSelector.sockP.pallet2Color.Replace("#", string.Empty);
				kit.socks_color_3 = "#" + kitSelector.sockP.pallet3Color.Replace("#", string.Empty);

				SendData(kit);
			};

		cancel.SetLabel ("Cancel");
		cancel.ButtonClick = delegate {
			PageManager.Instance.GoBackHistory(true);
		};
		// The selector's stretching animation starts 2 seconds after setup.
		StartCoroutine(StartAnim());
	}

	IEnumerator StartAnim(){
		yield return new WaitForSeconds (2f);
		kitSelector.PlayStretchingAnimation ();
	}
	
	void SendData (Privelia.ClubKit kit)
	{
		Dictionary<string, string> param = new Dictionary<string, string> ();
		// The type sent is the lower-cased enum name: "primary", "secondary" or "keeperary".
		param ["type"] = _kitType.ToString().ToLower();
		param ["kit"] = JsonConvert.SerializeObject (kit);
		Debug.Log("type"+_kitType.ToString().ToLower());
		Debug.Log("kit"+JsonConvert.SerializeObject (kit));
		APICallManager.Instance.Post (param, "club/set-kit", OnSendSuccess);
	}
	
	void OnSendSuccess (Newtonsoft.Json.Linq.JObject data)
	{
		Debug.Log (data);

		// "kits_too_similar" shows the red error text and keeps the user on the page; any other
		// error returns to the previous page.
		if (JsonUtilityFunctions.CheckIfJTokenExists (data ["error"])) {
			if(data ["error"].ToObject<string>().Equals("kits_too_similar"))
			{
				error.gameObject.SetActive(true);
				error.text = "shirt color too similar to other kit";
				error.color = ConfigManager.Instance.colorConfig.redPositionColor;
			}
			else
			{
				PageManager.Instance.GoBackHistory(true);
			}
		}
		else if (JsonUtilityFunctions.CheckIfJTokenExists (data ["data"])) {
			// On success the club's kit from the reply, when present, is stored in DataManager
			// before going back.
			if(JsonUtilityFunctions.CheckIfJTokenExists (data["data"]["club"])){
				Privelia.Club club=Privelia.Club.ClubFromToken(data["data"]["club"]);
				DataManager.Instance.SetClubKit(club.kit);
			}
			PageManager.Instance.GoBackHistory(true);
		}
	}
	#endregion
}
