using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Attribution events (AppsFlyer): the first purchase, the revenue, the tutorial's end. The build
/// carries no AppsFlyer SDK, so the events go to the debug log. Created on first use on a
/// persistent GameObject, like OffersManager.
/// </summary>
public class Trophy_Analytics : MonoBehaviour
{
    public static Trophy_Analytics Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "Trophy_Analytics";

                _instance = go.AddComponent<Trophy_Analytics>();

                if (_instance != null)
                    DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    static Trophy_Analytics _instance = null;

    /// <summary>
    /// Logs the event with its values (all strings, as AppsFlyer takes them).
    /// </summary>
    public void LogApsFlyerEvent(string eventName, Dictionary<string, string> eventValues)
    {
        JObject parameters = new JObject();
        if (eventValues != null)
        {
            foreach (KeyValuePair<string, string> pair in eventValues)
            {
                parameters[pair.Key] = pair.Value;
            }
        }
        AlreRix.Log("APPSFLYER EVENT", eventName, parameters.ToString(Newtonsoft.Json.Formatting.None));
    }
}
