/*
 * Fills one row of a scrolling club-player list from a ClubPlayersScrollerData entry. It writes
 * the player's name, age and match statistics into text fields, loads the profile picture, shows
 * or hides the retiring marker and sets four skill circles. SetData rewires the spawn button each
 * time a row is bound. That button reads the player ID SetData stored, so it always matches the
 * last data bound to this reused view.
 */
using TMPro;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using Privelia;
using UnityEngine.UI;
using UnityEngine.Events;

public class ClubPlayersCellView : EnhancedScrollerCellView
{
    public TextMeshProUGUI playerName;

    public TextMeshProUGUI playerAge;

    public TextMeshProUGUI playerGP;

    public TextMeshProUGUI playerG;

    public TextMeshProUGUI playerA;

    public TextMeshProUGUI playerMOM;

    public TextMeshProUGUI playerAVR;

    public TextMeshProUGUI playerC;

    /// <summary>
    /// Set by SetData and read by SpawnPlayerCard; it is the only player value the cell keeps after
    /// binding.
    /// </summary>
    private long playerID;

    public CircleSkill defenseCircle;

    public CircleSkill midCircle;

    public CircleSkill attackCircle;

    public CircleSkill keeperCircle;

    public MainButton buttonSpawnPlayer;

    public PhotoShootRequester playerProfileTexture;

    public GameObject retiringIcon;

    public void SetData(ClubPlayersScrollerData data)
    {
        // Assigning the handler, rather than adding one, replaces any earlier handler, so a reused
        // cell never acts for a player it showed before.
        this.buttonSpawnPlayer.ButtonClick = new MainButton.ButtonClickEvent(delegate()
        {
            this.SpawnPlayerCard();
        });
        this.playerName.text = data.playerData.name.fullName;
        this.playerAge.text = string.Concat(data.playerData.age.ageInYears);
        this.playerID = data.playerData.id;
        this.playerGP.text = string.Concat(data.playerData.stats.matches);
        this.playerG.text = string.Concat(data.playerData.stats.goals);
        this.playerA.text = string.Concat(data.playerData.stats.assists);
        this.playerMOM.text = string.Concat(data.playerData.stats.mom);
        // "F1" keeps one decimal, so an average of 7 shows as "7.0" and 6.84 as "6.8".
        this.playerAVR.text = data.playerData.stats.avg_rating.ToString("F1");
        this.playerC.text = string.Concat(data.playerData.stats.cards);
        this.playerProfileTexture.SetTexture(data.playerData, true);
        if (data.isRetiring)
        {
            this.retiringIcon.SetActive(true);
        }
        else
        {
            this.retiringIcon.SetActive(false);
        }
        // The array order is attack, mid, defence, keeper. A keeper gets zeros in the three
        // outfield slots and an outfield player gets zero keeper skill, so only one role's values
        // are non-zero.
        int[] skills;
        if (!data.isAKeeper)
        {
            skills = new int[]
            {
                data.attackSkill,
                data.midSkill,
                data.defenceSkill,
                0
            };
        }
        else
        {
            skills = new int[]
            {
                0,
                0,
                0,
                data.keeperSkill
            };
        }
        SkillCircleSetup.SetSkillCirclesFixed(skills, this.defenseCircle, this.midCircle, this.attackCircle, this.keeperCircle, SkillCircleConfig.SkillCircleType.PLAYER, true, 0f);
    }

    private void SpawnPlayerCard()
    {
        // The stored long ID is passed as its decimal string, so 1024 becomes "1024".
        PlayerCard.GeneratePlayerCard3D(string.Concat(this.playerID), null);
    }
}
