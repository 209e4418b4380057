/*
 * Receives ad callbacks by method name and reports banner and interstitial shows and clicks as
 * Flurry events; load, failure and close callbacks do nothing.
 */
using UnityEngine;

public class DradevexListenerScript : MonoBehaviour
{
    /// <summary>
    /// These strings are sent verbatim as the analytics event names.
    /// </summary>
    public const string INTERSTITIAL_DRADEVEX_SHOWED = "INTERSTITIAL_DRADEVEX_SHOWED";
    public const string INTERSTITIAL_DRADEVEX_CLICKED = "INTERSTITIAL_DRADEVEX_CLICKED";
    public const string BANNER_DRADEVEX_SHOWED = "BANNER_DRADEVEX_SHOWED";
    public const string BANNER_DRADEVEX_CLICKED = "BANNER_DRADEVEX_CLICKED";

    void onAdsLoaded(string type)
    {
    }

    void onAdReceiveFailed()
    {
    }

    void onAdScreenClosed()
    {
    }

    /// <summary>
    /// An opened ad screen counts as an interstitial show.
    /// </summary>
    void onAdScreenOpened()
    {
        FlurryManager.SendFlurryEventUnity(INTERSTITIAL_DRADEVEX_SHOWED);
    }

    void onAdBannerShowed()
    {
        FlurryManager.SendFlurryEventUnity(BANNER_DRADEVEX_SHOWED);
    }

    void onAdBannerClicked()
    {
        FlurryManager.SendFlurryEventUnity(BANNER_DRADEVEX_CLICKED);
    }

    void onAdInterstitialClicked()
    {
        FlurryManager.SendFlurryEventUnity(INTERSTITIAL_DRADEVEX_CLICKED);
    }
}
