// Stands in for the AdMob and Chartboost ad plug-ins: nothing is shown, what they would show is logged.
using UnityEngine;

namespace admob
{
	public enum AdSize { Banner }

	public enum AdPosition { BOTTOM_CENTER }

	public class Admob
	{
		static Admob instance;

		public string banner;
		public bool interstitialReady;

		public static Admob Instance()
		{
			return instance ?? (instance = new Admob());
		}

		public void initAdmob(string pBannerId, string pInterstitialId)
		{
			Debug.Log("Admob init");
		}

		public void showBannerRelative(AdSize pSize, AdPosition pPosition, int pMarginY, string pName)
		{
			banner = pName;
			Debug.Log("Admob banner shown: " + pName);
		}

		public void removeBanner(string pName)
		{
			if (banner == pName)
			{
				banner = null;
			}
			Debug.Log("Admob banner removed: " + pName);
		}

		public void loadInterstitial()
		{
			// Ready at once with nothing fetched; the real plug-in must load an ad over the
			// network before one can be shown.
			interstitialReady = true;
		}

		public bool isInterstitialReady()
		{
			return interstitialReady;
		}

		public void showInterstitial()
		{
			interstitialReady = false;
			Debug.Log("Admob interstitial shown");
		}
	}
}

namespace ChartboostSDK
{
	public enum CBLocation { Default }

	public static class Chartboost
	{
		public static void showInterstitial(CBLocation pLocation)
		{
			Debug.Log("Chartboost interstitial shown: " + pLocation);
		}
	}
}
