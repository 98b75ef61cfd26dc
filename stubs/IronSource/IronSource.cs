// Stand-in for the ironSource ads SDK (IronSource, IronSourceEvents): no ad is available unless the host sets a rewarded video; a shown video is watched to its end at once (opened, rewarded, closed events); the offerwall is never available.
using System;
using System.Collections.Generic;

// Host hook: whether the SDK holds a rewarded video to show.
public static class IronSourceStandIn
{
    public static bool VideoAvailable;
}

public class IronSource
{
    static readonly IronSource agent = new IronSource();

    public static IronSource Agent
    {
        get { return agent; }
    }

    public void init(string appKey)
    {
    }

    public void setUserId(string userId)
    {
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return IronSourceStandIn.VideoAvailable;
    }

    public bool isRewardedVideoPlacementCapped(string placementName)
    {
        // Always false in this stub, whereas the real SDK reports whether the placement has
        // reached its cap.
        return false;
    }

    /// <summary>
    /// The body is empty in this stub, whereas the real SDK shows the default placement's video and
    /// raises its events.
    /// </summary>
    public void showRewardedVideo()
    {
    }

    public void showRewardedVideo(string placementName)
    {
        if (IronSourceStandIn.VideoAvailable)
        {
            // The events fire at once with a fixed reward in this stub, whereas the real SDK
            // raises them later, as the ad plays and closes, with the reward configured for the
            // placement.
            IronSourceEvents.Watched(new IronSourcePlacement(placementName, "Virtual Item", 1));
        }
    }

    public bool isOfferwallAvailable()
    {
        return false;
    }

    public void showOfferwall()
    {
    }
}

public class IronSourcePlacement
{
    readonly string placementName;
    readonly string rewardName;
    readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public string getPlacementName()
    {
        return placementName;
    }

    public string getRewardName()
    {
        return rewardName;
    }

    public int getRewardAmount()
    {
        return rewardAmount;
    }
}

public class IronSourceError
{
    readonly int code;
    readonly string description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        code = errorCode;
        description = errorDescription;
    }

    public int getCode()
    {
        return code;
    }

    public string getDescription()
    {
        return description;
    }
}

public static class IronSourceEvents
{
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<bool> onOfferwallAvailableEvent;
    public static event Action onOfferwallClosedEvent;
    public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;

    internal static void Watched(IronSourcePlacement placement)
    {
        if (onRewardedVideoAdOpenedEvent != null)
        {
            onRewardedVideoAdOpenedEvent();
        }
        if (onRewardedVideoAdRewardedEvent != null)
        {
            onRewardedVideoAdRewardedEvent(placement);
        }
        if (onRewardedVideoAdClosedEvent != null)
        {
            onRewardedVideoAdClosedEvent();
        }
    }
}
