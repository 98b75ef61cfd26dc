using System;
using UnityEngine;

/// <summary>
/// Wraps the ironSource ads SDK: rewarded videos and the offerwall. Listeners learn of a reward
/// and of changes in what can be shown through the On... callbacks. Created on first use on a
/// persistent GameObject, like OffersManager.
/// </summary>
public class Trophy_IronSource : MonoBehaviour
{
    /// <summary>Reward name and amount of a watched video.</summary>
    public Action<string, int> OnVideoRewarded = null;
    public Action<bool> OnVideoAvailabilityChanged = null;
    public Action<bool> OnOfferwallAvailabilityChanged = null;

    bool _initialized = false;
    bool _offerwallAvailable = false;

    public static Trophy_IronSource Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "Trophy_IronSource";

                _instance = go.AddComponent<Trophy_IronSource>();

                if (_instance != null)
                    DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    static Trophy_IronSource _instance = null;

    public bool OfferwallAvailable
    {
        get
        {
            return _offerwallAvailable;
        }
    }

    /// <summary>
    /// Starts the SDK once, with the Android app key (or the iOS one on iOS) and the user id, and
    /// starts listening to its events. Later calls do nothing.
    /// </summary>
    public void Init(string androidAppKey, string iosAppKey, string userId)
    {
        if (_initialized)
        {
            return;
        }
        _initialized = true;

#if UNITY_IOS
        string appKey = iosAppKey;
#else
        string appKey = androidAppKey;
#endif
        AlreRix.Log("IRONSOURCE INIT", appKey, userId);

        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChanged;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewarded;
        IronSourceEvents.onRewardedVideoAdOpenedEvent += Privelia.DeltaDNA_Events.VideoStartEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += Privelia.DeltaDNA_Events.VideoFinishedEvent;
        IronSourceEvents.onOfferwallAvailableEvent += OfferwallAvailabilityChanged;

        IronSource.Agent.setUserId(userId);
        IronSource.Agent.init(appKey);
    }

    public bool IsRewardedVideoAvailableAndNotCapped(string placement)
    {
        return IronSource.Agent.isRewardedVideoAvailable() && !IronSource.Agent.isRewardedVideoPlacementCapped(placement);
    }

    /// <summary>
    /// Shows a rewarded video for the placement if one can be shown; the reward arrives later
    /// through OnVideoRewarded.
    /// </summary>
    public void ShowVideo(string placement)
    {
        if (!IsRewardedVideoAvailableAndNotCapped(placement))
        {
            AlreRix.Log("IRONSOURCE no video to show", placement);
            return;
        }
        IronSource.Agent.showRewardedVideo(placement);
    }

    public void ShowOfferwall()
    {
        if (!IronSource.Agent.isOfferwallAvailable())
        {
            AlreRix.Log("IRONSOURCE no offerwall to show");
            return;
        }
        IronSource.Agent.showOfferwall();
    }

    private void RewardedVideoAvailabilityChanged(bool available)
    {
        AlreRix.Log("IRONSOURCE video available", available);
        if (OnVideoAvailabilityChanged != null)
        {
            OnVideoAvailabilityChanged(available);
        }
    }

    private void RewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        if (OnVideoRewarded != null)
        {
            OnVideoRewarded(placement.getRewardName(), placement.getRewardAmount());
        }
    }

    private void OfferwallAvailabilityChanged(bool available)
    {
        _offerwallAvailable = available;
        if (OnOfferwallAvailabilityChanged != null)
        {
            OnOfferwallAvailabilityChanged(available);
        }
    }
}
