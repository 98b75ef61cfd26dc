using System;
using System.Collections.Generic;
using DeltaDNA;
using Newtonsoft.Json.Linq;

/// <summary>
/// The game's analytics events and engagements. Events are sent as the game's own analytics
/// events through the server (DeltaDNAEventHelper, "public/send-delta-event"), with the user id.
/// </summary>
public static class Trophy_DeltaDNA
{
    /// <summary>
    /// The parameters of one event, by name.
    /// </summary>
    public class EventBuilder
    {
        private readonly JObject _params = new JObject();

        public EventBuilder AddParam(string key, object value)
        {
            _params[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            return this;
        }

        public JObject ToJObject()
        {
            return (JObject)_params.DeepClone();
        }
    }

    /// <summary>
    /// Sends the named event with its parameters. immediate is kept for the SDK's upload
    /// choice; the server receives each event as it is sent either way.
    /// </summary>
    public static void SendEvent(string eventName, EventBuilder eventParams, bool immediate)
    {
        JObject parameters = eventParams != null ? eventParams.ToJObject() : new JObject();
        AlreRix.Log("DDNA EVENT", eventName, parameters, immediate);
        DeltaDNAEventHelper.SendEventPublic(eventName, DataManager.Instance.USERID.ToString(), parameters);
    }

    /// <summary>
    /// A tutorial step reached, named as the game names it (e.g. "tut_youthPull"); the stray
    /// spaces some callers leave in the name are dropped.
    /// </summary>
    public static void SendTutEvent(string tutorialStep)
    {
        EventBuilder eventParams = new EventBuilder();
        eventParams.AddParam("tutorialStep", (tutorialStep ?? string.Empty).Trim());
        SendEvent("tutorial", eventParams, false);
    }

    /// <summary>
    /// Records that an engagement of this decision point was shown to the player.
    /// </summary>
    public static void LogEngagementDisplayed(string decisionPoint)
    {
        EventBuilder eventParams = new EventBuilder();
        eventParams.AddParam("decisionPoint", decisionPoint);
        SendEvent("engagementDisplayed", eventParams, false);
    }

    /// <summary>
    /// Asks the engagement service for the campaign of a decision point; onCompleted gets its
    /// answer, onError a failed request.
    /// </summary>
    public static void RequestEngagement(Engagement engagement, Action<Engagement> onCompleted, Action<Exception> onError)
    {
        AlreRix.Log("DDNA ENGAGE request", engagement != null ? engagement.DecisionPoint : null);
        DDNA.Instance.RequestEngagement(engagement, onCompleted, onError);
    }

    /// <summary>
    /// Claims the reward of the rewarded video the current engagement offered: the transaction
    /// is sent to the server once ("get/engagement"), then the video is no longer offered.
    /// </summary>
    public static void ClaimEngagement()
    {
        string transactionId = OffersManager.Instance.TransactionId;
        if (string.IsNullOrEmpty(transactionId))
        {
            AlreRix.Log("DDNA claim: no transaction to claim");
            return;
        }

        OffersManager.Instance.TransactionId = string.Empty;
        OffersManager.Instance.VideoOfferable = false;

        Dictionary<string, string> data = new Dictionary<string, string>();
        data["transaction_id"] = transactionId;
        APICallManager.Instance.Post(data, "get/engagement", (response) =>
        {
            AlreRix.Log("DDNA claim done", transactionId);
        }, (error) =>
        {
            AlreRix.LogError("DDNA claim failed", transactionId, error);
        });
    }
}
