/*
 * Renders one league ranking row with the manager, club, division and four club strength circles.
 * Tapping the row requests a 3D player card for the id shown in the playerID label.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class SuperLeagueRanksCellView : EnhancedScrollerCellView
{
	public TextMeshProUGUI managerName;
	public TextMeshProUGUI leagueLevel;
	public TextMeshProUGUI clubName;
	public TextMeshProUGUI playerID;

	public CircleSkill defenseCircle;
	public CircleSkill midCircle;
	public CircleSkill attackCircle;
	public CircleSkill keeperCircle;

	public MainButton buttonShowPlayerCard;

	public void SetData(SuperLeagueRanksScrollerData data)
	{
		buttonShowPlayerCard.ButtonClick = () => ShowPlayerCard();

		managerName.text = data.managerName;
		leagueLevel.text = data.leagueLevel;
		clubName.text = data.clubName;

		playerID.text = data.playerID + string.Empty;

		// Each skill string must parse as a number; the controller fills these from integer
		// strength values.
		this.defenseCircle.scoreValue = float.Parse(data.defenseSkill);
		this.defenseCircle.StartCircles(SkillCircleConfig.SkillCircleType.CLUB, false);

		this.midCircle.scoreValue = float.Parse(data.midSkill);
		this.midCircle.StartCircles(SkillCircleConfig.SkillCircleType.CLUB, false);

		this.attackCircle.scoreValue = float.Parse(data.attackSkill);
		this.attackCircle.StartCircles(SkillCircleConfig.SkillCircleType.CLUB, false);

		this.keeperCircle.scoreValue = float.Parse(data.keeperSkill);
		this.keeperCircle.StartCircles(SkillCircleConfig.SkillCircleType.CLUB, false);
	}

	private void ShowPlayerCard()
    {
		// The id is read back from the label text rather than kept in a separate field.
		PlayerCard.GeneratePlayerCard3D(this.playerID.text, null);
	}
}

public class SuperLeagueRanksScrollerData
{
	public bool isAKeeper;
	public string managerName;
	public string skills;
	public string leagueLevel;
	public string clubName;
	public string attackSkill;
	public string midSkill;
	public string defenseSkill;
	public string keeperSkill;

	public int totalTeamStrenght;

	public long playerID;
}
