// Stand-in for the Unity Ads service (UnityEngine.Advertisements.Advertisement): logs each call that
// loads or shows an ad and is ready once initialized. It pays and rewards nothing.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;
        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("[Unity Ads] Initialize " + gameId);
        }
        public static bool IsReady() => initialized;
        public static void Show() => Debug.Log("[Unity Ads] Show interstitial");
    }
}
