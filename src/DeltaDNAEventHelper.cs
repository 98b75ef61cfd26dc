/*
 * Builds tutorial-progress analytics events as JSON and posts them to the
 * "public/send-delta-event" endpoint. The tutorial overloads fill a parameter object, and
 * SendEventPublic wraps it with the event name and the user.
 */
using System;
using UnityEngine;
using Newtonsoft.Json.Linq;
/// <summary>
/// Delta D N A event helper.
/// Exposes just this project UNIQUE methods of sending delta events over to the dashboard
/// </summary>
public class DeltaDNAEventHelper
{
	public static void SendTutorialEvent(string token, string userid, int part, int step, int substep, int version)
	{
		// Passes an empty extra, so "typeThing" is sent as "".
		SendTutorialEvent(token, userid, part, step, substep, string.Empty, version );
	}

	public static void SendTutorialEvent(string token, string userid, int part, int step, int substep, string extra, int version)
	{
		JObject obj = new JObject();
		obj.Add("token", token);
		// Numbers go out as strings. Concatenating with string.Empty also turns a null extra into
		// "".
		obj.Add("tutorialPart", part + string.Empty);
		obj.Add("tutorialStep", step + string.Empty);
		obj.Add("tutorialSubstep", substep + string.Empty);
		obj.Add("tutorialVersion", version + string.Empty);
		obj.Add("typeThing", extra + string.Empty);
		DeltaDNAEventHelper.SendEventPublic("tutorialStep2", userid, obj);
	}

	public static void SendEventPublic(string eventname, string userid, Newtonsoft.Json.Linq.JObject param)
	{
		
		Newtonsoft.Json.Linq.JObject alldata = new JObject();
		
		alldata["name"] = eventname;
		alldata["params"] = param;
		// A null or empty user id leaves "user_id" out entirely.
		if (!System.String.IsNullOrEmpty(userid))
		{
			alldata["user_id"] = userid;
		}
		if (Config.DEBUG)
		{
			alldata["use_dev_key"] = "1";
		}
		
		
		UnityEngine.Debug.Log("SEND DELTA EVENT " + alldata);
		// With null callbacks, nothing handles the response or an error.
		APICallManager.Instance.PostSilent(alldata,
		                         "public/send-delta-event",
		                         (Action<JObject>)null,
		                         (Action<string>)null);

	}

}
