/*
 * Copies the world, country and league rank texts from the parent LadderMatch_Slide onto rank
 * buttons, and shows the club name from DataManager.
 */
using UnityEngine;

using TMPro;

public class LadderMatch_RanksLoader : MonoBehaviour
{
    public MainButton worldRank;
    public MainButton countryRank;
    public MainButton clubRank;
    public MainButton leagueRank;

    public TextMeshProUGUI clubNameLabel;

    public void SetRanksData()
    {
        // Each line looks up the parent slide again; without one, the lookup returns null and the
        // field access throws.
        worldRank.SetLabel(GetComponentInParent<LadderMatch_Slide>().worldRankValue.text);

        countryRank.SetLabel(GetComponentInParent<LadderMatch_Slide>().countryRankValue.text);

        leagueRank.SetLabel(GetComponentInParent<LadderMatch_Slide>().leagueLevelRankValue.text);

        clubNameLabel.text = DataManager.Instance.CLUBNAMEMED;
    }
}
