/*
 * Holds the values DradevexMediationLayer reads: per-platform SDK IDs, analytics event names, the
 * lowercase SDK keys and one-digit type codes used to read mediation entries, and the fallback
 * JSON replies used when a request fails.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Security.Cryptography;

public class DradevexMediationLayerConstants {

	/// <summary>
	/// Awake passes this value to getSDKSAndInit as the application id.
	/// </summary>
	public static string APP_ID = string.Empty;

	//---Android-----
	public static string ANDROID_SDK_VUNGLE_APP_ID = string.Empty;
	
	/// <summary>
	/// These AdColony values are used by AdColony.Configure in InitSDKs and as the video and
	/// incentivized zones in DoShowAds.
	/// </summary>
	public static string ANDROID_SDK_ADCOLONY_APP_ID = string.Empty;
	public static string ANDROID_SDK_ADCOLONY_VIDEO_ID = string.Empty;
	public static string ANDROID_SDK_ADCOLONY_INCENTIVIZED_ID = "YOUR_ANDROID_ADCOLONY_ZONE_ID";
	
	public static string ANDROID_SDK_UNITYADS_APP_ID = "YOUR_ANDROID_UNITYADS_GAME_ID";
	
	/// <summary>
	/// Used as the DradevexAds banner and interstitial zones by DoShowAds, RefreshDradevexAd and
	/// DestroyBanners.
	/// </summary>
	public static string ANDROID_SDK_MOBUSIADS_BANNER_ZONE_ID = "0";
	public static string ANDROID_SDK_MOBUSIADS_INTERSTITIAL_ZONE_ID = "0";
	
	public static string ANDROID_SDK_ADMOB_BANNER = "YOUR_ANDROID_ADMOB_BANNER_UNIT_ID";
	public static string ANDROID_SDK_ADMOB_INTERSTITIAL = "YOUR_ANDROID_ADMOB_INTERSTITIAL_UNIT_ID";

	//---IOS----
	public static string IOS_SDK_VUNGLE_APP_ID = string.Empty;
	
	public static string IOS_SDK_ADCOLONY_APP_ID = string.Empty;
	public static string IOS_SDK_ADCOLONY_VIDEO_ID = string.Empty; 
	public static string IOS_SDK_ADCOLONY_INCENTIVIZED_ID = "YOUR_IOS_ADCOLONY_ZONE_ID";
	
	public static string IOS_SDK_UNITYADS_APP_ID = "YOUR_IOS_UNITYADS_GAME_ID";
	
	public static string IOS_SDK_MOBUSIADS_BANNER_ZONE_ID = "0";
	public static string IOS_SDK_MOBUSIADS_INTERSTITIAL_ZONE_ID = "0";

	public static string IOS_SDK_ADMOB_BANNER = "YOUR_IOS_ADMOB_BANNER_UNIT_ID";
	public static string IOS_SDK_ADMOB_INTERSTITIAL = "YOUR_IOS_ADMOB_INTERSTITIAL_UNIT_ID";

	//---System constants---
	public const string INCENTIVIZED_ADCOLONY_WATCHED = "INCENTIVIZED_ADCOLONY_WATCHED";
	public const string VIDEO_ADCOLONY_WATCHED = "VIDEO_ADCOLONY_WATCHED";
	public const string INCENTIVIZED_VUNGLE_WATCHED = "INCENTIVIZED_VUNGLE_WATCHED";
	public const string VIDEO_VUNGLE_WATCHED = "VIDEO_VUNGLE_WATCHED";
	public const string INCENTIVIZED_UNITYADS_WATCHED = "INCENTIVIZED_UNITYADS_WATCHED";
	public const string VIDEO_UNITYADS_WATCHED = "VIDEO_UNITYADS_WATCHED";
	
	/// <summary>
	/// These keys must stay lowercase because DoShowAds compares them with key.ToLower(). The
	/// DradevexAds source uses "dradevexads".
	/// </summary>
	public const string JSON_EMPTY = "empty";
	public const string JSON_AD_ADCOLONY = "adcolony";
	public const string JSON_AD_ADMOB = "admob";
	public const string JSON_AD_MOBUSIADS = "dradevexads";
	public const string JSON_AD_UNITYADS = "unityads";
	public const string JSON_AD_VUNLGE = "vungle";
	/// <summary>
	/// Type codes are the characters after the weight digit and are matched with Contains; in "50"
	/// the type "0" means banner.
	/// </summary>
	public const string TYPE_BANNER = "0";
	public const string TYPE_INTERSTITIAL = "1";
	public const string TYPE_INCENTIVIZED = "2";
	public const string TYPE_VIDEO = "3";
	public const int MOBUSIADS_ANDROID_BANNER_POSITON = 1;
	public const int MOBUSIADS_IOS_BANNER_POSITON = 1;

	public static string MEDIATION_APP_ID_TEST = "YOUR_TEST_APP_ID";
	public static string MEDIATION_ZONE_ID_TEST = "YOUR_TEST_ZONE_ID";
	//---Values for get mediation responses
	public const int MEDIATION_FAKE_INTERSTITIAL = 0; 
	public const int MEDIATION_FAKE_BANNER = 1;
	public const int MEDIATION_FAKE_VIDEO_INCENT = 2;
	public const int MEDIATION_FAKE_VIDEO = 3;

	//---Debug constants
	public const string PREFS_SESSIONS = "PREFS_SESSIONS";
	/// <summary>
	/// The fallback SDK list uses mixed-case names, which InitSDKs lowercases before matching.
	/// </summary>
	public const string MEDIATION_FAKE_SDKS ="{\"status\":\"ok\",\"data\":[\"UnityAds\",\"AdColony\",\"DradevexAds\",\"Vungle\",\"AdMob\"]}";
	public const string MEDIATION_FAKE_ADS_BANNER = "{\"status\":\"ok\",\"ads\":[{\"DradevexAds\":\"50\"},{\"AdMob\":\"50\"}]}";
	public const string MEDIATION_FAKE_ADS_INTERSTITIAL = "{\"status\":\"ok\",\"ads\":[{\"DradevexAds\":\"51\"},{\"AdMob\":\"51\"}]}";
	/// <summary>
	/// Weights 3, 4 and 3 add up to 10, so in the first pass sessions 1 to 3 try UnityAds, 4 to 7
	/// AdColony and 8 to 10 Vungle. If UnityAds is not ready at session 2, the running weight 7
	/// still covers 2, so AdColony is tried next.
	/// </summary>
	public const string MEDIATION_FAKE_ADS_VIDEO_INCENT = "{\"status\":\"ok\",\"ads\":[{\"UnityAds\":\"32\"},{\"AdColony\":\"42\"},{\"Vungle\":\"32\"}]}";
	public const string MEDIATION_FAKE_ADS_VIDEO = "{\"status\":\"ok\",\"ads\":[{\"UnityAds\":\"33\"},{\"AdColony\":\"43\"},{\"Vungle\":\"33\"}]}";
}
