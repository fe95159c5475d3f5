// Stand-in for the AdMob plugin (namespace admob): banners and interstitials are printed.
// An interstitial is shown once loaded, then has to be loaded again.
using System;

namespace admob
{
	public delegate void AdmobEventHandler(string eventName, string msg);

	public class Admob
	{
		private static Admob instance;
		private bool interstitialLoaded;

		public event AdmobEventHandler bannerEventHandler;

		public static Admob Instance()
		{
			if (instance == null)
			{
				instance = new Admob();
			}
			return instance;
		}

		public void initAdmob(string bannerID, string fullID)
		{
		}

		public void showBannerRelative(AdSize size, int position, int marginY, string instanceName)
		{
			Console.Out.WriteLine("[ad] AdMob banner " + instanceName + " (" + size.name + ", position " + position + ")");
			if (bannerEventHandler != null)
			{
				bannerEventHandler("onAdLoaded", instanceName);
			}
		}

		public void loadInterstitial()
		{
			// Loading succeeds at once in this stub, while the plugin itself fetches the ad over
			// the network and reports it ready only later.
			interstitialLoaded = true;
		}

		public void showInterstitial()
		{
			if (!interstitialLoaded)
			{
				return;
			}
			interstitialLoaded = false;
			Console.Out.WriteLine("[ad] AdMob full-screen ad");
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize("banner");

		public readonly string name;

		private AdSize(string name)
		{
			this.name = name;
		}
	}

	public static class AdPosition
	{
		public const int BOTTOM_CENTER = 5;
	}
}
