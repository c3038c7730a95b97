using System;
using UnityEngine;
using UnityEngine.Advertisements;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Interstitial and rewarded video ads. It sits on the DataManager object, so it is kept across scenes.
/// </summary>
public class tiUnityAds : MonoBehaviour
{
    public static tiUnityAds instance;

    // Seconds that must pass after an interstitial before the next, and after a reward before the next.
    const double adInterval = 180;
    const double rewardInterval = 300;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows an interstitial unless no-ads was bought or the last one is too recent, and tells whether
    /// it was shown.
    /// </summary>
    public bool show()
    {
        if (ObscuredPrefs.GetBool("noads") || secondsSince("adLastTime") < adInterval || !Advertisement.IsReady("video"))
        {
            return false;
        }
        Advertisement.Show("video");
        ObscuredPrefs.SetString("adLastTime", DateTime.Now.ToString());
        return true;
    }

    public bool checkRewardTime()
    {
        return secondsSince("rewardLastTime") >= rewardInterval;
    }

    public void showRewardAd()
    {
        if (!Advertisement.IsReady("rewardedVideo"))
        {
            return;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = rewardResult;
        Advertisement.Show("rewardedVideo", options);
    }

    /// <summary>
    /// Only an ad watched to the end gives the reward; a skipped or failed one gives nothing.
    /// </summary>
    void rewardResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            ObscuredPrefs.SetString("rewardLastTime", DateTime.Now.ToString());
            HudBottommenu.instance.adRewardDone();
        }
    }

    double secondsSince(string key)
    {
        // FirstInit writes both times with DateTime.Now.ToString().
        return (DateTime.Now - DateTime.Parse(ObscuredPrefs.GetString(key))).TotalSeconds;
    }
}
