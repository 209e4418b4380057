/*
 * Drives the ad mediation layer through its zone types and checks what it logs: each test captures
 * the console with Scene.Log and matches the SDK setup lines, the Android bridge calls and the
 * Flurry events. Layer adds a GetMediation call and a short play to a fresh layer, so the zone's
 * table is in place before Show is called.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MediationTests
{
	/// <summary>
	/// Bridge calls are logged as this prefix followed by the method and its arguments, so expected
	/// lines are built from it.
	/// </summary>
	private const string BRIDGE = "com.dradevex.adsmobusi.DradevexUnityBridge.";
	private const string ACTIVITY = "com.unity3d.player.UnityPlayer.currentActivity";

	//---The layer's object in the scene, its service out of reach: the built-in tables
	private static DradevexMediationLayer NewLayer()
	{
		// The static instance outlives a test, so it is cleared before the new component is added;
		// StartUpConfiguresEverySdkOfTheList reads it back afterwards.
		DradevexMediationLayer.instance = null;
		return new GameObject("DradevexMediationLayer").AddComponent<DradevexMediationLayer>();
	}

	private static DradevexMediationLayer Layer(string zone, int type)
	{
		DradevexMediationLayer layer = NewLayer();
		// Playing 0.1 s lets the zone's answer be handled before the caller shows anything.
		layer.GetMediation(zone, type);
		Engine.Play(0.1f);
		return layer;
	}

	[Fact]
	public void StartUpConfiguresEverySdkOfTheList()
	{
		// A nullable flag tells a callback that never fired from one that reported false.
		bool? initialized = null;
		string log = Scene.Log(() =>
		{
			NewLayer().OnMediationSDKInit = i => initialized = i;
			Engine.Play(0.1f);
		});
		Assert.True(DradevexMediationLayer.instance.IsInitiliazed());
		Assert.True(initialized);
		// The bridge load line is the one setup that goes through the Android bridge rather than a
		// plain log.
		foreach (string configured in new[] { "UnityAds initialized", "AdColony configured", "AdMob interstitial loaded", BRIDGE + "load(" + ACTIVITY + ", 0, 0)" })
			Assert.Contains(configured, log);
	}

	[Fact]
	public void ZoneGetsTheTableOfItsType()
	{
		string zoneReady = null;
		DradevexMediationLayer layer = NewLayer();
		layer.OnMediationAdsInit = (initialized, zone) => zoneReady = initialized + " " + zone;
		layer.GetMediation("zone-setup", DradevexMediationLayerConstants.MEDIATION_FAKE_INTERSTITIAL);
		Engine.Play(0.1f);
		Assert.Equal("True zone-setup", zoneReady);
		// Showing an interstitial zone ends in the bridge's showInterstitial call.
		Assert.Contains(BRIDGE + "showInterstitial(0)", Scene.Log(layer.Show));
	}

	[Fact]
	public void BannerZoneRotatesDradevexThenAdMobOverTenSessions()
	{
		DradevexMediationLayer layer = Layer("zone-banner", DradevexMediationLayerConstants.MEDIATION_FAKE_BANNER);
		int shows = 0;
		layer.OnMediationAdsShow = () => shows++;
		// Eleven shows trace the rotation: shows 1 to 5 load the bridge banner, 6 to 10 show the
		// AdMob banner instead, and show 11 is back on the bridge, so the cycle is ten shows long.
		string[] logs = Enumerable.Range(1, 11).Select(session => Scene.Log(layer.Show)).ToArray();
		string dradevexBanner = BRIDGE + "load(" + ACTIVITY + ", 0, 1)";
		Assert.Equal(11, shows);
		Assert.All(logs.Take(5).Append(logs[10]), log => Assert.Contains(dradevexBanner, log));
		Assert.All(logs.Skip(5).Take(5), log => Assert.Contains("AdMob banner shown", log));
		Assert.All(logs.Skip(5).Take(5), log => Assert.DoesNotContain(dradevexBanner, log));
	}

	[Fact]
	public void RewardedVideoIsWatchedToItsEnd()
	{
		DradevexMediationLayer layer = Layer("zone-rewarded", DradevexMediationLayerConstants.MEDIATION_FAKE_VIDEO_INCENT);
		bool? finished = null;
		// The callback's flag is true only when the video was watched to its end.
		layer.OnMediationVideoShowed = f => finished = f;
		string log = Scene.Log(layer.Show);
		Assert.True(finished);
		Assert.Contains("UnityAds video rewardedVideoZone", log);
		Assert.Contains("Flurry event " + DradevexMediationLayerConstants.INCENTIVIZED_UNITYADS_WATCHED, log);
	}

	[Fact]
	public void ShowBeforeSetUpOnlyLogs()
	{
		string log = Scene.Log(() =>
		{
			DradevexMediationLayer layer = NewLayer();
			// Without logging switched on, nothing would be written, so the expected line is the
			// whole output.
			layer.SetLoggable(true);
			layer.Show();
		});
		Assert.Equal("DradevexMediationLayer: DradevexMediationLayer: you MUST call GetSDKS(app_id) method first", log.Trim());
	}

	[Fact]
	public void DestroyBannersHidesBoth()
	{
		DradevexMediationLayer layer = Layer("zone-destroy", DradevexMediationLayerConstants.MEDIATION_FAKE_BANNER);
		string log = Scene.Log(layer.DestroyBanners);
		Assert.Contains("AdMob banner hidden", log);
		// Destroying banners clears the bridge banner as well as hiding the AdMob one.
		Assert.Contains(BRIDGE + "clear(" + ACTIVITY + ", 0)", log);
	}

	[Fact]
	public void OnIPhoneTheAndroidBridgeIsLeftAndAdMobShows()
	{
		// The platform is static, so it is set back to Android before any assertion, where a
		// failing assert cannot leave later tests on iPhone.
		Application.platform = RuntimePlatform.IPhonePlayer;
		string log = Scene.Log(() =>
		{
			DradevexMediationLayer layer = Layer("zone-iphone", DradevexMediationLayerConstants.MEDIATION_FAKE_BANNER);
			layer.Show();
			layer.DestroyBanners();
		});
		Application.platform = RuntimePlatform.Android;
		Assert.DoesNotContain(BRIDGE, log);
		Assert.Contains("AdMob banner shown", log);
	}

	[Fact]
	public void BridgeCallsReachTheDradevexSdkWithTheirZone()
	{
		string log = Scene.Log(() =>
		{
			// The expected load line shows BottomCenter reaching the bridge as 5, with the zone
			// "7" passed through to every call.
			DradevexAdSDK.LoadAd("7", DradevexAdSDK.BottomCenter);
			DradevexAdSDK.HideBanner("7");
			DradevexAdSDK.RefreshBanner("7");
			DradevexAdSDK.showDradevexAd("7");
		});
		Assert.Equal(new[] { "load(" + ACTIVITY + ", 7, 5)", "clear(" + ACTIVITY + ", 7)", "refresh(7)", "showInterstitial(7)" }.Select(call => BRIDGE + call),
			log.Split('\n', System.StringSplitOptions.RemoveEmptyEntries));
	}

	[Fact]
	public void ListenerMessagesGiveTheirFlurryEvents()
	{
		GameObject listener = new GameObject("DradevexListener");
		listener.AddComponent<DradevexListenerScript>();
		string log = Scene.Log(() =>
		{
			// Each message sent must give exactly one Flurry event, in the same order as the
			// messages.
			foreach (string message in new[] { "onAdScreenOpened", "onAdBannerShowed", "onAdBannerClicked", "onAdInterstitialClicked" })
				listener.SendMessage(message);
		});
		Assert.Equal(new[] { "INTERSTITIAL_DRADEVEX_SHOWED", "BANNER_DRADEVEX_SHOWED", "BANNER_DRADEVEX_CLICKED", "INTERSTITIAL_DRADEVEX_CLICKED" }.Select(e => "Flurry event " + e),
			log.Split('\n', System.StringSplitOptions.RemoveEmptyEntries));
	}
}
