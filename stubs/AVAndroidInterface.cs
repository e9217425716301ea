// Stand-in for AVAndroidInterface, the game's Android bridge to the market and the ad networks (AdColony, AdMob):
// each call prints what the device would do. No advert video is ever available unless a test sets AdColony.available.
using UnityEngine;

public static class AVAndroidInterface
{
	public static void RateGame (string title, string packageName)
	{
		Engine.Log ("Rate game: " + title + " (" + packageName + ")");
	}

	public static class HouseAds
	{
		public static void ShowAppLinkInMarketPlaceWithReferral (string link, string referrer, string slotId)
		{
			Engine.Log ("Market opened: " + link + " referral: " + referrer + " slot: " + slotId);
		}

		public static void ShowMoreGamesInMarketPlace ()
		{
			Engine.Log ("Market opened: more games");
		}
	}

	public static class AdColony
	{
		public static bool available;

		public static bool adAvailable () { return available; }

		public static void showVideoNoDialog ()
		{
			Engine.Log (available ? "AdColony: video advert shown" : "AdColony: no video advert");
		}
	}

	public class AVAdMobManager
	{
		public static AVAdMobManager Instance = new AVAdMobManager ();
		bool created;

		public void CreateAdMobInterstitials ()
		{
			created = true;
			Engine.Log ("AdMob: interstitials created");
		}

		public void ShowBanner () { Engine.Log ("AdMob: banner shown"); }

		public bool IsAdMobInterstitialReady () { return created; }

		public void ShowAbMobIntersitial () { Engine.Log ("AdMob: interstitial shown"); }
	}
}
