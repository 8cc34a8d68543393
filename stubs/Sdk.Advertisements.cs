// Stands in for Unity Ads (UnityEngine.Advertisements): after Initialize every ad is ready, shows at once and ends as watched.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public interface IUnityAdsListener
    {
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        static readonly List<IUnityAdsListener> listeners = new List<IUnityAdsListener>();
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
            foreach (var l in listeners.ToArray())
            {
                if (result == ShowResult.Failed) { l.OnUnityAdsDidError("Unity Ads is not initialized"); continue; }
                l.OnUnityAdsDidStart(placementId);
                l.OnUnityAdsDidFinish(placementId, result);
            }
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
