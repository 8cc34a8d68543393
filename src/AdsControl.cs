using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsControl : MonoBehaviour
{
    public static AdsControl Instance;
    public string gameId;
    public bool testMode;
    // Taps and openings add to it; at 40 the caller asks for an interstitial, which restarts the count.
    public int indexAds;

    // The reward kinds by the index the callers pass, as sent with the "ads" event.
    static readonly string[] rewardTypes = { "rain", "high", "harvest", "x2offline", "speaker", "mission", "6", "air", "wheel", "decoration" };

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        if (!Advertisement.isInitialized)
            Advertisement.Initialize(gameId, testMode);
    }

    public void showAdsthuong()
    {
        indexAds = 0;
        // Buying "removeads" ends interstitials only; rewarded videos stay on offer.
        if (GameManager.Instance.dataConfig.buyFullAds || !Advertisement.IsReady("video"))
            return;
        Show("video", "interstitial", null);
    }

    public void showAdsRewarded(Action onRewarded, int type)
    {
        string name = type >= 0 && type < rewardTypes.Length ? rewardTypes[type] : type.ToString();
        if (!Advertisement.IsReady("rewardedVideo"))
        {
            GameManager.Instance.LogEvenAds("not_ready", name);
            GameManager.Instance.uIControl.ShowNoti(GameManager.Instance.uIControl.likeSpr, "No video available, try again later", 1);
            return;
        }
        Show("rewardedVideo", name, onRewarded);
    }

    private void Show(string placement, string type, Action onRewarded)
    {
        GameManager gm = GameManager.Instance;
        // While the ad covers the game, the pause it causes is not an absence (see OnApplicationPause).
        gm.ShowAds = true;
        Advertisement.Show(placement, new ShowOptions
        {
            resultCallback = result =>
            {
                gm.ShowAds = false;
                gm.LogEvenAds(result.ToString().ToLower(), type);
                if (result != ShowResult.Failed)
                    gm.listGroundData.countAds++;
                // The reward is given only for a video watched to the end.
                if (result == ShowResult.Finished && onRewarded != null)
                    onRewarded();
            }
        });
    }
}
