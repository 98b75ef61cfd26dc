/*
 * Holds the UI references for one club card in a ladder match: names, flag, four skill circles,
 * gain texts and league level. Its only behavior is in OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class LadderMatch_ClubLoader : MonoBehaviour
{
    [Header("Main Info")]
    public TextMeshProUGUI clubName;
    public TextMeshProUGUI managerName;
    public Image flagNationality;

    [Header("Skill Circles")]
    public CircleSkill keeperCircle;
    public CircleSkill defenseCircle;
    public CircleSkill midCircle;
    public CircleSkill attackCircle;

    [Header("Potential Gains")]
    public TextMeshProUGUI winGain;
    public TextMeshProUGUI drawGain;
    public TextMeshProUGUI loseGain;
    [Space]

    public MainButton challengeButton;
    
    public PhotoShootRequester shirtRequester;
    
    public TextMeshProUGUI leagueLevelText;
    public int leagueLevel;

    public void OnEnable() {
        // Runs on every enable and points the challenge button at the next-match page.
        challengeButton.ButtonClick = () => {
            PageManager.Instance.ShowPage(PageState.Page_Next_Match, true);
        };
    }

    public void SetClubData() {
    }


}
