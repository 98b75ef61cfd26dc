/*
 * Shows up to three of the squad's worst players, fetched from club/get-worst-players, and lets
 * the user sell each one. GetDataSuccess fills the three slots in list order, marks which slots
 * exist and stores their ids. SellPlayer1 to SellPlayer3 each switch their slot to a sold look,
 * lower the remaining count and post to player/sell-player. The per-slot fields run in parallel:
 * slot n uses playerNHolder, playerNSellButton, playerNID and listOfPlayers[n-1]. A server error
 * from a sale opens a staff modal, while a success plays a sound and can report that enough
 * players were sold.
 */
using UnityEngine;
using I2.Loc;
using Privelia;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

/// <summary>
/// Too many players modal content.
/// -------------------------------------------------
/// Squad Page:
/// Window allowing user to sell the three worst players on the squad
/// </summary>
public class TooManyPlayers_ModalContent : MonoBehaviour
{
	public GameObject soldImage;

	public GameObject player1SellButton;
	public GameObject player2SellButton;
	public GameObject player3SellButton;

	public GameObject player1Sold;
	public GameObject player2Sold;
	public GameObject player3Sold;

	public GameObject player1Holder;
	public GameObject player2Holder;
	public GameObject player3Holder;

	/// <summary>
	/// Set in GetDataSuccess from the list size. A slot whose flag is false is never drawn, and its
	/// sell method does nothing.
	/// </summary>
	bool player1Exists = false;
	bool player2Exists = false;
	bool player3Exists = false;

    /// <summary>
    /// Name of the player in the latest sell request, used in the too-great-talent error text. It
    /// is shared by all slots, so with two sales pending it holds the last one.
    /// </summary>
    string sellPlayerName;

	[Header("Explosions")]
	public GameObject explosion1;
	public GameObject explosion2;
	public GameObject explosion3;

	[Header("Information")]
	public TextMeshProUGUI amountOfPlayersToSellText;
	public TextMeshProUGUI priceOfPlayerToSell1;
	public TextMeshProUGUI priceOfPlayerToSell2;
	public TextMeshProUGUI priceOfPlayerToSell3;
	/// <summary>
	/// Count shown in the prompt. It comes from the inspector, not from the list size, and each
	/// sale lowers it by one.
	/// </summary>
	public int numberOfPlayersToSell;

	private long player1ID;
	private long player2ID;
	private long player3ID;

	private List<Player> listOfPlayers;

	/// <summary>
	/// True while the slot can still be sold. A sale sets it to false, and CloseTheWindow sets all
	/// three back to true.
	/// </summary>
	bool player1AntiSpam = true;
	bool player2AntiSpam = true;
	bool player3AntiSpam = true;

	void Start()
	{
		// Shows the loading overlay at start only if an object named PlayerCard3D(Clone) is found
		// in the scene; GetDataSuccess hides it once the data arrives.
		if(GameObject.Find("PlayerCard3D(Clone)") != null)
		{
			// STILL EXISTS 
			PageManager.ShowLoadingOverlay(true);
		}
		LoadData();
	}
	void OnDisable()
    {
	}

	void LoadData()
	{
		var data = new System.Collections.Generic.Dictionary<string, string>();
		// Asks the server for three players, one for each slot.
		data ["amount"] = "3";
		APICallManager.Instance.Post (data, "club/get-worst-players", GetDataSuccess);
	}

	void GetDataSuccess(JObject data)
	{
		if (data != null && !JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
		{
			// The [amount] placeholder is filled from numberOfPlayersToSell, not from the number
			// of players returned.
			string temp = ScriptLocalization.Get("Players/TooLarge_squad/WemustsellXplayers");
			amountOfPlayersToSellText.text = temp.Replace("[amount]", numberOfPlayersToSell +string.Empty);

			listOfPlayers = Player.PlayersFromToken(data["data"]["players"]);
			if (listOfPlayers != null && listOfPlayers.Count > 0)
			{
				// With two players returned, slots 1 and 2 exist and slot 3 stays empty, so no
				// card, label, id or price is set for it.
				if (listOfPlayers.Count > 0)
					player1Exists = true;
				if(listOfPlayers.Count > 1)
					player2Exists = true;
				if(listOfPlayers.Count > 2)
					player3Exists = true;

				if (player1Exists)
				{
					PlayerCard.GeneratePlayerCard2D(Vector2.zero, 0.75f, player1Holder.transform, listOfPlayers[0]);
				}
				if (player2Exists)
				{
					PlayerCard.GeneratePlayerCard2D(Vector2.zero, 0.75f, player2Holder.transform, listOfPlayers[1]);
				}
				if (player3Exists)
				{
					PlayerCard.GeneratePlayerCard2D(Vector2.zero, 0.75f, player3Holder.transform, listOfPlayers[2]);
				}

				// Check if they are already retired
				if(player1Exists == true && listOfPlayers[0].is_retired)
                {
					player1SellButton.GetComponent<MainButton>().labelText.text = ScriptLocalization.Get("Players/Fire");
				}
				if (player2Exists == true && listOfPlayers[1].is_retired)
				{
					player2SellButton.GetComponent<MainButton>().labelText.text = ScriptLocalization.Get("Players/Fire");
				}
				if (player3Exists == true && listOfPlayers[2].is_retired)
				{
					player3SellButton.GetComponent<MainButton>().labelText.text = ScriptLocalization.Get("Players/Fire");
				}


				// Copies ids into the slot fields; entries past the third are ignored.
				for (int i = 0; i < listOfPlayers.Count; i++)
				{
					if (i == 0)
					{
						player1ID = listOfPlayers[i].id;
					}
					if (i == 1)
					{
						player2ID = listOfPlayers[i].id;
					}
					if (i == 2)
					{
						player3ID = listOfPlayers[i].id;
					}
				}

				if (player1Exists)
					priceOfPlayerToSell1.text = listOfPlayers[0].sellPrice.CashToString() + "<sprite=4>";

				if (player2Exists)
					priceOfPlayerToSell2.text = listOfPlayers[1].sellPrice.CashToString() +"<sprite=4>";

				if (player3Exists)
					priceOfPlayerToSell3.text = listOfPlayers[2].sellPrice.CashToString() + "<sprite=4>";
			}
		}

		// Runs whether or not the reply had an error, so any overlay shown in Start is cleared
		// once the response is handled.
		PageManager.HideLoadingOverlay();
	}

	/// <summary>
	/// Spawns the sold stamp for slot 1, 2 or 3 as a child of this modal at the holder's position.
	/// It starts at scale 2 and shrinks to 0.3 over 0.35 seconds while turning to 40 degrees on Z.
	/// The stamp sound plays even when the slot does not exist or the number is out of range.
	/// </summary>
	void SpawnSoldImage(int player)
	{
		SoundManager.Instance.soundConfig.playerCardBoughtSoldStamp.Play();

		if (player1Exists && player == 1)
		{
			player1Sold = Instantiate(soldImage, player1Holder.transform.position, player1Holder.transform.localRotation, this.gameObject.transform);
			player1Sold.transform.position = player1Holder.transform.position;
			player1Sold.transform.localScale = new Vector3(2.00f, 2.00f, 2.00f);
			LeanTween.scale(player1Sold, new Vector3(0.30f, 0.30f, 0.30f), 0.35f).setEase(LeanTweenType.easeOutBack);
			LeanTween.rotateZ(player1Sold,40f,0.1f);
		}
		else if (player2Exists && player == 2)
		{
			player2Sold = Instantiate(soldImage, player2Holder.transform.position, player2Holder.transform.localRotation, this.gameObject.transform);
			player2Sold.transform.position = player2Holder.transform.position;
			player2Sold.transform.localScale = new Vector3(2.00f, 2.00f, 2.00f);
			LeanTween.scale(player2Sold, new Vector3(0.30f, 0.30f, 0.30f), 0.35f).setEase(LeanTweenType.easeOutBack);
			LeanTween.rotateZ(player2Sold, 40f, 0.1f);
		}
		else if (player3Exists && player == 3)
		{
			player3Sold = Instantiate(soldImage, player3Holder.transform.position, player3Holder.transform.localRotation, this.gameObject.transform);
			player3Sold.transform.position = player3Holder.transform.position;
			player3Sold.transform.localScale = new Vector3(2.00f, 2.00f, 2.00f);
			LeanTween.scale(player3Sold, new Vector3(0.30f, 0.30f, 0.30f), 0.35f).setEase(LeanTweenType.easeOutBack);
			LeanTween.rotateZ(player3Sold, 40f, 0.1f);
		}
	}

	/// <summary>
	/// The slot turns sold and the cash particles fly to the top bar before the request is sent;
	/// OnSellPlayerSuccess does not change the slot afterwards.
	/// </summary>
	public void SellPlayer1()
	{
		if (player1Exists && player1AntiSpam)
		{
			player1Holder.GetComponentInChildren<Button>().interactable = false;
			player1SellButton.GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Grey;
			player1SellButton.GetComponent<MainButton>().useTweenOnPress = false;
			player1SellButton.GetComponent<Button>().interactable = false;
			player1SellButton.GetComponentInChildren<TextMeshProUGUI>().text = ScriptLocalization.Get("Players/Stamps/Sold");
			// Number of cash particles to spawn, not an amount of money.
			int amountOfCash = 10;
			ParticleSpawner.StaticSpawner(player1SellButton.transform, PageManager.Instance.GetTopBar().buttonCash.transform, ParticleSpawner.ParticleType.Cash, amountOfCash);
			SpawnSoldImage(1);

            numberOfPlayersToSell--;
            // For example, starting from 3, the first sale shows 2 and the third shows 0. Below
            // zero the text is left as it is, and OnSellPlayerSuccess replaces it once the count
            // reaches zero or less.
            if (numberOfPlayersToSell >= 0)
            {
                string temp = ScriptLocalization.Get("Players/TooLarge_squad/WemustsellXplayers");
                temp = temp.Replace("[amount]", numberOfPlayersToSell + string.Empty);
                amountOfPlayersToSellText.text = temp;
            }

            // Set before the request so that an error reply can name the player.
            sellPlayerName = listOfPlayers[0].name.firstName + " " + listOfPlayers[0].name.lastName;
            SellThisPlayer(player1ID+ string.Empty);
			player1AntiSpam = false;
		}
	}

	/// <summary>
	/// Same steps as SellPlayer1, applied to slot 2.
	/// </summary>
	public void SellPlayer2()
	{
		if (player2Exists && player2AntiSpam)
		{
			player2Holder.GetComponentInChildren<Button>().interactable = false;
			player2SellButton.GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Grey;
			player2SellButton.GetComponent<MainButton>().useTweenOnPress = false;
			player2SellButton.GetComponent<Button>().interactable = false;
			player2SellButton.GetComponentInChildren<TextMeshProUGUI>().text = ScriptLocalization.Get("Players/Stamps/Sold");
			int amountOfCash = 10;
			ParticleSpawner.StaticSpawner(player2SellButton.transform, PageManager.Instance.GetTopBar().buttonCash.transform, ParticleSpawner.ParticleType.Cash, amountOfCash);
			SpawnSoldImage(2);

			numberOfPlayersToSell--;
            if (numberOfPlayersToSell >= 0)
            {
                string temp = ScriptLocalization.Get("Players/TooLarge_squad/WemustsellXplayers");
                temp = temp.Replace("[amount]", numberOfPlayersToSell + string.Empty);
                amountOfPlayersToSellText.text = temp;
            }

            sellPlayerName = listOfPlayers[1].name.firstName + " " + listOfPlayers[1].name.lastName;
			SellThisPlayer(player2ID + string.Empty);
			player2AntiSpam = false;
		}
	}

	/// <summary>
	/// Same steps as SellPlayer1, applied to slot 3.
	/// </summary>
	public void SellPlayer3()
	{
		if (player3Exists && player3AntiSpam)
		{
			player3Holder.GetComponentInChildren<Button>().interactable = false;
			player3SellButton.GetComponent<MainButton>().ButtonColor = MainButton.ButtonColors.Grey;
			player3SellButton.GetComponent<MainButton>().useTweenOnPress = false;
			player3SellButton.GetComponent<Button>().interactable = false;
			player3SellButton.GetComponentInChildren<TextMeshProUGUI>().text = ScriptLocalization.Get("Players/Stamps/Sold");
			int amountOfCash = 10;
			ParticleSpawner.StaticSpawner(player3SellButton.transform, PageManager.Instance.GetTopBar().buttonCash.transform, ParticleSpawner.ParticleType.Cash, amountOfCash);
			SpawnSoldImage(3);

            numberOfPlayersToSell--;
            if (numberOfPlayersToSell >= 0)
            {
                string temp = ScriptLocalization.Get("Players/TooLarge_squad/WemustsellXplayers");
                temp = temp.Replace("[amount]", numberOfPlayersToSell + string.Empty);
                amountOfPlayersToSellText.text = temp;
            }

            sellPlayerName = listOfPlayers[2].name.firstName + " " + listOfPlayers[2].name.lastName;
            SellThisPlayer(player3ID+ string.Empty);
			player3AntiSpam = false;
		}
	}

	/// <summary>
	/// Sends the id as a string; the reply goes to OnSellPlayerSuccess.
	/// </summary>
	void SellThisPlayer(string thisPlayersID)
	{
		if (Config.DEBUG)
		Debug.Log("player id sell: " + thisPlayersID);

		var data = new System.Collections.Generic.Dictionary<string, string>();
		data ["player_id"] = thisPlayersID;
		APICallManager.Instance.Post (data, "player/sell-player", OnSellPlayerSuccess);
	}

	void OnSellPlayerSuccess(JObject data)
	{
        // Three error codes map to sporting director modals: too few goalkeepers, too small a
        // squad, and a player too talented to sell, whose text takes sellPlayerName. Any other
        // error code is ignored.
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            if (data["error"].ToObject<string>().Equals("squad_gk_too_small"))
            {
				ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SPORTING_DIRECTOR, ScriptLocalization.Get("Staff/Staff_modals/squad_too_smallGK"), ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);
            }
            else if (data["error"].ToObject<string>().Equals("squad_too_small"))
            {
				ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SPORTING_DIRECTOR, ScriptLocalization.Get("Staff/Staff_modals/squad_too_small"), ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);
            }
            else if(data["error"].ToObject<string>() == "cant_sell_player")
            {
                string temp = ScriptLocalization.Get("Staff/Staff_modal/toogreattalent_tosell");
                temp = temp.Replace("[player]", sellPlayerName);
                ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SPORTING_DIRECTOR, temp, ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty);
            }
        }
        else
        {
            if (data["data"]["success"].ToObject<bool>() == true)
            {
                // Marks the tutorial's sell-player event the first time any sale succeeds.
                if (!TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT))
                {
                    TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT);
                }

                SoundManager.Instance.soundConfig.playerCardPlayerSold.Play();
			 
                // Checked only after a successful sale, so the count read here may already include
                // clicks made after this request was sent.
                if (numberOfPlayersToSell <= 0)
                {
                    amountOfPlayersToSellText.text = ScriptLocalization.Get("Players/TooLarge_squad/Enough Sold");
                }
            }
        }	
	}

	/// <summary>
	/// Resets the three sell flags before hiding the modal; the slots' sold look and the remaining
	/// count are not reset here.
	/// </summary>
	public void CloseTheWindow()
	{
		player1AntiSpam = true;
		player2AntiSpam = true;
		player3AntiSpam = true;
		Modal.Instance.Hide();
	}
}
