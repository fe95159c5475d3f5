// Stand-in for the Google Mobile Ads plugin (GoogleMobileAd): a rewarded video, once loaded and
// shown, is printed and closes at once (OnRewardedVideoAdClosed). Showing one not loaded does nothing.
using System;

public static class GoogleMobileAd
{
	private static bool rewardedVideoLoaded;

	public static event Action OnRewardedVideoAdClosed;

	public static void LoadRewardedVideo()
	{
		rewardedVideoLoaded = true;
	}

	public static void ShowRewardedVideo()
	{
		if (!rewardedVideoLoaded)
		{
			UnityEngine.Debug.Log("GoogleMobileAd: no rewarded video loaded");
			return;
		}
		rewardedVideoLoaded = false;
		Console.Out.WriteLine("[ad] AdMob rewarded video");
		if (OnRewardedVideoAdClosed != null)
		{
			OnRewardedVideoAdClosed();
		}
	}
}
