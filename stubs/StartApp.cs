// Stand-in for the StartApp plug-in (StartApp), an ad service: loadAd loads one ad, and the back
// key shows it once.
using UnityEngine;

namespace StartApp
{
    public static class StartAppWrapper
    {
        private static bool isAdLoaded;

        public static void loadAd()
        {
            isAdLoaded = true;
        }

        /// <summary>Shows the loaded ad and answers true, or answers false when none is loaded.</summary>
        public static bool onBackPressed(string gameObjectName)
        {
            if (!isAdLoaded)
                return false;
            isAdLoaded = false;
            Debug.Log("[StartApp] ad shown");
            return true;
        }
    }
}
