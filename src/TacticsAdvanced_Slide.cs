/*
 * Shows and edits a team's set-piece takers, captain and focus side. OnData stores the roster and
 * the tactics object, then FillTactics draws the current picks and wires each dropdown button to
 * its Pop…Modal method. Each player modal writes the chosen id back into the shared _tactics
 * object and calls the matching Set…Player method. That method posts the id to the server and
 * redraws its row from _players. OnData must run before any button is pressed, since every handler
 * reads _players and _tactics.
 */
using I2.Loc;
using UnityEngine;
using Privelia;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json.Linq;

public class TacticsAdvanced_Slide : Slide
{

	[Header ("AttackingStyle") ]
	public TacticsStyle tacticsStyle;


	[Header("Free Kick Taker")]
	public MainButton freeKickDropdown;
	public TextMeshProUGUI freeKickPlayer;
	public CirclePlayer freeKickerCircle;

	[Header("Captain")]
	public MainButton captainDropdown;
	public CirclePlayer captainCircle;
	public TextMeshProUGUI captainPlayer;

	[Header("Corner Kick Taker")]
	public MainButton cornerKickDropdown;
	public CirclePlayer cornerKickerCircle;
	public TextMeshProUGUI cornerKickPlayer;

	[Header ("Penalty Kick Taker")]
	public MainButton penaltyDropdown;
	public CirclePlayer penaltyKickerCircle;
	public TextMeshProUGUI penaltyKickPlayer;

	[Header("Focus Side")]
	public MainButton focusSideDropdown;
	public TextMeshProUGUI focusSideLabel;
	public TextMeshProUGUI focusSet;

	[Header("Modals")]
	public TacticsPlayerSelect_ModalContent selectPlayerModal;
	public TacticsFocusSelect_ModalContent selectfocusModal;

	/// <summary>
	/// Roster that every lookup by player id searches; set in OnData.
	/// </summary>
	private List<MatchPlayer> _players;
	/// <summary>
	/// Current tactic choices; the player modals overwrite its captain, freekick, corners and
	/// penalty fields in place.
	/// </summary>
	private TacticsStyle.Tactics _tactics;

	public override string GetSlideName()
	{
		return "- " + ScriptLocalization.Get("Players/Tactics/Advanced");
	}

	public void OnData(List<MatchPlayer> players, TacticsStyle.Tactics tactics)
	{
		_players = players;
		_tactics = tactics;

		FillTactics();
	}

	private void FillTactics()
	{
		
		// The style widget is initialised from the same tactics object before the role rows are
		// filled.
		tacticsStyle.InitStyle(_tactics);
		// focusside
		focusSideLabel.text = LocalizeHelper.FocusSide(_tactics.focusSide);


		// The four checks are independent, so one player can hold several roles. A role whose id
		// matches no player leaves its label and circle as they were, with the circle not switched
		// on here.
		for (int i = 0; i < _players.Count; i++)
		{
			if (_players[i].id == _tactics.freekick)
			{
				freeKickPlayer.text = _players[i].name.shortName;
				freeKickerCircle.gameObject.SetActive(true);
				freeKickerCircle.SetPicture(_players[i]);
			}

			if (_players[i].id == _tactics.penalty)
			{
				penaltyKickPlayer.text = _players [i].name.shortName;
				penaltyKickerCircle.gameObject.SetActive (true);
				penaltyKickerCircle.SetPicture (_players [i]);
			}
			if (_players[i].id == _tactics.corners)
			{
				cornerKickPlayer.text = _players[i].name.shortName;
				cornerKickerCircle.gameObject.SetActive(true);
				cornerKickerCircle.SetPicture(_players[i]);
			}
			if (_players[i].id == _tactics.captain)
			{
				captainPlayer.text = _players[i].name.shortName;
				captainCircle.gameObject.SetActive(true);
				captainCircle.SetPicture(_players[i]);
			}
		}

		// Handlers are assigned with =, so calling OnData again replaces them rather than stacking
		// them.
		freeKickDropdown.ButtonClick = () => {
			PopFreeKickModal();
		};
		captainDropdown.ButtonClick = () => {
			PopCaptainModal();
		};
		penaltyDropdown.ButtonClick = () => {
			PopPenaltyModal();
		};
		cornerKickDropdown.ButtonClick = () => {
			PopCornerModal();
		};
		focusSideDropdown.ButtonClick = () => {
			PopFocusModal();
		};
	}

	void PopFocusModal()
	{
		// A fresh copy of the prefab is made on each open; the chosen focus only updates focusSet
		// text, and no server call is made here.
		var obj = Instantiate(selectfocusModal);
		obj.SetContent(_tactics);

		obj.OnButtonClicked = (focus) => {
			focusSet.text = focus;
		};
		Modal.Instance.SetContent(obj.gameObject).Show();
	}
	
	void PopCaptainModal()
	{
		// A new selection list is instantiated each time, marked with the current captain id and
		// the CAPTAIN type.
		var modalContent = Instantiate(selectPlayerModal);
		modalContent.InitPlayerSelect(_players, _tactics.captain, TacticsPlayerSelect_ModalContent.TacticsPlayerModalType.CAPTAIN);

		// _tactics is written first, so reopening the modal marks the new captain; the save and
		// redraw follow.
		modalContent.OnButtonClicked = (playerId) => {
			_tactics.captain = playerId;
			SetCaptainPlayer(playerId);
		};

		// Modal.Instance is shared, so this assignment replaces any OnBeforeHide hook an earlier
		// modal left; it frees the list's player pictures when the modal closes.
		Modal.Instance.OnBeforeHide = () =>
		{
			modalContent.ReleaseAllPictures();
		};
		Modal.Instance.SetContent(modalContent.gameObject).Show();
	}
	void PopFreeKickModal()
	{
		// Same flow as PopCaptainModal, but for the free-kick taker.
		var modalContent = Instantiate(selectPlayerModal);
		modalContent.InitPlayerSelect(_players, _tactics.freekick,TacticsPlayerSelect_ModalContent.TacticsPlayerModalType.FREEKICKS);

		modalContent.OnButtonClicked = (playerId) => {
			_tactics.freekick = playerId;
			SetFreeKickPlayer(playerId);
		};

		Modal.Instance.OnBeforeHide = () =>
		{
			modalContent.ReleaseAllPictures();
		};
		Modal.Instance.SetContent(modalContent.gameObject).Show();
	}
	void PopCornerModal()
	{
		// Same flow, for the corner taker stored in _tactics.corners.
		var modalContent = Instantiate(selectPlayerModal);
		modalContent.InitPlayerSelect(_players, _tactics.corners, TacticsPlayerSelect_ModalContent.TacticsPlayerModalType.CORNER);

		modalContent.OnButtonClicked = (playerId) => {
			_tactics.corners = playerId;
			SetCornerPlayer(playerId);
		};

		Modal.Instance.OnBeforeHide = () =>
		{
			modalContent.ReleaseAllPictures();
		};
		Modal.Instance.SetContent(modalContent.gameObject).Show();
	}
	void PopPenaltyModal()
	{
		// Same flow, for the penalty taker.
		var modalContent = Instantiate(selectPlayerModal);
		modalContent.InitPlayerSelect(_players, _tactics.penalty, TacticsPlayerSelect_ModalContent.TacticsPlayerModalType.PENALTY);

		modalContent.OnButtonClicked = (playerId) => {
			_tactics.penalty = playerId;
			SetPenaltyPlayer(playerId);
		};

		Modal.Instance.OnBeforeHide = () =>
		{
			modalContent.ReleaseAllPictures();
		};
		Modal.Instance.SetContent(modalContent.gameObject).Show();
	}
		
	// ### MARK - Settings Savers	/ Load
	public void SetFreeKickPlayer(long playerId)
	{
		// When called from PopFreeKickModal, both logged numbers are equal, because the field was
		// set before this call.
		if (Config.DEBUG) Debug.Log (playerId + " " + _tactics.freekick);

		Dictionary<string, string> formData = new Dictionary<string, string>();
		// The id is sent as a string form field, e.g. 42 becomes "42".
		formData.Add("player_id", "" + playerId);

		// SetValueSucces does nothing with the reply, so the row below is redrawn at once whatever
		// the server answers.
		APICallManager.Instance.Post(formData, "tactics/set-freekick", SetValueSucces);

		// Precondition: playerId is in _players, since the result of Find is dereferenced
		// directly.
		freeKickPlayer.text = _players.Find(p => p.id == playerId).name.shortName;
		freeKickerCircle.gameObject.SetActive(true);
		freeKickerCircle.SetPicture(_players.Find(p => p.id == playerId));
	}

	public void SetCaptainPlayer(long playerId)
	{

		Dictionary<string, string> formData = new Dictionary<string, string>();
		formData.Add("player_id", "" + playerId);

		// Same pattern as SetFreeKickPlayer, posting to the captain endpoint.
		APICallManager.Instance.Post(formData, "tactics/set-captain", SetValueSucces);

		captainPlayer.text = _players.Find(p => p.id == playerId).name.shortName;
		captainCircle.gameObject.SetActive(true);
		captainCircle.SetPicture(_players.Find(p => p.id == playerId));
	}

	public void SetCornerPlayer(long playerId)
	{
		Dictionary<string, string> formData = new Dictionary<string, string>();
		formData.Add("player_id", "" + playerId);

		APICallManager.Instance.Post(formData, "tactics/set-corner", SetValueSucces);

		cornerKickPlayer.text = _players.Find(p => p.id == playerId).name.shortName;
		cornerKickerCircle.gameObject.SetActive(true);
		cornerKickerCircle.SetPicture(_players.Find(p => p.id == playerId));
	}

	public void SetPenaltyPlayer(long playerId)
	{
		Dictionary<string, string> formData = new Dictionary<string, string>();
		formData.Add("player_id", "" + playerId);

		APICallManager.Instance.Post(formData, "tactics/set-penalty", SetValueSucces);

		penaltyKickPlayer.text = _players.Find(p => p.id == playerId).name.shortName;
		penaltyKickerCircle.gameObject.SetActive(true);
		penaltyKickerCircle.SetPicture(_players.Find(p => p.id == playerId));
	}

	/// <summary>
	/// Empty success callback shared by all four save calls.
	/// </summary>
	void SetValueSucces(JObject data)
	{
		
	}
}
