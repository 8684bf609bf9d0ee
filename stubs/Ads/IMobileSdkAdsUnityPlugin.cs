// Stand-in for the i-mobile ads SDK: full-screen spots are registered, started, then shown (printed).
using System.Collections.Generic;
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
    static readonly HashSet<string> registered = new HashSet<string>();
    static readonly HashSet<string> started = new HashSet<string>();

    static IMobileSdkAdsUnityPlugin()
    {
        Host.Resetting += () =>
        {
            registered.Clear();
            started.Clear();
        };
    }

    public static void registerFullScreen(string publisherId, string mediaId, string spotId)
    {
        registered.Add(spotId);
        Host.Log.WriteLine("Ads: i-mobile register spot " + spotId + " (publisher " + publisherId + ", media " + mediaId + ")");
    }

    public static void start(string spotId)
    {
        if (!registered.Contains(spotId))
        {
            Host.Log.WriteLine("Ads: i-mobile start " + spotId + " refused: not registered");
            return;
        }
        started.Add(spotId);
        Host.Log.WriteLine("Ads: i-mobile start " + spotId);
    }

    public static void show(string spotId)
    {
        if (!started.Contains(spotId))
        {
            Host.Log.WriteLine("Ads: i-mobile show " + spotId + " refused: not registered and started");
            return;
        }
        Host.Log.WriteLine("Ads: i-mobile interstitial shown (" + spotId + ")");
    }
}
