/*
 * Shows a Unity Ads rewarded video and reports through a callback whether it was watched to the
 * end. The callback is held in a field until HandleShowResult receives the result.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHelper : Singleton<UnityAdsHelper>
{
    private Action<bool> callback;

    public void ShowRewardedAd(Action<bool> callback)
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
		    // Stored only when an ad is ready, so the result goes to the most recent request's
		    // callback.
		    this.callback = callback;
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            // With no ad ready nothing is shown and false is reported at once.
            callback(false);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        // Only Finished reports true; skipped and failed both report false.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                callback(true);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                callback(false);
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                callback(false);
                break;
        }
    }
}
