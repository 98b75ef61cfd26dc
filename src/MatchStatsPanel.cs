/*
 * Shows home and away match statistics as numbers and percentage bars, reading the controller's
 * per-club stats by club id. InitStats must supply the controller first, or UpdateStats does
 * nothing. Possession appears only once the match state is ENDGAME.
 */
using UnityEngine;
using TMPro;

public class MatchStatsPanel : MonoBehaviour 
{
	public Transform posession;
	[Header("Pos")]
	public TextMeshProUGUI P_Home;
	public TextMeshProUGUI P_Away;
	[Header("Shot")]
	public TextMeshProUGUI S_Home;
	public TextMeshProUGUI S_Away;
	[Header("Target")]
	public TextMeshProUGUI T_Home;
	public TextMeshProUGUI T_Away;
	[Header("Pieces")]
	public TextMeshProUGUI SP_Home;
	public TextMeshProUGUI SP_Away;
	[Header("Cards")]
	public TextMeshProUGUI C_Home;
	public TextMeshProUGUI C_Away;

	[Header("Percentage Bars")]
	public PercentageBar posBar;
	public PercentageBar shotsBar;
	public PercentageBar targetBar;
	public PercentageBar setBar;
	public PercentageBar cardsBar;

	private MatchController _controller;

	public void InitStats(MatchController matchCon)
	{
		_controller = matchCon;
	}

	public void UpdateStats()
	{
        if (_controller == null)
        {
            return;
        }

		// Hidden on each update and shown again only in the ENDGAME branch below.
		posession.gameObject.SetActive(false);

		// Stats are looked up with each side's club id from match.clubs.
		MatchController.MatchStats home = _controller.matchStats[_controller.match.clubs.home.id];
		MatchController.MatchStats away = _controller.matchStats[_controller.match.clubs.away.id];

		S_Home.text = home.shots.ToString();
		T_Home.text = home.shotsOnTarget.ToString();
		SP_Home.text = home.setPieces.ToString();
		// Cards count red and yellow together: 1 red and 2 yellow shows 3.
		C_Home.text = (home.redCards + home.yellowCards).ToString();

		S_Away.text = away.shots.ToString();
		T_Away.text = away.shotsOnTarget.ToString();
		SP_Away.text = away.setPieces.ToString();
		C_Away.text = (away.redCards + away.yellowCards).ToString();

		// All bars use the home shirt's first colour and the away shirt's third colour.
		string colorHome = _controller.match.clubs.home.kit.shirt_color_1;
		string colorAway = _controller.match.clubs.away.kit.shirt_color_3;

		shotsBar.SetBar(home.shots, away.shots, colorHome, colorAway, CircleSkill.SkillCircleType.NONE);
		targetBar.SetBar(home.shotsOnTarget, away.shotsOnTarget, colorHome, colorAway, CircleSkill.SkillCircleType.NONE);
		setBar.SetBar(home.setPieces, away.setPieces, colorHome, colorAway, CircleSkill.SkillCircleType.NONE);
		cardsBar.SetBar(home.redCards + home.yellowCards, away.redCards + away.yellowCards, colorHome, colorAway, CircleSkill.SkillCircleType.NONE);

		// Possession source: a RELIVE match reads only match.data.postMatch, while other runs
		// prefer postMatchData and fall back to match.data. With no source, the row is shown with
		// its previous text and bar.
		if (_controller.matchState == MatchController.MatchState.ENDGAME)
		{
			posession.gameObject.SetActive(true);
			if (_controller.matchRunningType == MatchController.MatchRunningType.RELIVE)
			{
				if (_controller.match.data != null)
				{
					P_Home.text = _controller.match.data.postMatch.possesion.home + "%";
					P_Away.text = _controller.match.data.postMatch.possesion.away + "%";

					posBar.SetBar(_controller.match.data.postMatch.possesion.home, _controller.match.data.postMatch.possesion.away, colorHome, colorAway, CircleSkill.SkillCircleType.NONE);
				}
			}
			else if (_controller.postMatchData != null)
			{
				P_Home.text = _controller.postMatchData.possession.home + "%";
				P_Away.text = _controller.postMatchData.possession.away + "%";

				posBar.SetBar(_controller.postMatchData.possession.home, _controller.postMatchData.possession.away, colorHome, colorAway, CircleSkill.SkillCircleType.NONE);
			}
			else if (_controller.match.data != null)
			{
				P_Home.text = _controller.match.data.postMatch.possesion.home + "%";
				P_Away.text = _controller.match.data.postMatch.possesion.away + "%";
				posBar.SetBar(_controller.match.data.postMatch.possesion.home, _controller.match.data.postMatch.possesion.away, colorHome, colorAway, CircleSkill.SkillCircleType.NONE);
			}

		}
	}
}
