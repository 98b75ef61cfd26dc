using Newtonsoft.Json.Linq;
using Privelia;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cup bracket slide. It loads the national cup, fills one KnockOutScroller column per round
/// (each column a CupScheduleScrollerController) and keeps one rendered kit preview per club,
/// which the bracket's match cells (CupScheduleMatchCellView) copy onto their shirts.
/// </summary>
public class Cup_Schedule_Slide : Slide
{
    public KnockOutScroller knockOutScroller;

    /// <summary>
    /// Shown in place of the bracket when the cup has no rounds yet (not drawn).
    /// </summary>
    public TextMeshProUGUI errorLabel;

    /// <summary>
    /// Render slots for the kit previews, one per distinct club in the bracket.
    /// </summary>
    public PhotoShootRequester[] renderFarm;

    /// <summary>
    /// Rendered shirt per club id. Its texture can still be empty while the render runs, so
    /// the cells keep checking it.
    /// </summary>
    public Dictionary<long, RawImage> renderedShirts = new Dictionary<long, RawImage>();

    private int renderShirtIndexer;

    public override string GetSlideName()
    {
        return string.Empty;
    }

    protected override void OnShow()
    {
        ShowLoadingOverlay(true);
        // The national cup bracket comes from tournament/get-cup.
        APICallManager.Instance.Post(new Dictionary<string, string>(), "tournament/get-cup", OnDataSuccess);
    }

    /// <summary>
    /// data.rounds_info is keyed by rounds counted from the final ("1" the final, "2" the semi
    /// finals...), each round keyed by match index "0", "1"...; the columns run from the first round
    /// (key = column count, half as many matches per later round) to the final. data.club_last_round
    /// is the key of the club's latest round, so the board opens near that column.
    /// </summary>
    private void OnDataSuccess(JObject data)
    {
        JToken rounds = data["data"]["rounds_info"];
        if (JsonUtilityFunctions.CheckIfJTokenExists(rounds) && rounds.HasValues)
        {
            int columns = knockOutScroller.divisionScrollRects.Length;
            int clubLastRound = JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["club_last_round"]) ? data["data"]["club_last_round"].ToObject<int>() : columns;
            knockOutScroller.currentRoundClub = Mathf.Clamp(columns - clubLastRound, 0, columns - 1);
            // Kit previews are requested before the columns fill, so the cells find them cached.
            foreach (JProperty round in rounds.Children<JProperty>())
            {
                foreach (JProperty match in round.Value.Children<JProperty>())
                {
                    foreach (string side in new[] { "home_team_info", "away_team_info" })
                    {
                        if (match.Value[side] != null && match.Value[side].HasValues)
                        {
                            Club club = Club.ClubFromToken(match.Value[side]);
                            // The cells look shirts up by club id (CupScheduleScrollerController).
                            RenderShirt(club.id, club.kit);
                        }
                    }
                }
            }
            knockOutScroller.SetupScroller();
            for (int i = 0; i < columns; i++)
            {
                knockOutScroller.divisionScrollRects[i].GetComponent<CupScheduleScrollerController>().FillData(rounds, (columns - i).ToString(), 1 << (columns - i - 1));
            }
        }
        else
        {
            errorLabel.gameObject.SetActive(true);
        }
        HideLoadingOverlay();
    }

    /// <summary>
    /// Renders a club's kit once; a repeated id keeps its first preview. When every render
    /// slot is taken, the club is left without a cached shirt.
    /// </summary>
    public void RenderShirt(long clubId, ClubKit clubKit)
    {
        if (renderedShirts.ContainsKey(clubId) || renderFarm == null || renderShirtIndexer >= renderFarm.Length)
        {
            return;
        }

        renderFarm[renderShirtIndexer].SetTexture(clubKit, true);
        renderedShirts.Add(clubId, renderFarm[renderShirtIndexer].rawImage);
        renderShirtIndexer++;
    }
}
