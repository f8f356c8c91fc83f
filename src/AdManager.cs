/*
 * Awake makes this component the shared Instance. ShowRewardedAd asks Unity Ads for the rewarded
 * placement and passes HandleShowResult as the callback. That callback is the only place that
 * changes saved coins, and only a finished view adds any.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows rewarded videos; a video watched to the end adds RewardCoins to the saved coins.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager Instance { get; set; }

    public float RewardCoins = 100;

    void Awake()
    {
        Instance = this;
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log("Rewarded video is not ready");
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // The sum is set in PlayerPrefs but not written to disk here; saving happens
                // later. Example: 250 saved plus the default 100 gives 350.
                PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins") + RewardCoins);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end; no reward");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown; no reward");
                break;
        }
    }
}
