/*
 * Page that requests the team's tactics when it starts and passes the player list and the parsed
 * tactics to the basic and advanced tactics slides.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Privelia;



public class Tactics_Page : TalbeTo
{
    [Header("Slide")]
    public Tactics_Slide tacticsSlide;
    public TacticsAdvanced_Slide tacticsAdvancedSlide;

    public override string GetPageName()
    {
        return I2.Loc.ScriptLocalization.Get("Matches/Tactics/Tactics");
    }

    /// <summary>
    /// The loading overlay is shown before the request is posted, and the slide's animation
    /// preparation runs right after posting.
    /// </summary>
    void Start()
    {
        PageManager.ShowLoadingOverlay(true);
        LoadData();
        tacticsSlide.AnimationPreparation();
    }

    private void LoadData()
    {
        
        var filter = new Dictionary<string, string>();
        APICallManager.Instance.Post(filter, "tactics/get-tactics", OnDataSuccess);
    }

    /// <summary>
    /// A response without a data key is ignored. Both slides receive the same player list and the
    /// same Tactics instance, so changes one slide makes to them are seen by the other.
    /// </summary>
    private void OnDataSuccess(JObject data)
    {
        if (data["data"] != null)
        {
            List<MatchPlayer> players = MatchPlayer.PlayersFromToken(data["data"]["players"].ToObject<JArray>());
            TacticsStyle.Tactics tactics = TacticsStyle.TacticsFromToken(data["data"]["tactics"]);

            tacticsSlide.OnData(players, tactics);
            tacticsAdvancedSlide.OnData(players, tactics);
        }
    }
}
