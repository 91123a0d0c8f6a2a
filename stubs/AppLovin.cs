// Stand-in for the AppLovin ad service: logs each call that loads or shows an ad; an interstitial is
// ready once preloaded, until shown. It pays and rewards nothing.
using UnityEngine;

public static class AppLovin
{
    static bool preloaded;
    public static void InitializeSdk() => Debug.Log("[AppLovin] InitializeSdk");
    public static void PreloadInterstitial()
    {
        preloaded = true;
        Debug.Log("[AppLovin] PreloadInterstitial");
    }
    public static bool HasPreloadedInterstitial() => preloaded;
    public static void ShowInterstitial()
    {
        preloaded = false;
        Debug.Log("[AppLovin] ShowInterstitial");
    }
}
