/*
 * Shows one row of the fan franchise rank list inside an EnhancedScroller. SetData turns a
 * FanSectionGlobalRankCellData into either a show-more button or a franchise row with position,
 * scores, active managers and shirt. The show-more button asks the parent slide for its next page,
 * and tapping a franchise row opens the fan section for that franchise.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class FanSectionGlobalRankCellView : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
{
	[HideInInspector]
	public FanSectionClubFranchiseRank_Slide slideParent;

	public TextMeshProUGUI clubNameLabel;
	public TextMeshProUGUI clubPosition;

	public PhotoShootRequester shirtTextureRequester;

	[Space]
	public TextMeshProUGUI clubWins;
	public TextMeshProUGUI clubDraws;
	public TextMeshProUGUI clubTotalScore;
	public TextMeshProUGUI clubActiveManagers;

	[Space]
	public Image nationFlag;

	public GameObject showMore;
	public GameObject playerCell;

	public Image playerCellBG;

	public MainButton buttonPlayerCell;
	public MainButton buttonShowMore;

	/// <summary>
	/// Stored as text by SetData and passed as franchise_id on tap. The Awake handler reads it at
	/// click time, so a reused cell opens its current franchise.
	/// </summary>
	string franchiseIdString;

	public TextMeshProUGUI showMoreText;

	void Awake()
	{
		this.buttonShowMore.ButtonClick = delegate()
		{
			slideParent.LoadNextPage();
		};

		buttonPlayerCell.ButtonClick = delegate()
		{
            PageManager.Instance.ShowPage(PageState.Page_FanSection, PageOptions.GetInstance("franchise_id", franchiseIdString), true);
        };
	}

	public void SetData(FanSectionGlobalRankCellData data)
	{
        this.shirtTextureRequester.SetTexture(data.clubKit, true);
		this.franchiseIdString = ("" + data.franchiseID);

        if (data.isShowMoreButton)
		{
			showMore.SetActive(true);
			playerCell.SetActive(false);
			showMoreText.text = "<sprite=0>" + I2.Loc.ScriptLocalization.Get("Misc/Buttons/Show More");
		}
		else
		{
			showMore.SetActive(false);
			playerCell.SetActive(true);

			clubNameLabel.text = data.franchiseName;
			clubTotalScore.text = data.totalFanScore.ToString("F2") + "";
			clubPosition.text = (data.pos + "");
			clubDraws.text = (data.draws + "");
			clubWins.text = (data.wins + "");

            // Fewer than 50 active managers shows "<50", matching the fan section slide.
            if (data.activeManagers < 50)
            {
                clubActiveManagers.text = "<50";
            }
            else
            {
                clubActiveManagers.text = (data.activeManagers + "");
            }

			playerCellBG.sprite = ConfigManager.Instance.colorConfig.buttonGreen;

			// Places the flag after the name by the name's measured width minus 110; for example,
			// a 300-wide name puts the flag at x 190.
			nationFlag.transform.localPosition = new Vector3(clubNameLabel.preferredWidth - 110, 0f, 0f);

			if (data.franchiseID == DataManager.Instance.CLUBFRANCHISEID)
			{
				clubNameLabel.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
			}
			else
			{
				clubNameLabel.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);
			}
		}
	}
}

/// <summary>
/// Plain data for one row; isShowMoreButton turns the row into the show-more button.
/// </summary>
public class FanSectionGlobalRankCellData
{
	public Privelia.ClubKit clubKit;

	public string franchiseName;
	public int franchiseReputation;
	public int franchiseReputationMax;
	public int franchiseReputationRank;

	public long activeManagers;

    public float wins;
    public float draws;
    public float totalFanScore;

	public int pos;

	public long franchiseID;

	public bool isNoDataLabel;
	public bool isShowMoreButton;
}
