/*
 * Renders one row of the training report scroller. SetData fills the row from a
 * TrainingReportCellData, either as a player row with skill circles, stat labels and gain markers
 * or as a plain list info row. Update copies the slide's shared basic and expanded alpha values
 * onto this row every frame, so all rows expand and collapse together.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using I2.Loc;
using Privelia;
using UnityEngine.UI;
using TMPro;

public class TrainingReportCellView : EnhancedScrollerCellView {

	[HideInInspector]
    public TrainingReport_Slide trainingReportSlide;
	public GameObject standardCell;
	public GameObject listInfoCell;
	public GameObject totalGainBox;
	public CanvasGroup basicCellView;
	public CanvasGroup expandedCellView;
	public CanvasGroup listInfoCellBasic;
	public CanvasGroup listInfoCellExpanded;
	public TextMeshProUGUI playerNameText;
	public TextMeshProUGUI playerAgeText;
	public TextMeshProUGUI playerGain;
	public PhotoShootRequester playerFacePicture;
	/// <summary>
	/// statLabels, statBackgrounds, gainBoxes and gainLabels are indexed together. SetData loops
	/// over statLabels.Length, so the other three arrays and the data's stats and statGains arrays
	/// need at least that many entries.
	/// </summary>
	public TextMeshProUGUI[] statLabels;
	public Image[] statBackgrounds;
	public GameObject[] gainBoxes;
	public TextMeshProUGUI[] gainLabels;
	public CircleSkill defenseCircle;
	public CircleSkill midCircle;
	public CircleSkill attackCircle;
	public CircleSkill keeperCircle;
	public MainButton buttonSpawnPlayerCard;
    public GameObject defenseStatGain;
    public GameObject midStatGain;
    public GameObject attStatGain;
    public GameObject gkStatGain;
	public Image defenseStatColor;
	public Image midStatColor;
	public Image attStatColor;
	public Image gkStatColor;
	public TextMeshProUGUI defenseStatGainText;
	public TextMeshProUGUI midStatGainText;
	public TextMeshProUGUI attStatGainText;
	public TextMeshProUGUI gkStatGainText;

	//To save the clicked player ID
	private string playerId;
	/// <summary>
	/// Ordered attack, midfield, defense, keeper for SkillCircleSetup, unlike skillSumGains, which
	/// is ordered defense, midfield, attack, keeper.
	/// </summary>
	private int[] skillInts;
    private bool isInfoCell = false;

    public void SetData (TrainingReportCellData data, ScrollRect scrollRect) {

        isInfoCell = data.isInfoCell;
        if (!isInfoCell)
        {
            //Setup data
            defenseStatColor.color = ConfigManager.Instance.skillCircleConfig.defenceColor;
            midStatColor.color = ConfigManager.Instance.skillCircleConfig.midfieldColor;
            attStatColor.color = ConfigManager.Instance.skillCircleConfig.attackColor;
            gkStatColor.color = ConfigManager.Instance.skillCircleConfig.goalkeeperColor;

            // Assigning the handler rather than adding one means a reused cell keeps a single
            // click action, and that action reads playerId at click time.
            buttonSpawnPlayerCard.ButtonClick = () => { SpawnPlayerCard(); };

            // Cell views are reused, so every skill gain marker is hidden first and only the
            // positive ones are switched back on below.
            defenseStatGain.SetActive(false);
            midStatGain.SetActive(false);
            attStatGain.SetActive(false);
            gkStatGain.SetActive(false);

            standardCell.SetActive(true);
            listInfoCell.SetActive(false);

            playerId = data.player.id + string.Empty;

            playerNameText.text = data.player.name.shortName;
            playerAgeText.text = data.player.age.ageInYears + string.Empty;
            playerFacePicture.SetTexture(data.player, true);

            if (data.totalStatGain > 0)
            {
                totalGainBox.SetActive(true);
                playerGain.text = "+" + (data.totalStatGain) + "<sprite=8>";
            }
            else
            {
                totalGainBox.SetActive(false);
            }

            if (!data.isAKeeper)
            {
                // Outfield players leave the keeper slot at 0 and never show the keeper gain,
                // while keepers below show only the keeper circle and keeper gain.
                skillInts = new []{ data.attackSkill, data.midSkill, data.defenseSkill, 0 };
                if (data.skillSumGains[2] > 0)
                {
                    attStatGainText.text = "+" + data.skillSumGains[2];
                    attStatGain.SetActive(true);
                }
                if (data.skillSumGains[0] > 0)
                {
                    defenseStatGainText.text = "+" + data.skillSumGains[0];
                    defenseStatGain.SetActive(true);
                }
                if (data.skillSumGains[1] > 0)
                {
                    midStatGainText.text = "+" + data.skillSumGains[1];
                    midStatGain.SetActive(true);
                }
            }
            else
            {
                skillInts = new []{ 0, 0, 0, data.keeperSkill };
                if (data.skillSumGains[3] > 0)
                {
                    gkStatGainText.text = "+" + data.skillSumGains[3];
                    gkStatGain.SetActive(true);
                }
            }
            SkillCircleSetup.SetSkillCirclesFixed(skillInts, defenseCircle, midCircle, attackCircle, keeperCircle, 
                                        SkillCircleConfig.SkillCircleType.PLAYER, false, 0f);

            for (int i = 0; i < statLabels.Length; i++)
            {
                // Example: a stat of 72 with a gain of 3 shows 72 on a background colored by
                // AttributeColor and a visible +3<sprite=8> box, while a gain of 0 hides the box.
                statLabels[i].text = data.stats[i] + string.Empty;
                statBackgrounds[i].color = AttributeColor.ParseAColor(data.stats[i]);
                if (data.statGains[i] > 0)
                {
                    gainBoxes[i].SetActive(true);
                    gainLabels[i].text = "+" + data.statGains[i] + "<sprite=8>";
                }
                else
                {
                    gainBoxes[i].SetActive(false);
                }
            }
        }
        else
        {
            // Info rows only swap which child is shown, and no player data is read.
            standardCell.SetActive(false);
            listInfoCell.SetActive(true);
        }

	}

	/// <summary>
	/// The basic view takes the slide's value only while the expanded view is below 0.1 alpha, and
	/// it is forced to 0 once the expanded view passes 0.9, so the two never show at full strength
	/// together.
	/// </summary>
	void Update () {

        if (!isInfoCell)
        {
            // This check uses last frame's expanded alpha. If the slide drops from 0.95 to 0.05,
            // this frame only lowers the expanded view, and the basic view returns to the slide's
            // value on the next frame.
            if (expandedCellView.alpha < 0.1f
                         && basicCellView.alpha != trainingReportSlide.cellBasicAlpha)
            {
                basicCellView.alpha = trainingReportSlide.cellBasicAlpha;
            }
            if (expandedCellView.alpha != trainingReportSlide.cellExpandedAlpha)
            {
                expandedCellView.alpha = trainingReportSlide.cellExpandedAlpha;
                if (expandedCellView.alpha > 0.9f)
                {
                    {
                        basicCellView.alpha = 0;
                    }
                }
            }
        }
        else
        {
            // Info rows follow the same two rules on their own basic and expanded groups.
            if (listInfoCellExpanded.alpha < 0.1f
                             && listInfoCellBasic.alpha != trainingReportSlide.cellBasicAlpha)
            {
                listInfoCellBasic.alpha = trainingReportSlide.cellBasicAlpha;
            }
            if (listInfoCellExpanded.alpha != trainingReportSlide.cellExpandedAlpha)
            {
                listInfoCellExpanded.alpha = trainingReportSlide.cellExpandedAlpha;
                if (listInfoCellExpanded.alpha > 0.9f)
                {
                    {
                        listInfoCellBasic.alpha = 0;
                    }
                }
            }
        }
    }

    private void SpawnPlayerCard()
    {
        PlayerCard.GeneratePlayerCard3D(playerId, null);
    }
}
