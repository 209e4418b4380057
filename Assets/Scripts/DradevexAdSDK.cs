/*
 * Forwards ad requests from Unity script to a Java bridge class on Android, passing zone IDs and a
 * screen position. Each public method gets the current Unity activity, stores the bridge class in
 * the shared gate field, and queues the bridge call on the activity's UI thread, so it returns
 * before the ad work runs. Native entry points are also declared for linking.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class DradevexAdSDK : MonoBehaviour
{
    /// <summary>
    /// Position codes 0 to 6, handed unchanged to LoadAd's bridge call; for example BottomCenter
    /// reaches load as the int 5.
    /// </summary>
    public static int TopLeft = 0;
    public static int TopCenter = 1;
    public static int TopRight = 2;
    public static int Centered = 3;
    public static int BottomLeft = 4;
    public static int BottomCenter = 5;
    public static int BottomRight = 6;
    /// <summary>
    /// Every method reassigns this to the same Java class before queuing its runnable, so the
    /// runnable reads the same class whichever call set it last.
    /// </summary>
    private static AndroidJavaClass gate;

    /// <summary>
    /// runOnUiThread is needed because Android views may only be changed on the UI thread, not on
    /// Unity's script thread.
    /// </summary>
    public static void LoadAd(string zoneID, int position)
    {
        AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        gate = new AndroidJavaClass("com.dradevex.adsmobusi.DradevexUnityBridge");
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(delegate
        {
            gate.CallStatic("load", currentActivity, zoneID, position);
        }));
    }
    /// <summary>
    /// "__Internal" resolves the symbol in the player binary itself, so each EntryPoint must match
    /// an exported function name exactly.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "AddDradevexBanner")]
    private static extern void AddDradevexBanner(string zoneId, int pos);

    [DllImport("__Internal", EntryPoint = "RemoveDradevexBanner")]
    private static extern void RemoveDradevexBanner();

    [DllImport("__Internal", EntryPoint = "RefreshDradevexBanner")]
    private static extern void RefreshDradevexBanner();

    [DllImport("__Internal", EntryPoint = "ShowDradevexBanner")]
    private static extern void ShowDradevexBanner();

    /// <summary>
    /// Like LoadAd, clear receives the activity; refresh and showInterstitial get only the zone ID.
    /// </summary>
    public static void HideBanner(string zoneID)
    {
        AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        gate = new AndroidJavaClass("com.dradevex.adsmobusi.DradevexUnityBridge");
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(delegate
        {
            gate.CallStatic("clear", currentActivity, zoneID);
        }));
    }
    public static void RefreshBanner(string zoneID)
    {
        AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        gate = new AndroidJavaClass("com.dradevex.adsmobusi.DradevexUnityBridge");
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(delegate
        {
            gate.CallStatic("refresh", zoneID);
        }));
    }
    public static void showDradevexAd(string zoneID)
    {
        AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        gate = new AndroidJavaClass("com.dradevex.adsmobusi.DradevexUnityBridge");
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(delegate
        {
            gate.CallStatic("showInterstitial", zoneID);
        }));
    }
}
