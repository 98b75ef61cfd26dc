/*
 * Decides where training navigation lands. On enable it posts to training/get-next-training and,
 * based on the reply, opens either the training page or the training report page.
 */
using UnityEngine;
using I2.Loc;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class TrainingRedirect_Slide : Slide {

	public override string GetSlideName ()
	{
		return string.Empty;
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
        LoadData();
	}

	private void LoadData ()
	{
        ShowLoadingOverlay(true);
		Dictionary<string,string> postData = new Dictionary<string,string> ();
		APICallManager.Instance.Post (postData, "training/get-next-training", OnDataSuccess, null);
	}

	private void OnDataSuccess (JObject data)
	{
        HideLoadingOverlay();
        if (data != null && !JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            // Zero seconds opens the training page with the reply's skip_cost as an option. Any
            // other value opens the report with the whole reply as its data.
            if (data["data"]["seconds"].ToObject<int>() == 0)
            {
                int skipCost = data["data"]["skip_cost"].ToObject<int>();
                PageOptions options = new PageOptions();
                options.Add("skip_cost", skipCost);
                PageManager.Instance.ShowPage(PageState.Page_Training, options, false, 0);
            }
            //Report page
            else if (data["data"]["seconds"].ToObject<int>() != 0)
            {
                PageOptions options = new PageOptions();
                options.Data = data;
                PageManager.Instance.ShowPage(PageState.Page_Training_Report, options, false, 0);
            }
        }
        else {
            // A null reply, or one with an error key, still opens the report, but without the
            // response data.
            PageManager.Instance.ShowPage(PageState.Page_Training_Report, false, 0);
        }
	}
}
