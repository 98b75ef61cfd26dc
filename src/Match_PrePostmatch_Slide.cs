/*
 * Prepares the pre/post-match slide from a match controller. The post panel is always hidden; in a
 * POSTMATCH run the pre panel is hidden too, and a copy of the personnel notifications prefab is
 * placed in the personnel panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Match_PrePostmatch_Slide : Slide
{
	[Header("Left Side")]
	public Transform panel_Pre;
	public Transform panel_Post;

	public Text text_HomeName;
	public Text text_AwayName;

	public TeamForm form_Home;
	public TeamForm form_Away;

	public Text text_HomeLeague;
	public Text text_AwayLeague;

	public Text text_Strenght;
	public Text text_TeamForm;
	public Text text_LeaguePosition;

	public MainButton button_PrepTactics;

	[Header("Right Side")]
	public Transform panel_Personell;
	public MatchPersonnelContent notifications_Personnel;

    private MatchController _matchController;

	public void OnData(MatchController controller)
	{
        _matchController = controller;

		panel_Post.gameObject.SetActive (false);
		if (_matchController.matchRunningType == MatchController.MatchRunningType.POSTMATCH) 
		{
			panel_Pre.gameObject.SetActive (false);

			// Each POSTMATCH call adds another copy, while the template itself is left in place.
			MatchPersonnelContent personnel = GameObject.Instantiate<MatchPersonnelContent> (notifications_Personnel);
			UtilityFunctions.SetGameObjectParent (personnel.transform, panel_Personell);
		}
	}
}
