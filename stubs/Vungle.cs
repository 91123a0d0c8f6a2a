// Stand-in for the Vungle ad service: logs each call that loads or plays an ad and raises its events;
// init reports back at the first loadAd, as the SDK does later; a placement becomes playable after
// loadAd and stops being so after playAd. It pays and rewards nothing.
using System;
using UnityEngine;

public class AdFinishedEventArgs
{
    public bool WasCallToActionClicked { get; set; }
    public bool IsCompletedView { get; set; }
}

public static class Vungle
{
    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string, bool> adPlayableEvent;
    public static event Action<string> onLogEvent;
    public static event Action onInitializeEvent;

    public static void init(string appId, string[] placements)
    {
        Debug.Log("[Vungle] init " + appId);
        initLog = "initialized with " + placements.Length + " placement(s)";
    }
    static string initLog;
    public static void loadAd(string placementId)
    {
        Debug.Log("[Vungle] loadAd " + placementId);
        if (initLog != null)
        {
            onInitializeEvent?.Invoke();
            onLogEvent?.Invoke(initLog);
            initLog = null;
        }
        adPlayableEvent?.Invoke(placementId, true);
    }
    public static void playAd(string placementId)
    {
        Debug.Log("[Vungle] playAd " + placementId);
        onAdStartedEvent?.Invoke(placementId);
        adPlayableEvent?.Invoke(placementId, false);
        onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs { IsCompletedView = true });
    }
}
