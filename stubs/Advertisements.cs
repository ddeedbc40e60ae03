// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: once initialised an ad is
// always ready, and showing one is reported through the log.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static bool isInitialized;

        public static void Initialize(string appId)
        {
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static void Show()
        {
            Debug.Log("[Advertisement] video ad shown");
        }
    }
}
