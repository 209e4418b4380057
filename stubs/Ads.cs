//---Stand-ins for the ad and analytics SDKs (Unity Ads, AdColony, AdMob, Flurry): they log what they are
//---asked and answer through the callbacks that the scripts set. No ad network is reached.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported = true;
		private static bool initialized;

		public static void Initialize(string appId, bool testMode)
		{
			Debug.Log("UnityAds initialized " + appId);
			initialized = true;
		}

		public static bool IsReady()
		{
			// True from Initialize on, with no ad loading, unlike Unity Ads, where readiness waits
			// for an ad to load.
			return initialized;
		}

		//---A shown video plays to its end
		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("UnityAds video " + zoneId);
			// The callback runs before Show returns, whereas Unity Ads calls it only after the
			// player closes the ad.
			options.resultCallback(ShowResult.Finished);
		}
	}
}

public static class AdColony
{
	public static Action<bool> OnVideoFinished;
	public static Action<bool, string, int> OnV4VCResult;
	public static Action<bool, string> OnAdAvailabilityChange;
	private static readonly List<string> zones = new List<string>();

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		Debug.Log("AdColony configured " + appId);
		zones.AddRange(zoneIds);
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return !string.IsNullOrEmpty(zoneId) && zones.Contains(zoneId);
	}

	public static void ShowVideoAd(string zoneId)
	{
		Debug.Log("AdColony video " + zoneId);
		OnVideoFinished(true);
	}

	public static void ShowV4VC(bool popup, string zoneId)
	{
		Debug.Log("AdColony rewarded video " + zoneId);
		OnV4VCResult(true, zoneId, 1);
	}
}

public class AdMobAds
{
	public static AdMobAds instance = new AdMobAds();
	public bool ads_interstitial_available_AdMob;

	public void loadInterstitial(string unitId)
	{
		Debug.Log("AdMob interstitial loaded " + unitId);
		ads_interstitial_available_AdMob = true;
	}

	public void showInterstitial()
	{
		Debug.Log("AdMob interstitial shown");
		ads_interstitial_available_AdMob = false;
	}

	public void loadBanner(string unitId)
	{
		Debug.Log("AdMob banner shown " + unitId);
	}

	public void hideBanner()
	{
		Debug.Log("AdMob banner hidden");
	}
}

public static class FlurryManager
{
	public static void SendFlurryEventUnity(string eventName)
	{
		Debug.Log("Flurry event " + eventName);
	}
}
