/*
 * A lazily created singleton component that forwards rewarded-video and offerwall events from an
 * ad provider to game-side Action fields. Init records the provider. For IronSource, it also
 * initialises Trophy_IronSource with the user id and subscribes the private handlers, which
 * re-raise an event only when a listener is set. The availability checks query Trophy_IronSource
 * whichever provider was chosen, and ShowVideo does nothing for DeltaDNA.
 */
using UnityEngine;
using System;
using Privelia;

public class OffersManager : MonoBehaviour
{

    public enum Providers
    {
        DeltaDNA,
        IronSource
    }

    public enum Placement
    {
        delta
    }
    public Action<string, int> OnVideoRewarded = null;
    public Action OnVideoAvailabilityChanged = null;
    public Action<string, int> OnOfferwallRewarded = null;
    public Action OnOfferWallAvailabilityChanged = null;

    bool _videoOfferable = false;

    public string TransactionId = string.Empty;
    public bool VideoOfferable
    {
        get
        {
            return _videoOfferable;
        }
        set
        {
            // Raises OnVideoAvailabilityChanged only on a real change: setting true twice in a row
            // fires the event once.
            bool changed = _videoOfferable != value;
            _videoOfferable = value;
            if (changed && OnVideoAvailabilityChanged != null)
            {
                OnVideoAvailabilityChanged();
            }
        }
    }

    Providers _provider = Providers.IronSource;

    public static OffersManager Instance
    {
        get
        {

            // Created on first access as a new GameObject named OffersManager that is kept across
            // scene loads; later accesses return that same component.
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "OffersManager";

                _instance = go.AddComponent<OffersManager>();

                if (_instance != null)
                    DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    static OffersManager _instance = null;

    public void Init(Providers provider)
    {
        _provider = provider;
        if (Config.DEBUG) AlreRix.Log("OFFERS MANAGER INIT", provider);

        switch (provider)
        {
            case Providers.DeltaDNA:

                break;
            case Providers.IronSource:
                // The handlers are subscribed here with +=, so calling Init twice for IronSource
                // adds each handler twice and every event is then forwarded twice.
                Trophy_IronSource.Instance.Init("IRONSOURCE_APP_KEY_1", "IRONSOURCE_APP_KEY_2", DataManager.Instance.USERID.ToString());
                Trophy_IronSource.Instance.OnVideoRewarded += VideoRewarded;
                Trophy_IronSource.Instance.OnVideoAvailabilityChanged += VideoAvailabilityChanged;
                Trophy_IronSource.Instance.OnOfferwallAvailabilityChanged += OfferWallAvailabilityChanged;

                break;
        }
    }

    public bool IsVideoAvailable()
    {
        // The placement name is the enum member's ToString, the string "delta".
        return Trophy_IronSource.Instance.IsRewardedVideoAvailableAndNotCapped(Placement.delta.ToString());
    }

    public void ShowVideo()
    {
        switch (_provider)
        {
            case Providers.IronSource:
                Trophy_IronSource.Instance.ShowVideo(Placement.delta.ToString());
                break;
            case Providers.DeltaDNA:

                break;
        }
    }

    public bool IsOfferwallAvailable()
    {
        return Trophy_IronSource.Instance.OfferwallAvailable;
    }

    private void VideoAvailabilityChanged(bool available)
    {
        // The bool argument is dropped; listeners that need the new state call IsVideoAvailable.
        if (OnVideoAvailabilityChanged != null)
        {
            OnVideoAvailabilityChanged();
        }
    }

    private void VideoRewarded(string point, int reward)
    {
        Debug.Log("OffersManager VideoRewarded");
        if (OnVideoRewarded != null)
        {
            OnVideoRewarded(point, reward);
            Debug.Log("OffersManager VideoRewarded WTF should be called");
        }
        else
        {
            Debug.Log("OffersManager VideoRewarded WTF");
        }
    }

    private void OfferWallAvailabilityChanged(bool available)
    {
        if (OnOfferWallAvailabilityChanged != null)
        {
            OnOfferWallAvailabilityChanged();
        }
    }

    /// <summary>
    /// Nothing subscribes this handler, so OnOfferwallRewarded is never raised.
    /// </summary>
    private void OfferwallRewarded(string point, int reward)
    {
        Debug.Log("OffersManager OfferwallRewarded");
        if (OnOfferwallRewarded != null)
        {
            OnOfferwallRewarded(point, reward);
        }
    }
}
