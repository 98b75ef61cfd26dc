/*
 * Connects a MatchStatsPanel to the match controller. OnData sets up the panel and subscribes to
 * new-minute, end-of-action and end-of-match events, and each of these refreshes the stats. Flags
 * record whether the slide counts as rendered and whether the match end has been handled. At match
 * end the layout is rebuilt and the pager returns to slide 0.
 */
using Privelia;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;


public class Match_Stats_Slide : Slide
{

	
	
	// Component References
	public MatchStatsPanel statsPanel;
	
	// Members
	private bool pushButton = false;
	
	private bool _rendered;
	private bool _allOn;
	private bool _important;
	private bool MatchEndRendered;
	
	private MatchController _matchController;
	private int lastMinRendered; 
	
	public VerticalLayoutGroup layoutGroup;
    

	#region Display animation
	
	
	public override string GetSlideName()
	{
		return ScriptLocalization.Get( "Matches/Match" );
	}
	
	/// <summary>
	/// Reads _matchController, so OnData must come first. A forced match end takes priority, and it
	/// is handled only the first time.
	/// </summary>
	protected override void OnShow()
	{
		AlreRix.Log( "OnShow ? " + _matchController.forceMatchEnd + " - " + MatchEndRendered );
		if ( _matchController.forceMatchEnd && !MatchEndRendered )
		{
			AlreRix.Log( "OnShow ?  Should start render" );
			
			MatchEndRendered = true;
			_important = true;
		}
		else if ( !_rendered )
		{
			AlreRix.Log( "MINUTE:" + _matchController.currentMinute );
			_rendered = true;
		}
	}
	
	#endregion Display animation
	

	#region "Match controller hookups"
	
	public void OnData( MatchController controller )
	{
		_matchController = controller;
		
		_matchController.OnEndMatchAction += UpdateEventsOnEndMatchAction;
		_matchController.OnEndMatch += OnMatchEnd;
		_matchController.OnNewMinute += UpdateStats;
		
		// Relive and tutorial runs count as rendered from the start, so end-of-action refreshes
		// apply before the slide is ever shown.
		if ( _matchController.matchRunningType == MatchController.MatchRunningType.RELIVE || _matchController.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH ) 
		{
			_rendered = true;
		}
		
		statsPanel.InitStats( _matchController );
		statsPanel.UpdateStats();
		
		
	}
	
	void UpdateStats( int min )
	{
		statsPanel.UpdateStats();
	}
	
	void UpdateEventsOnEndMatchAction( int min )
	{
		
		// Refreshes only when the match was not force-ended, the slide is rendered, and the
		// finished minute has events recorded.
		if ( !_matchController.forceMatchEnd && _rendered )
		{
			if ( _matchController.matchEvents.ContainsKey( min ) )
			{
				lastMinRendered = min;
				statsPanel.UpdateStats();
			}
		}
	}

	
	void OnMatchEnd()
	{
		if ( this == null ) return;
		
		layoutGroup.padding.top = 20;
		// Deactivating and then reactivating the object makes the layout rebuild with the new top
		// padding.
		layoutGroup.gameObject.SetActive( false );
		layoutGroup.gameObject.SetActive( true );
		
        statsPanel.UpdateStats();
		
		if ( _matchController.forceMatchEnd && IsCurrentSlide() )
		{
			
			MatchEndRendered = true;
			_important = true;
		}
		
		if ( !_matchController.forceMatchEnd )
		{
			_important = true;
		}
		
		PageManager.Instance.GoToSlide( 0, false );
		
	}
	
	
	#endregion "Match controller hookups"
}
