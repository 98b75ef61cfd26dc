/*
 * Shows one fan-league standings row: rank, club name, reputation, wins, draws and points, a
 * reward chest icon chosen by rank, and the club's kit on a shirt. Its button opens the fan
 * section page for the stored club id, and the user's own club is named in yellow.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Privelia;

public class FanLeagueCellView : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
{
    // Content Stuff
    public TextMeshProUGUI positionLabel;
    public TextMeshProUGUI clubNameLabel;
    public TextMeshProUGUI aktiveMansLabel;
    public TextMeshProUGUI drawsLabel;
    public TextMeshProUGUI winsLabel;
    public TextMeshProUGUI totalFanScore;

    [Space]
    public MainButton buttonGoToClub;
    public GameObject goldTrophy;

    public PhotoShootRequester photoRequester;

    private long id;

    public void SetData(FanLeagueCellData data)
    {
        buttonGoToClub.ButtonClick = delegate { GoToClub(); };

        // Assigns id for use in linking to stats page.
        id = data.id;
        // Sets name fan score and rank for display
        positionLabel.text = data.rank + string.Empty;
        clubNameLabel.text = data.name;
        winsLabel.text = data.won + string.Empty;
        drawsLabel.text = data.draw + string.Empty;
        totalFanScore.text = data.points + string.Empty;

        // Reputation below 50 shows as "<50". For example, 37 gives "<50" and 50 gives "50".
        if (data.reputation < 50)
        {
            aktiveMansLabel.text = "<50";
        }
        else
        {
            aktiveMansLabel.text = data.reputation + string.Empty;
        }

        // Views are recycled, so the color is reset to white before SetBGColor; without this, a
        // row that was yellow would stay yellow.
        clubNameLabel.color = ColorSwatches.GetTextColor(TextColorPresets.DEFAULT_WHITE);

        // Checks if player team and displays the name in yellow
        SetBGColor(data.rank, data.id, data.thisSeasonsGoal);

        SetGiftImage(data.rank);

        photoRequester.SetTexture(data.kitForTshirt, true);
    }

    private void SetBGColor(int position, long franchiseId, int goalCutOff)
    {
        if (franchiseId == DataManager.Instance.CLUBFRANCHISEID)
        {
            clubNameLabel.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
        }
    }

    /// <summary>
    /// Picks the chest sprite by rank: ranks 1 to 3 use chests[3], ranks 4 to 10 use chests[2], and
    /// ranks above 10 use chests[1]. A rank of 0 or less also takes the first branch. The trophy
    /// object is activated before the sprite is chosen.
    /// </summary>
    private void SetGiftImage(int position)
    {
        goldTrophy.SetActive(true);

        if (position <= 3)
        {
            goldTrophy.GetComponent<Image>().sprite = ConfigManager.Instance.iconsConfig.chests[3];
        }
        else if (position >= 4 && position <= 10)
        {
            goldTrophy.GetComponent<Image>().sprite = ConfigManager.Instance.iconsConfig.chests[2];
        }
        else
        {
            goldTrophy.GetComponent<Image>().sprite = ConfigManager.Instance.iconsConfig.chests[1];
        }
    }

    /// <summary>
    /// Shows the trophy object only for rank 1.
    /// </summary>
    private void SetTrophy(int position)
    {
        if (position == 1)
        {
            goldTrophy.SetActive(true);
        }
        else
        {
            goldTrophy.SetActive(false);
        }
    }

    // Routes to the users club page from their fan league.
    private void GoToClub()
    {
        // The id sent is the one stored by the most recent SetData, passed under the key
        // franchise_id.
        PageManager.Instance.ShowPage(PageState.Page_FanSection, PageOptions.GetInstance("franchise_id", id), true);
    }
}
