/*
 * Fills a match-info slide with the match type, match id, stadium and, for each side, the manager,
 * attacking style, mentality, focus side and a squad-strength number. OnData has to run first: it
 * stores the controller, subscribes to its end-of-action and end-of-match events and does the
 * first fill. Each of those events calls UpdateMatchTacticsText again, so the texts follow tactic
 * and lineup changes during the match. Squad strength comes from GetSquadStrenght, which adds one
 * skill total per player on the pitch.
 */
using Privelia;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;


public class MatchInfo_Slide : Slide
{

	[Header( "Header" )]
	public TextMeshProUGUI header;
	public TextMeshProUGUI matchId;
	
	[Header( "Home Team" )]
	public TextMeshProUGUI textH_Manager;
	public TextMeshProUGUI textH_Style;
	public TextMeshProUGUI textH_Mentality;
	public TextMeshProUGUI textH_FocusSide;
	public TextMeshProUGUI textH_TeamStrength;
	private string h_Style;
	private string h_Mentality;
	private string h_FocusSide;
	
	[Header( "Away Team" )]
	public TextMeshProUGUI textA_Manager;
	public TextMeshProUGUI textA_Style;
	public TextMeshProUGUI textA_Mentality;
	public TextMeshProUGUI textA_FocusSide;
	public TextMeshProUGUI textA_TeamStrength;
	private string a_Style;
	private string a_Mentality;
	private string a_FocusSide;
	
	[Header( "LeftMost BG" )]
	public Image image_ExtraBg;
	
	[Header( "Content" )]
	public VerticalLayoutGroup layoutGroup;
	
	private MatchController _matchController;


	#region "Match controller hookups"
	
	/// <summary>
	/// Every other method here dereferences _matchController, so this has to be called before the
	/// events fire or before UpdateMatchTacticsText is used.
	/// </summary>
	public void OnData( MatchController controller )
	{
		_matchController = controller;
		
		_matchController.OnEndMatchAction += OnEndMatchAction;
		_matchController.OnEndMatch += OnEndMatch;
		
		string matchTypeName = string.Empty;
		// Turns the short match-type code into a localized title; any code not listed falls back
		// to the generic match label.
		switch ( _matchController.matchType )
		{
			case "l":
				matchTypeName = ScriptLocalization.Get( "Matches/MatchType/LeagueMatch" );
				break;
			case "fl":
				matchTypeName = ScriptLocalization.Get( "Matches/MatchType/FanLeagueMatch" );
				break;
			case "cl":
				matchTypeName = ScriptLocalization.Get( "Matches/MatchType/CLMatch" );
				break;
			case "c":
				matchTypeName = ScriptLocalization.Get( "Matches/MatchType/CupMatch" );
				break;
			case "f":
				matchTypeName = ScriptLocalization.Get( "Matches/MatchType/FriendlyMatch" );
				break;
			default:
				matchTypeName = ScriptLocalization.Get( "Matches/Match" );
				break;
		}
		
		matchId.text = "#ID: " + _matchController.matchId;
		// The localized phrase carries a literal [stadium] placeholder, which the next line
		// replaces with the home club's stadium name.
		header.text = matchTypeName + " " + ScriptLocalization.Get( "Matches/at [stadium]" );
		header.text = header.text.Replace( "[stadium]", _matchController.match.clubs.home.stadium );
		
		image_ExtraBg.gameObject.SetActive( false );
		
		UpdateMatchTacticsText();
	}
	
	void OnEndMatchAction( int min )
	{
		UpdateMatchTacticsText();
	}
	
	void OnEndMatch()
	{
		// Unity's overloaded equality treats a destroyed component as null, so a handler that is
		// still subscribed after the slide has been destroyed returns here before it touches a
		// destroyed UI.
		if ( this == null ) return;
		
		layoutGroup.padding.top = 20;
		// Forces the new top padding to take effect in this frame, instead of waiting for the next
		// layout pass.
		LayoutRebuilder.ForceRebuildLayoutImmediate( layoutGroup.GetComponent<RectTransform>() );
		
		UpdateMatchTacticsText();
	}
	
	#endregion "Match controller hookups"
	
	
	public void UpdateMatchTacticsText()
	{
		// When clubs is null nothing is written, and every text keeps its previous value.
		if ( _matchController.match.clubs != null )
		{
			textH_Manager.text = _matchController.match.clubs.home.managerName;
			textH_Style.text = LocalizeHelper.AttackingStyle( _matchController.match.clubs.home.matchData.attackingStyle );
			textH_Mentality.text = LocalizeHelper.Mentality( _matchController.match.clubs.home.matchData.mentality );
			float homeStrength = GetSquadStrenght( _matchController.match.clubs.home.players );
			// The "n0" format rounds to a whole number and adds group separators, so 1234.6 shows
			// as "1,235" in an English culture.
			textH_TeamStrength.text = homeStrength.ToString( "n0" );
			textH_FocusSide.text = LocalizeHelper.FocusSide( _matchController.match.clubs.home.matchData.focus );
			
			textA_Manager.text = _matchController.match.clubs.away.managerName;
			textA_Style.text = LocalizeHelper.AttackingStyle( _matchController.match.clubs.away.matchData.attackingStyle );
			textA_Mentality.text = LocalizeHelper.Mentality( _matchController.match.clubs.away.matchData.mentality );
			float awayStrength = GetSquadStrenght( _matchController.match.clubs.away.players );
			textA_TeamStrength.text = awayStrength.ToString( "n0" );
			textA_FocusSide.text = LocalizeHelper.FocusSide( _matchController.match.clubs.away.matchData.focus );
		}
	}
	
	/// <summary>
	/// Adds, for each player on the pitch, the skill total that matches their position. Forwards
	/// add attack, defenders add defense, the goalkeeper adds goalkeeper and everyone else adds
	/// midfield. For example, a GK at 50, two DC at 60 and one FC at 70 give 50+60+60+70 = 240. An
	/// empty list returns 0.
	/// </summary>
	private float GetSquadStrenght( List<MatchPlayer> lineup )
	{
		float strength = 0f;
		foreach ( MatchPlayer player in lineup )
		{
			// Substitutes, players already subbed out and players with no position add nothing.
			if ( player.IsSub( true ) || player.matchPositionEnum == MatchPlayer.FieldPositions.SUBOUT || player.matchPositionEnum == MatchPlayer.FieldPositions.NONE )
			{
				continue;
			}
			
			MatchPlayer.FieldPositions position = player.matchPositionEnum;
			if ( position == MatchPlayer.FieldPositions.FC || position == MatchPlayer.FieldPositions.FCL || position == MatchPlayer.FieldPositions.FCR )
			{
				strength += player.skillSum.attack;
			}
			else if ( position == MatchPlayer.FieldPositions.DC || position == MatchPlayer.FieldPositions.DCL || position == MatchPlayer.FieldPositions.DR || position == MatchPlayer.FieldPositions.DCR || position == MatchPlayer.FieldPositions.DL )
			{
				strength += player.skillSum.defense;
			}
			else if ( position == MatchPlayer.FieldPositions.GK )
			{
				strength += player.skillSum.goalkeeper;
			}
			else
			{
				// Any position not caught above, midfield positions included, counts the midfield
				// total.
				strength += player.skillSum.midfield;
			}
		}
		return strength;
	}
	
	public override string GetSlideName()
	{
		return " - " + ScriptLocalization.Get( "Matches/Info" );
	}
}
