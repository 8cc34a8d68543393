// Stands in for Unity Ads (UnityEngine.Advertisements): after Initialize every ad is ready, shows at once and ends as watched.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
            Debug.Log("Ads: initialized " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("Ads: " + placementId + " " + result);
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
