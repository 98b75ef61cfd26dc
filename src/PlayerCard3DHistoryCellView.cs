using EnhancedUI.EnhancedScroller;
using Privelia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the 3D card's history list: the season, the club, the season's matches, goals,
/// assists and average rating, and the transfer fee when the player moved that season.
/// </summary>
public class PlayerCard3DHistoryCellView : EnhancedScrollerCellView
{
    public TextMeshProUGUI seasonLabel;
    public TextMeshProUGUI clubLabel;
    public TextMeshProUGUI matchesLabel;
    public TextMeshProUGUI goalsLabel;
    public TextMeshProUGUI assistsLabel;
    public TextMeshProUGUI ratingLabel;
    public TextMeshProUGUI transferPriceLabel;
    public Image backGroundShade;

    /// <summary>
    /// The club name comes from the entry's club when sent, else from club_name. The rating shows
    /// with one decimal, or "-" for a season without matches.
    /// </summary>
    public void SetData(PlayerTransfer entry, int index)
    {
        seasonLabel.text = entry.season + string.Empty;

        string clubName = entry.club != null && !string.IsNullOrEmpty(entry.club.nameMed) ? entry.club.nameMed : entry.clubName;
        clubLabel.text = clubName ?? string.Empty;

        matchesLabel.text = entry.matches + string.Empty;
        goalsLabel.text = entry.goals + string.Empty;
        assistsLabel.text = entry.assists + string.Empty;
        ratingLabel.text = entry.matches > 0 ? entry.avg_rating.ToString("0.0") : "-";

        transferPriceLabel.gameObject.SetActive(entry.transfer_price > 0);
        transferPriceLabel.text = "<sprite=3>" + UtilityFunctions.CashToString(entry.transfer_price);

        Color shade = ConfigManager.Instance.colorConfig.rowShadeUsed;
        backGroundShade.color = index % 2 == 1 ? shade : new Color(shade.r, shade.g, shade.b, 0f);
    }
}
