/*
 * Builds the Champions League knockout view from JSON stored in the page options under CL_Data.
 * Shortly after the slide is enabled, SetupPage checks whether the cup has been drawn. If it has,
 * SetupPage renders a shirt for every club in the eight groups, sets up the scroller and fills its
 * five scroll rects: the group stage first, then four knockout rounds. If it has not, it shows the
 * error label. Rendered shirts are kept per franchise in renderedShirts, so each franchise takes
 * one render farm slot.
 */
using Newtonsoft.Json.Linq;
using Privelia;
using static Privelia.Match;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChampionsLeagueKnockOut_Slide : Slide
{
    public KnockOutScroller knockOutScroller;
    public TMPro.TextMeshProUGUI errorLabel;
    public PhotoShootRequester[] renderFarm;
    /// <summary>
    /// Next free slot in renderFarm. It only grows, so renderFarm needs one entry per distinct
    /// franchise: up to 32 from eight groups of four.
    /// </summary>
    private int renderShirtIndexer;
    public Dictionary<long, RawImage> renderedShirts = new Dictionary<long, RawImage>();

    public override string GetSlideName()
    {
        return string.Empty;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Invoke finds the method by its name, so renaming LoadData breaks this call without a
        // compile error. The call runs a tenth of a second after enabling.
        Invoke("LoadData", 0.1f);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    private void LoadData()
    {
        SetupPage(PageManager.Instance.GetPageOptions().GetObject("CL_Data", null) as JToken);
    }

    private void SetupPage(JToken data)
    {
        if (data["data"]["cup_drawn"].ToObject<bool>())
        {
            // Counts rounds back from the last scroll rect: with five scroll rects and
            // club_last_round 2, currentRoundClub is 3.
            knockOutScroller.currentRoundClub = knockOutScroller.divisionScrollRects.Length - data["data"]["club_last_round"].ToObject<int>();
            FindFranchises(data);
            knockOutScroller.SetupScroller();
            knockOutScroller.divisionScrollRects[0].GetComponent<CLMatchScrollerController>().FillGroupData(data, 0);
            // Round keys 4 down to 1 go to scroll rects 1 to 4, and the last argument halves at
            // each step: 8, 4, 2, 1.
            knockOutScroller.divisionScrollRects[1].GetComponent<CLMatchScrollerController>().FillData(data["data"]["knockout"]["knockout_rounds_info"], "4", 1, 8);
            knockOutScroller.divisionScrollRects[2].GetComponent<CLMatchScrollerController>().FillData(data["data"]["knockout"]["knockout_rounds_info"], "3", 2, 4);
            knockOutScroller.divisionScrollRects[3].GetComponent<CLMatchScrollerController>().FillData(data["data"]["knockout"]["knockout_rounds_info"], "2", 3, 2);
            knockOutScroller.divisionScrollRects[4].GetComponent<CLMatchScrollerController>().FillData(data["data"]["knockout"]["knockout_rounds_info"], "1", 4, 1);
        }
        else
        {
            errorLabel.gameObject.SetActive(true);
        }   
        // Runs whether or not the cup was drawn, so the overlay is cleared in both cases.
        PageManager.HideLoadingOverlay();
    }

    private void FindFranchises(JToken data)
    {
        JToken[] _groupTokens = new JToken[8]
        {
            data["data"]["all_groups_standings"]["A"],
            data["data"]["all_groups_standings"]["B"],
            data["data"]["all_groups_standings"]["C"],
            data["data"]["all_groups_standings"]["D"],
            data["data"]["all_groups_standings"]["E"],
            data["data"]["all_groups_standings"]["F"],
            data["data"]["all_groups_standings"]["G"],
            data["data"]["all_groups_standings"]["H"]
        };
        for (int i = 0; i < _groupTokens.Length; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                Club club = Club.ClubFromToken(_groupTokens[i]["clubs"][j]);
                // Clubs seen before are skipped inside RenderShirt, so a franchise that appears
                // twice keeps its first slot.
                RenderShirt(club.franchiseId, club.kit);
            }
        }
    }

    public void RenderShirt(long franchiseID, ClubKit clubKit)
    {
        if (!renderedShirts.ContainsKey(franchiseID))
        {
            renderFarm[renderShirtIndexer].SetTexture(clubKit, true);
            renderedShirts.Add(franchiseID, renderFarm[renderShirtIndexer].rawImage);
            renderShirtIndexer++;
        }
    }
}
