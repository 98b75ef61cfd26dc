/*
 * Holds one training report row: a player's skills, per-stat values and gains, or an info-row
 * flag.
 */
using EnhancedUI.EnhancedScroller;
using Privelia;

public class TrainingReportCellData {
	public Player player;
	public int attackSkill;
	public int midSkill;
	public int defenseSkill;
	public int keeperSkill;
	public bool isAKeeper;
	public int attackSkillGain;
	public int midSkillGain;
	public int defenseSkillGain;
	public int keeperSkillGain;
	public int[] statGains;
    public int totalStatGain;
    /// <summary>
    /// Indexed defense, midfield, attack, keeper, as TrainingReportCellView reads it.
    /// </summary>
    public int[] skillSumGains;
    public int[] stats;
	public int highestStatValue;
    public bool isInfoCell;
}
