/*
 * Loads a match's pre-match information and routes it. Pre-match data goes to the single prematch
 * slide, and a response carrying match data sends the player to the match center page. Start reads
 * matchId from the page options. It uses the options' Data directly when present, and otherwise
 * posts match_id to match/get-match-info with OnGetMatchSuccess as the callback.
 */
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class PreMatch_Page : TalbeTo
{
    [Header("Slide")]
    public PreMatch_Slide prematchSlide;

    /// <summary>
    /// Taken from the page options, or 0 when the option is missing.
    /// </summary>
    long _matchId;
    public override string GetPageName()
    {
        return I2.Loc.ScriptLocalization.Get("Matches/Prematch");
    }

    public override Slide GetSlide(string name)
    {
        // Only PREMATCH maps to a slide; any other parsed value returns null.
        var slides = UtilityFunctions.EnumUtils.Parse<Slides>(name).Value;

        switch (slides)
        {
            case Slides.PREMATCH:
                return prematchSlide;
        }

        return null;
    }

    IEnumerator Start()
    {
        PageOptions opts = PageManager.Instance.GetPageOptions();
        _matchId = opts.GetLong("matchId", 0L);
        if(opts.Data != null)
        {
            // Waits one frame before handling data already supplied in the options.
            yield return null;
            OnGetMatchSuccess(opts.Data);
        }
        else
        {
            GetData();
        }
    }

    void GetData()
    {
        // Shown until OnGetMatchSuccess runs, which hides it.
        PageManager.ShowLoadingOverlay(true);

        var postData = new System.Collections.Generic.Dictionary<string, string>()
        {
            {"match_id", _matchId + string.Empty},
        };

        APICallManager.Instance.Post(postData, "match/get-match-info", OnGetMatchSuccess, null);
    }

    void OnGetMatchSuccess(JObject jObject)
    {
        if (JsonUtilityFunctions.CheckIfJTokenExists(jObject["data"]))
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(jObject["data"]["prematch"]))
            {
                try
                {
                    // Errors thrown while filling the slide are caught and logged only when
                    // Config.DEBUG is set.
                    if (prematchSlide != null)
                    {
                        prematchSlide.gameObject .SetActive(true);
                        prematchSlide.OnData(jObject, _matchId);
                    }
                }
                catch (System.Exception e)
                {
                    if(Config.DEBUG)
                    {
                        Debug.LogError("prematch error " + e.StackTrace);
                    }
                }
            }
            
            // Checked even after the slide was filled, so a response with match data always
            // switches to the match center.
            if (JsonUtilityFunctions.CheckIfJTokenExists(jObject["data"]["match"]))
            {
                var match = jObject["data"]["match"];
                if (Config.DEBUG)
                {
                    Debug.Log(match);
                }
                PageManager.Instance.ShowPage(PageState.Page_MatchCenter, PageOptions.GetInstance("matchId", _matchId), false, 0);
            }
        }

        // Runs on every success callback, including when neither prematch nor match is present.
        PageManager.HideLoadingOverlay();
    }

    public enum Slides
    {
        PREMATCH
    }
}
