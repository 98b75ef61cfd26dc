// Stand-in for the deltaDNA analytics SDK (DeltaDNA: DDNA, Engagement, ImageMessage): events are recorded nowhere and every engagement comes back empty, so no image message is ever made.
using System;
using System.Collections.Generic;

namespace DeltaDNA
{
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

        // Null when the engagement carries no image (always, with the stand-in's empty engagements).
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

        // Answers at once with an empty engagement (status 200, no content).
        public void RequestEngagement(Engagement engagement, Action<Engagement> onCompleted, Action<Exception> onError = null)
        {
            engagement.StatusCode = 200;
            engagement.Raw = "{}";
            engagement.JSON = new Dictionary<string, object>();
            if (onCompleted != null)
            {
                onCompleted(engagement);
            }
        }
    }
}
