/*
 * Loads a club's transfer history page by page and passes each response to
 * ClubTransfer_ScrollerController. Each enable requests from the current loadOffset.
 * LoadNextEntries advances the offset by entriesToLoad before requesting again, and OnEnable never
 * resets it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EnhancedUI.EnhancedScroller;
using Privelia;

public class ClubTransfer_Slide : Slide {
    public ClubTransfer_ScrollerController scrollerToFill;

    private int loadOffset = 0; //offset of the entries to fetch with the next API call
    public int entriesToLoad = 20;

    protected override void OnEnable() {
        base.OnEnable();
        LoadData();
    }

    private void LoadData() {
        ShowLoadingOverlay(true);
        Dictionary<string, string> data = new Dictionary<string, string>();

        data["club_id"] = PageManager.Instance.GetPageOptions().GetLong("club_id", 0).ToString();
        data["offset"] = loadOffset + string.Empty;
        // Requests one entry more than the page size. With 20, the calls are offset 0 with limit
        // 21, then offset 20 with limit 21.
        data["limit"] = entriesToLoad + 1 + string.Empty;
        APICallManager.Instance.Post(data, "club/get-history-transfers", OnDataSuccesful);
    }

    private void OnDataSuccesful(JObject data) {
        scrollerToFill.FillClubTransfers(data);
        HideLoadingOverlay();
    }

    public void LoadNextEntries() {
        loadOffset += entriesToLoad;
        LoadData();
    }
}
