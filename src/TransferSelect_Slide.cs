/*
 * Shows the transfer player-selection slide. On enable, the content is moved 1280 units left, a
 * loading overlay is shown, and two requests are posted. Each response increments apiCounter, and
 * the tactics response also fills the field through playersOnField.InitField. When the count
 * reaches 2, in either order, the GUI slides in and a player card is built from the first
 * transfer. While the tutorial is pending, playerIdToClick limits which player can be picked and
 * opened.
 */
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;
using UnityEngine;
using UnityEngine.UI;

public class TransferSelect_Slide : Slide {
	
	public RectTransform mainObject;
	
	JObject transferData;
	JObject clubData;
	
	public RectTransform playerCardSpawnPoint;
	int apiCounter = 0;
	
	PlayerCardController2D playerCard;
	
	public MainButton selectButton;
	
	int defenceValue;
	int midfieldValue;
	int attackValue;
	int goalkeeperValue;


	public PlayersOnField playersOnField;

	public Player currentSelectedPlayer;
	public GameObject tutorialArrowSelectButton;
	private long playerIdToClick = 0; 
	
    protected override void OnEnable()
    {
        base.OnEnable();
        selectButton.ButtonClick = SelectNewPlayer;
        HideGUI();
        ShowLoadingOverlay(true);
        LoadData();
    }

    public override string GetSlideName() {
        return string.Empty;
    }

    private void LoadData() {
		Dictionary<string,string> postData = new Dictionary<string, string>();
		APICallManager.Instance.Post(postData, "transfer/get-transfer", OnTransferDataSuccess);
		APICallManager.Instance.Post(postData, "tactics/get-tactics", OnTacticsDataSuccess);
	}

	private void OnTransferDataSuccess(JObject data) {
		apiCounter++;
		transferData = data;
		ReadyToShow();
	}

	private void OnTacticsDataSuccess(JObject data) {
		apiCounter++;
		clubData = data;
		UpdatePlayerInfo();
		ReadyToShow();
	}
	
	private void ReadyToShow() {
		// Requires both responses; the first one to arrive only bumps the counter to 1.
		if (apiCounter == 2) {
			HideLoadingOverlay();
			ShowGUI();
			InstantiateCard();
		}
	}
	
	/// <summary>
	/// Outside the tutorial any selection proceeds; during it only the player matching
	/// playerIdToClick opens the transfer page.
	/// </summary>
	void SelectNewPlayer() {
		// A playerIdToClick of 0 means no restriction; otherwise only the tutorial's chosen player
		// proceeds.
		if ((playerIdToClick != 0 && currentSelectedPlayer.id == playerIdToClick) || playerIdToClick == 0)
		{
			DataManager.Instance.SetTransferSearchComparison(currentSelectedPlayer);
			PageManager.Instance.ShowPage(PageState.Page_Transfer, PageOptions.GetInstance("player", currentSelectedPlayer), true);
		}
	}
	

	void HideGUI() {
		mainObject.gameObject.transform.localPosition = new Vector3(-1280, 0, 0);
	}
	
	void ShowGUI() {
		LeanTween.moveLocalX(mainObject.gameObject, 0, 0.1f);
		Debug.Log(TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_SELECT));
		// The tutorial step is pending when TRANSFER_TUTORIAL_1 is done but TRANSFER_SELECT is
		// not; until then the select button stays disabled.
		if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_SELECT) && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1))
		{
			selectButton.GetComponent<Button>().interactable = false;
			selectButton.useTweenOnPress = false;
		}
		else
		{
			selectButton.GetComponent<Button>().interactable = true;
			selectButton.useTweenOnPress = true;
		}
	}

	public void ActivateTutorial()
	{
		// The card stays hidden until the required player is picked; SelectPlayer shows it again.
		playerCardSpawnPoint.gameObject.SetActive(false);
		ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SPORTING_DIRECTOR, ScriptLocalization.Get("Staff/Staff_modals/Select our weakest link"), ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty, 0);
		// The id returned here becomes the only player that SelectPlayer and SelectNewPlayer
		// accept.
		playerIdToClick = playersOnField.TransferSelectTutorial();
	}

	public void SelectPlayer(Player player) {
		if ((playerIdToClick != 0 && player.id == playerIdToClick) || playerIdToClick == 0)
		{
			ConfigManager.Instance.soundConfig.generalClickOnButtonDown.Play();
			currentSelectedPlayer = player;
			if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_SELECT) && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1))
			{
				playerCardSpawnPoint.gameObject.SetActive(true);
				tutorialArrowSelectButton.SetActive(true);
				playersOnField.tutorialArrow.SetActive(false);
				// A loop count of -1 makes the arrow bounce toward the select button indefinitely.
				LeanTween.moveLocal(tutorialArrowSelectButton, new Vector3(-241, 56), 0.6f).setLoopPingPong(-1);
				TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRANSFER_SELECT);
				selectButton.GetComponent<Button>().interactable = true;
				// Disabling the card's button leaves the select button as the only way forward.
				playerCard.GetComponent<Button>().interactable = false;
			}
			playerCard.RefreshPlayerCard(player);
		}
	}

	private void InstantiateCard() {
		// Expects data.transfers to hold at least one entry, and its first entry is the initially
		// shown player.
		currentSelectedPlayer = Player.PlayerFromToken(transferData["data"]["transfers"][0]);
		PlayerCard.GeneratePlayerCard2D(Vector2.zero, .85f, playerCardSpawnPoint.transform, currentSelectedPlayer, out playerCard);
		if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_SELECT) && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_1))
		{
			// Invoke finds the method by its name string, so renaming ActivateTutorial breaks the
			// call without a compile error.
			Invoke("ActivateTutorial", 0.2f);
		}
	}

	public void UpdatePlayerInfo() {
		
		List<MatchPlayer> starters = MatchPlayer.PlayersFromToken(clubData["data"]["players"].ToObject<JArray>());
		// The tactics mentality value is passed to InitField as the formation type.
		int formationType = clubData["data"]["tactics"]["mentality"].ToObject<int>();
		playersOnField.InitField(starters, this, formationType);
	}
	
	
}
