/*
 * Searches clubs as the user types and passes the result list to the scroller controller, which
 * shows a placeholder row when the list is empty.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using TMPro;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using Privelia;
using System.Collections;
using System.Text.RegularExpressions;
using Match = System.Text.RegularExpressions.Match;
using Newtonsoft.Json.Linq;

public class SearchClub_ModalContent : MonoBehaviour
{
	public TextMeshProUGUI header;
	public MainButton search;
	public MainButton close;
	public InputField searchfield;
	public Text inputPlaceholderd;
	public EnhancedScroller enhancedScroller;
	public ClubSearch_ScrollerController scrollerToFill;
	private string _searchString;
	private int _searchStringChange;
	private List<Club> _clublist = new List<Club>();

	public void SetContent()
	{
		header.text = ScriptLocalization.Get("Clubs/search_club_header");
		inputPlaceholderd.text = ScriptLocalization.Get("Clubs/search_club_text");
		// Every edit increases _searchStringChange, even when no search starts, so any later edit
		// cancels a pending search. A search is scheduled for an all-digit string of any length,
		// or for other text longer than two characters: "ab" schedules nothing, while "abc" and
		// "7" do.
		searchfield.onValueChanged.AddListener(delegate (string s)
		{
			this._searchString = s;
			this._searchStringChange++;
			if (!string.IsNullOrEmpty(s))
			{
				Match match = Regex.Match(s, @"^[0-9]+$");
				if (match.Success)
				{
					StartCoroutine(StartSearch(_searchStringChange));
				}
				else if (s.Length > 2)
				{
					StartCoroutine(StartSearch(_searchStringChange));
				}
			}
		});

		close.ButtonClick = delegate
		{
			Modal.Instance.Hide();
		};
	}

	/// <summary>
	/// After one second the search runs only if the counter still equals the value captured when it
	/// was scheduled. Typing "abc" and then "abcd" within a second leaves only the second search.
	/// </summary>
	IEnumerator StartSearch(int counter)
	{
		yield return new WaitForSeconds(1f);
		if (_searchStringChange == counter)
		{
			DoSearch();
		}
	}

	private void DoSearch()
	{
		var requestData = new System.Collections.Generic.Dictionary<string, string>();
		requestData["q"] = this._searchString;
		APICallManager.Instance.Post(requestData, "club/search", OnSuccess, null);
	}

	private void OnSuccess(Newtonsoft.Json.Linq.JObject data)
	{
		// The list is replaced only when data.clubs exists. A response without it leaves the last
		// results on screen.
		if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["clubs"]))
		{
			_clublist = Club.ClubsFromToken(data["data"]["clubs"]);
			UpdateClubsList();
		}
	}

	public void UpdateClubsList()
	{
		scrollerToFill.FillClubs(_clublist);
	}
}
