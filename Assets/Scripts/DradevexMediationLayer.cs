/*
 * Chooses and shows ads from several ad SDKs, driven by two server replies: a list of SDKs to set
 * up and, for each zone, a weighted list of ad sources. Awake keeps one persistent instance and
 * requests the SDK list; that reply, or a built-in fallback after a network error, leads InitSDKs
 * to configure each named SDK. GetMediation then loads a zone's list into adsTable. Show refuses
 * to run until both steps have succeeded, then uses a per-zone session counter in PlayerPrefs to
 * pick the first source able to show an ad.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using MiniJSON;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

public class DradevexMediationLayer : MonoBehaviour {

	//---System vars
	private const string TAG  = "DradevexMediationLayer:";
	/// <summary>
	/// Results reach callers only through these four delegates, each checked for null before it is
	/// invoked.
	/// </summary>
	public delegate void MediationSDKInit( bool initialized );
	public MediationSDKInit OnMediationSDKInit;
	public delegate void MediationAdsInit(bool initialized, string zone_id);
	public MediationAdsInit OnMediationAdsInit;
	public delegate void MediationAdsShow();
	public MediationAdsShow OnMediationAdsShow;
	public delegate void MediationVideoShowed( bool finish );
	public MediationVideoShowed OnMediationVideoShowed; 

	//---Web constants
	private string DRADEVEX_MEDIATION_URL = "http://apps.adservice.example/sdk/service.php";
	
	//---Response constants
	private const int RESPONSE_BANNER = 0;
	private const int RESPONSE_INTER = 1;
	private const int RESPONSE_VIDEO_INCENT = 2;
	private const int RESPONSE_VIDEO = 3;

	//---Debug variables
	private bool unityadsTesting = false;

	//---Flow variables
	private bool initializedSDKGang = false;
	/// <summary>
	/// Set only by a successful ParseMediationJSON and cleared by each GetMediation; Show needs it
	/// true.
	/// </summary>
	private bool initializedMediation = false;
	private bool loggable = false;
	/// <summary>
	/// The per-zone counter read by Show, cycling through 1 to 10 and compared by DoShowAds against
	/// the running weight.
	/// </summary>
	private int sessions = 0;
	/// <summary>
	/// Entries from the "ads" array: each is a dictionary from SDK name to a string whose first
	/// digit is a weight and whose remaining characters are the ad type.
	/// </summary>
	private List<object> adsTable = new List<object>();
	private List<object> sdksTable = new List<object>();

	//---Ads variables
	private string lastZoneID = string.Empty;
	private bool adsAvailableVungle = false;
	/// <summary>
	/// Set when an AdColony ad is shown so OnVideoFinished can ignore incentivized videos, whose
	/// result comes through OnV4VCResult.
	/// </summary>
	private bool adsIncentivizedAdColony = false;
	private bool adsIncentivizedVungle = false;
	public static DradevexMediationLayer instance = null;
	/// <summary>
	/// Selects which fallback ad list WaitForRequestGetMediation parses when the mediation request
	/// fails.
	/// </summary>
	private int fakeType = 0;

	void Awake () {
		//---Set Singleton
		if (instance == null)
		{
			// The first instance is kept; any later one destroys its own GameObject.
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
		// Starts the SDK request as soon as the object wakes, so Show cannot work before that
		// reply has been handled.
		getSDKSAndInit (DradevexMediationLayerConstants.APP_ID);
	}
	
	//---Init every advertising SDK was getted
	private void InitSDKs ()
	{
		// SDKs are configured only once; a repeat call skips the loop but still reports true to
		// OnMediationSDKInit.
		if ( !initializedSDKGang )
		{
			//---Call every sdk in order
			for ( int i = 0; i < sdksTable.Count; i++)
			{
				// Names are lowercased, so "AdColony" in the fallback list matches "adcolony".
				// Names matching no case, like "vungle", configure nothing but are still logged.
				string sdkName = sdksTable[i].ToString().ToLower();
				switch ( sdkName )
				{
				case "adcolony":
					AdColony.OnVideoFinished = OnVideoFinished;
					AdColony.OnV4VCResult = OnV4VCResult;
					AdColony.OnAdAvailabilityChange = AdAvailabilityChangeDelegate;
					AdColony.Configure ("version:1.0,store:google", DradevexMediationLayerConstants.ANDROID_SDK_ADCOLONY_APP_ID, DradevexMediationLayerConstants.ANDROID_SDK_ADCOLONY_VIDEO_ID, DradevexMediationLayerConstants.ANDROID_SDK_ADCOLONY_INCENTIVIZED_ID);
				break;

				case "vungle":
				break;

				case "unityads":
					if (Advertisement.isSupported) {
						Advertisement.Initialize(DradevexMediationLayerConstants.ANDROID_SDK_UNITYADS_APP_ID, unityadsTesting);
					}
				break;

				case "admob":
					RefreshAdMob();
				break;

				case "dradevexads":
					RefreshDradevexAd();
				break;
				}
				DebugLog(TAG + "SDK initialized " + sdksTable[i].ToString());
			}
			initializedSDKGang = true;
			DebugLog(TAG + " SDK Gang init successfully");
		}
		if ( OnMediationSDKInit != null )
			OnMediationSDKInit(initializedSDKGang);
	}

	//---Call webservice to get current SDKs
	public void getSDKSAndInit ( string app_ID)
	{	
		// Cleared first, so Show refuses to run until the new reply has been parsed and InitSDKs
		// has run.
		initializedSDKGang = false;
		WWWForm form = new WWWForm(); 
		form.AddField("getConfig","1");
		form.AddField("appId",app_ID);
		WWW www = new WWW(DRADEVEX_MEDIATION_URL,form);
		StartCoroutine( WaitForRequestGetSDKS( www ) );
	}

	private IEnumerator WaitForRequestGetSDKS( WWW www )
	{
		yield return www;
		// A network error falls back to the built-in SDK list, so the SDKs still get set up
		// without the server.
		if (www.error == null)
			ParseSDKJSON(www.text);
		else 
			ParseSDKJSON(DradevexMediationLayerConstants.MEDIATION_FAKE_SDKS);
	}

	private void ParseSDKJSON( string jsonString )
	{
		DebugLog(TAG + " " + jsonString);
		var loadJsonDict = Json.Deserialize( jsonString ) as Dictionary<string, object>;	
		string status = (string) loadJsonDict["status"];
		// Only an "ok" status with a non-empty data list reaches InitSDKs; otherwise
		// initializedSDKGang stays false.
		if( status.Equals("ok"))
		{
			sdksTable = (List<object>)  loadJsonDict["data"];
			if( sdksTable.Count > 0)
			{
				DebugLog(TAG + " SDKs initialization OK");
				InitSDKs();
			}else{
				DebugLog(TAG + " SDKs panel not configured");
			}
		}else{
			DebugLog(TAG + " SDKs initialization failed");
		}	
	}

	//---------------------------------------AdMob functions---------------------------------------
	private void RefreshAdMob ()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			// Preloads an interstitial so that a later AdMob interstitial entry in DoShowAds can
			// find one available.
			AdMobAds.instance.loadInterstitial(DradevexMediationLayerConstants.ANDROID_SDK_ADMOB_INTERSTITIAL);
		}
	}

	//---------------------------------------DradevexAds functions---------------------------------------
	private void RefreshDradevexAd ()
	{
		if( Application.platform == RuntimePlatform.Android)
		{
			DradevexAdSDK.LoadAd ( DradevexMediationLayerConstants.ANDROID_SDK_MOBUSIADS_INTERSTITIAL_ZONE_ID, 0);
		}
	}
	//---------------------------------------Call Mediation Webservice function---------------------------------------

	public void GetMediation ( string zoneId, int fake_type)
	{
		// Cleared here, so Show refuses until this zone's reply has been parsed.
		initializedMediation = false;
		lastZoneID = zoneId;
		fakeType = fake_type;
		WWWForm form = new WWWForm(); 
		form.AddField("mkt","MED_");
		form.AddField("id_zone",zoneId);
		WWW www = new WWW(DRADEVEX_MEDIATION_URL,form);
		StartCoroutine( WaitForRequestGetMediation( www ) );
	}

	private IEnumerator WaitForRequestGetMediation( WWW www )
	{		
		yield return www;
		//---If page got return all fine
		if (www.error == null)
			ParseMediationJSON(www.text);	
		else{
			// The fake type chooses the matching built-in ad list. A value that matches none of
			// the four parses nothing, and initializedMediation stays false.
			if (fakeType == DradevexMediationLayerConstants.MEDIATION_FAKE_BANNER){
				ParseMediationJSON(DradevexMediationLayerConstants.MEDIATION_FAKE_ADS_BANNER);
			}else if( fakeType == DradevexMediationLayerConstants.MEDIATION_FAKE_INTERSTITIAL){
				ParseMediationJSON(DradevexMediationLayerConstants.MEDIATION_FAKE_ADS_INTERSTITIAL);
			}else if( fakeType == DradevexMediationLayerConstants.MEDIATION_FAKE_VIDEO_INCENT){
				ParseMediationJSON(DradevexMediationLayerConstants.MEDIATION_FAKE_ADS_VIDEO_INCENT);
			}else if( fakeType == DradevexMediationLayerConstants.MEDIATION_FAKE_VIDEO){
				ParseMediationJSON(DradevexMediationLayerConstants.MEDIATION_FAKE_ADS_VIDEO);
			}
		}
	}

	//----------Mediation webservice response
	private void ParseMediationJSON( string jsonString )
	{
		DebugLog(TAG + " " + jsonString);
		var loadJsonDict = Json.Deserialize( jsonString ) as Dictionary<string, object>;	
		string status = (string) loadJsonDict["status"];
		//---If statis ok get response and fill data
		if( status.Equals("ok"))
		{
			// An empty ads array leaves initializedMediation false and does not fire
			// OnMediationAdsInit.
			adsTable = (List<object>)  loadJsonDict["ads"];
			//---Check if mediation zone is configured
			if( adsTable.Count > 0){				
				initializedMediation = true;				
				DebugLog(TAG + " Mediation configuration OK");
				if ( OnMediationAdsInit != null )
					OnMediationAdsInit(initializedMediation,lastZoneID);		
			}else{
				DebugLog(TAG + " Mediation panel not configured");
			}
			
		}else{
			DebugLog(TAG + " Mediation configuration failed");
		}	
	}

	//---------------------------------------Aux functions---------------------------------------
	public void SetLoggable ( bool loggable )
	{
		this.loggable = loggable;
	}

	public bool IsLoggable ()
	{
		return loggable;
	}

	public bool IsInitiliazed ()
	{
		return initializedSDKGang;
	}

	//---------------------------------------Ads show functions---------------------------------------

	public void DestroyBanners()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			AdMobAds.instance.hideBanner();
			if( Application.platform == RuntimePlatform.Android)
				DradevexAdSDK.HideBanner(DradevexMediationLayerConstants.ANDROID_SDK_MOBUSIADS_BANNER_ZONE_ID);
		}
	}

	public void Show ()
	{
		//---Check all conditions are ok
		if(!initializedSDKGang){
			DebugLog(TAG + " you MUST call GetSDKS(app_id) method first");
			return;
		}
		if(!initializedMediation){
			DebugLog(TAG + " you MUST call GetMediation(zone_id) method first");
			return;
		}
		//---User session on zone control
		sessions = PlayerPrefs.GetInt(DradevexMediationLayerConstants.PREFS_SESSIONS+"_"+lastZoneID, 0);
		if (sessions >= 10)
			sessions = 0;
		sessions++;
		PlayerPrefs.SetInt(DradevexMediationLayerConstants.PREFS_SESSIONS+"_"+lastZoneID, sessions);
		//---Loop for every ads sdk
		int percent = 0;
		bool showed = false;
		// Makes two passes over adsTable without resetting percent. A source passed over because
		// it was unavailable is therefore tried again in the second pass, with a higher running
		// weight.
		for( int adsRounds = 0; adsRounds < 2; adsRounds ++)
		{
			if (!showed)
			{	
				for( int i = 0; i < adsTable.Count; i ++)
				{
					if (!showed)
					{				
						Dictionary<string, object> dict = (Dictionary<string, object>) adsTable[i];
						foreach(KeyValuePair<string, object> pair in dict)
						{
							//---Check ad is possible to split, sometimes because of json could be returned empty and return ex: {"" : "11"} 
							if( pair.Value.ToString().Length >= 2){
								DebugLog(TAG +"SDK+Type " + pair.Key + " " + pair.Value);
								//---First one number indicates the weight of this ads SDK
								int currentPercent = int.Parse( pair.Value.ToString().Substring(0, 1));
								if( currentPercent == 0)
									currentPercent = 10;
								percent = percent + currentPercent;
								DebugLog(TAG +"Percent+Session " + percent + " " + sessions);
								//---Check if this sdk is the cookie lucky SDK 
								if( DoShowAds(percent, pair.Key, pair.Value))
								{
									DebugLog(TAG +"Ads showed " + pair.Key );
									showed = true;
									// This break leaves only the entry's dictionary loop; the
									// outer loops stop through the showed flag.
									break;
								}
							}else{
								DebugLog(TAG + " Skypping " + pair.Key );
							}
						}
					}
				}
			}
		}
		//---Refresh Ads SDKs
		RefreshAdMob();
		// The refreshes and OnMediationAdsShow run whether or not an ad was shown.
		RefreshDradevexAd();
		
		//---Ads showed!
		if( OnMediationAdsShow!= null)
			OnMediationAdsShow();
	}

	//---Call the Ads SDK method to show (may are 1 or 2 methods [banner,interstitial,incentive,video] )
	private bool DoShowAds( int percent, string key, object value)
	{
		// Drops the weight digit, so "51" gives type "1". Types are then matched with Contains.
		string adType = value.ToString().Substring(1,value.ToString().Length-1); 
		//---Check user session is lucky
		if( sessions <= percent)
		{
			//---Show Ad, as a cookie, if doesn't has the expeceted type try the next SDK
			switch( key.ToLower())
			{
				// An "empty" entry counts as shown without showing anything, which ends the search
				// for this session.
				case DradevexMediationLayerConstants.JSON_EMPTY:
					return true;

				case DradevexMediationLayerConstants.JSON_AD_ADCOLONY:
					string videoZone = DradevexMediationLayerConstants.ANDROID_SDK_ADCOLONY_VIDEO_ID;
					string incentiveZone = DradevexMediationLayerConstants.ANDROID_SDK_ADCOLONY_INCENTIVIZED_ID;
					// The video type is checked before the incentivized type, and each path shows
					// an ad only if AdColony reports one available for that zone.
					if( adType.Contains(DradevexMediationLayerConstants.TYPE_VIDEO) )
					{
						if( AdColony.IsVideoAvailable( videoZone))
						{
							adsIncentivizedAdColony = false;
							AdColony.ShowVideoAd( videoZone);
							return true;
						}
					}else if( adType.Contains(DradevexMediationLayerConstants.TYPE_INCENTIVIZED) )
					{
						if( AdColony.IsVideoAvailable( incentiveZone))
						{
							adsIncentivizedAdColony = true;
							AdColony.ShowV4VC(false, incentiveZone);
							return true;
						}
					}
					DebugLog(TAG + " AdColony not available");
				break;
				
				case DradevexMediationLayerConstants.JSON_AD_ADMOB:
					if (adType.Contains(DradevexMediationLayerConstants.TYPE_BANNER) )
					{
						// The banner is loaded and reported as shown without any availability
						// check.
						AdMobAds.instance.loadBanner(DradevexMediationLayerConstants.ANDROID_SDK_ADMOB_BANNER);
						return true;
					}
					else if (adType.Contains(DradevexMediationLayerConstants.TYPE_INTERSTITIAL) )
					{
						if( AdMobAds.instance.ads_interstitial_available_AdMob)
						{
							AdMobAds.instance.showInterstitial();
							return true;
						}
					}
					DebugLog(TAG + " AdMob not available");
				break;
				
				case DradevexMediationLayerConstants.JSON_AD_MOBUSIADS:
					string dradevexBannerZone =  DradevexMediationLayerConstants.ANDROID_SDK_MOBUSIADS_BANNER_ZONE_ID;
						string dradevexInterZone =  DradevexMediationLayerConstants.ANDROID_SDK_MOBUSIADS_INTERSTITIAL_ZONE_ID;
					// DradevexAds entries can succeed only on Android; on other platforms the
					// search moves on to the next entry.
					if (Application.platform == RuntimePlatform.Android && adType.Contains(DradevexMediationLayerConstants.TYPE_BANNER) )
					{
						DradevexAdSDK.LoadAd(dradevexBannerZone,DradevexMediationLayerConstants.MOBUSIADS_ANDROID_BANNER_POSITON);
						return true;
					}
					else if (Application.platform == RuntimePlatform.Android && adType.Contains(DradevexMediationLayerConstants.TYPE_INTERSTITIAL) )
					{
						DradevexAdSDK.showDradevexAd(dradevexInterZone);
						return true;
					}
					DebugLog(TAG + " DradevexAds not available");
				break;
				
				case DradevexMediationLayerConstants.JSON_AD_UNITYADS:
					if( adType.Contains(DradevexMediationLayerConstants.TYPE_VIDEO) )
					{
						if( Advertisement.IsReady())
						{
							Advertisement.Show("defaultZone", new ShowOptions {
								resultCallback = result => {
								switch(result)
								{
									// Only a finished non-incentivized video sends an analytics
									// event; no result goes to OnMediationVideoShowed.
									case ShowResult.Finished : FlurryManager.SendFlurryEventUnity(DradevexMediationLayerConstants.VIDEO_UNITYADS_WATCHED);break;
									case ShowResult.Skipped   : break;
									case ShowResult.Failed   : break;
								}
							}});
							return true;
						}
					}else if( adType.Contains(DradevexMediationLayerConstants.TYPE_INCENTIVIZED) )
					{				
						if( Advertisement.IsReady())
						{
							Advertisement.Show("rewardedVideoZone", new ShowOptions {resultCallback = result =>   {
								switch(result)
								{
									// The incentivized result is passed to OnMediationVideoShowed:
									// true only when the video finished.
									case ShowResult.Finished : onVideoPlayed(true);FlurryManager.SendFlurryEventUnity(DradevexMediationLayerConstants.INCENTIVIZED_UNITYADS_WATCHED);break;
									case ShowResult.Skipped   : onVideoPlayed(false);break;
									case ShowResult.Failed   : onVideoPlayed(false);break;
								}
							}});
							return true;
						}
					}
					DebugLog(TAG + " UnityAds not available");
				break;

				case DradevexMediationLayerConstants.JSON_AD_VUNLGE:
					// Vungle reports an unfinished video and returns false, so the search goes on
					// to the next entry.
					onVideoPlayed(false);
					DebugLog(TAG + " Vungle not available");
					return false;
			}
		}
		return false;
	}


	//---------------------------------------AdColony-----------------------------------------

	//---Return if incentived AdColony video was finished or not finished
	private void OnVideoFinished(bool ad_was_shown)
	{
		// Incentivized AdColony videos are skipped here because OnV4VCResult reports their
		// outcome.
		if(!adsIncentivizedAdColony)
		{
			FlurryManager.SendFlurryEventUnity(DradevexMediationLayerConstants.VIDEO_ADCOLONY_WATCHED);
			onVideoPlayed(true);
		}
	}

	private void OnV4VCResult(bool success, string name, int amount)
	{
		if (success)
		{
			FlurryManager.SendFlurryEventUnity(DradevexMediationLayerConstants.INCENTIVIZED_ADCOLONY_WATCHED);
			onVideoPlayed( true );
		}
		else
			onVideoPlayed( false );
	}
	// Called each time the availability of a video ad changes.
	private void AdAvailabilityChangeDelegate(bool available, string zone_id)
	{
	}

	//---Generic methods---

	//---Show log
	private void DebugLog ( string message)
	{
		// Logging is off unless SetLoggable(true) has been called.
		if( loggable)
			Debug.Log(TAG + " " + message);
	}

	void onVideoPlayed(bool finished)
	{
		if ( OnMediationVideoShowed != null )
		{
			OnMediationVideoShowed(finished);
		}
	}
}
