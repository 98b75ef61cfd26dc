// Stand-in for the deltaDNA analytics SDK (DeltaDNA: DDNA, Engagement, ImageMessage): events are recorded nowhere; an engagement comes back empty (no campaign) unless the host or a test has set a campaign for its decision point, whose JSON it then carries.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DeltaDNA
{
    // Host / test hook: the campaigns the engagement service answers, by decision point.
    public static class DeltaDNAStandIn
    {
        internal static readonly Dictionary<string, string> Campaigns = new Dictionary<string, string>();

        // Sets the engagement JSON a decision point answers (null = no campaign).
        public static void SetCampaign(string decisionPoint, string json)
        {
            if (json == null)
            {
                Campaigns.Remove(decisionPoint);
            }
            else
            {
                Campaigns[decisionPoint] = json;
            }
        }

        // The JSON as the SDK hands it on: objects as dictionaries, arrays as lists.
        internal static object Plain(JToken token)
        {
            if (token is JObject)
            {
                return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
            }
            if (token is JArray)
            {
                return token.Select(Plain).ToList();
            }
            return ((JValue)token).Value;
        }
    }

    public class Engagement
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public Engagement(string decisionPoint)
        {
            DecisionPoint = decisionPoint;
            Flavour = "engagement";
            JSON = new Dictionary<string, object>();
        }

        public string DecisionPoint { get; private set; }

        public string Flavour { get; private set; }

        public int StatusCode { get; internal set; }

        public string Raw { get; internal set; }

        public Dictionary<string, object> JSON { get; internal set; }

        public Engagement AddParam(string key, object value)
        {
            parameters[key] = value;
            return this;
        }
    }

    public class ImageMessage
    {
        ImageMessage()
        {
        }

        public event Action OnDidReceiveResources;

        // Null when the engagement carries no image.
        public static ImageMessage Create(Engagement engagement)
        {
            if (engagement == null || engagement.JSON == null || !engagement.JSON.ContainsKey("image"))
            {
                return null;
            }
            return new ImageMessage();
        }

        public bool IsReady { get; private set; }

        // There is nothing to download: the message is ready at once.
        public void FetchResources()
        {
            IsReady = true;
            if (OnDidReceiveResources != null)
            {
                OnDidReceiveResources();
            }
        }

        // Nothing is drawn.
        public void Show()
        {
        }
    }

    public class DDNA
    {
        static readonly DDNA instance = new DDNA();

        public static DDNA Instance
        {
            get { return instance; }
        }

        public bool HasStarted { get; private set; }

        public void StartSDK(string userID = null)
        {
            HasStarted = true;
        }

        public void RecordEvent(string eventName, Dictionary<string, object> eventParams = null)
        {
        }

        // Answers at once (status 200) with the campaign set for the decision point, or with no
        // content when none is set.
        public void RequestEngagement(Engagement engagement, Action<Engagement> onCompleted, Action<Exception> onError = null)
        {
            string campaign;
            engagement.StatusCode = 200;
            engagement.Raw = DeltaDNAStandIn.Campaigns.TryGetValue(engagement.DecisionPoint, out campaign) ? campaign : "{}";
            engagement.JSON = (Dictionary<string, object>)DeltaDNAStandIn.Plain(JObject.Parse(engagement.Raw));
            if (onCompleted != null)
            {
                onCompleted(engagement);
            }
        }
    }
}
