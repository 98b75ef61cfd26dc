/*
 * Reads a match id from the page options, posts it to match/get-match-info, then picks the page to
 * open from the keys in the response data. It shows the loading overlay before the request and
 * hides it once the response has been handled.
 */
using Newtonsoft.Json.Linq;
using I2.Loc;

public class MatchRedirectPage : TalbeTo {

	private long _matchId;
	
	public override string GetPageName() {
		return "Match Center";
	}
	
	void Start()
	{	
		
		PageOptions options = PageManager.Instance.GetPageOptions();
		// Falls back to 0 when the options hold no matchId.
		_matchId = options.GetLong( "matchId", 0 );
		if ( Config.DEBUG )
		{
			UnityEngine.Debug.Log( "MatchId" + _matchId );
		}	
		GetData();
		
	}

	private void GetData()
	{
		PageManager.ShowLoadingOverlay( true );

		var data = new System.Collections.Generic.Dictionary<string, string>();
		// Concatenating with an empty string turns the long id into its decimal text.
		data[ "match_id" ] = _matchId + string.Empty;
		
		APICallManager.Instance.Post( data, "match/get-match-info", OnGetMatchSuccess );
	}
	
	private void OnGetMatchSuccess( JObject jObject )
	{
		if ( JsonUtilityFunctions.CheckIfJTokenExists( jObject["data"] ) )
		{
			PageOptions pageOptions = PageOptions.GetInstance( "matchId", _matchId ).SetData( jObject );
		
			// The checks run in order: prematch, then match, then home_team, and the first key
			// present decides the page.
			if ( JsonUtilityFunctions.CheckIfJTokenExists( jObject["data"]["prematch"] ) )
			{
				// Opens the match center only when prep_status is present and true; otherwise the
				// pre-match page opens.
				if ( JsonUtilityFunctions.CheckIfJTokenExists( jObject["data"]["prep_status"] ) && jObject["data"]["prep_status"].ToObject<bool>()) {
					PageManager.Instance.ShowPage( PageState.Page_MatchCenter, pageOptions, false );				
					SoundManager.Instance.soundConfig.preMatchMusic.Play();
				} else {
					PageManager.Instance.ShowPage( PageState.Page_PreMatch, pageOptions, false );
				}
			}
			else if ( JsonUtilityFunctions.CheckIfJTokenExists( jObject["data"]["match"] ) )
			{
				PageManager.Instance.ShowPage( PageState.Page_MatchCenter, pageOptions, false );
				// Music plays only when is_live is present and false, so a missing is_live leaves
				// it silent.
				if ( JsonUtilityFunctions.CheckIfJTokenExists( jObject["data"]["is_live"] ) && !jObject["data"]["is_live"].ToObject<bool>()) {
					SoundManager.Instance.soundConfig.preMatchMusic.Play();
				}
			}else if ( JsonUtilityFunctions.CheckIfJTokenExists( jObject["data"]["home_team"] ) )
			{
				PageManager.Instance.ShowPage( PageState.Page_MatchCenter, pageOptions, false );				
				SoundManager.Instance.soundConfig.preMatchMusic.Play();
			}
			else if ( JsonUtilityFunctions.CheckIfJTokenExists( jObject["error"] ) )
			{
				AppManager.Instance.PopErrorMessage( ScriptLocalization.Get("Game/Error/Match could not be found"), true );
			}
			
		}
		else if ( JsonUtilityFunctions.CheckIfJTokenExists( jObject["error"] ) )
		{
			AppManager.Instance.PopErrorMessage( ScriptLocalization.Get("Game/Error/Match could not be found"), true );
		}

		// Runs after every branch, including a response that matches none of the keys and so opens
		// no page.
		PageManager.HideLoadingOverlay();
		
	}
}
