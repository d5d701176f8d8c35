// Stand-ins for the plug-ins that the game's scripts call and that are not on this machine: DOTween
// (DG.Tweening, imported and not called), Edy's Vehicle Physics (EVP), the MoPub ads plug-in
// (MoPubAds), the banner plug-in (LanletraPlugin) and the maker's store links (AGameUtils). No ad is
// fetched: each ad, banner or page that would show prints one line through the Unity stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    class DOTween { }
}

namespace EVP
{
    /// <summary>The player's vehicle: it moves forward by speed each second; a full brake stops it.</summary>
    public class VehicleController : MonoBehaviour
    {
        public float speed, throttleInput, brakeInput;

        void Update()
        {
            if (brakeInput >= 1)
                speed = 0;
            transform.Translate(Vector3.forward * (speed * Time.deltaTime));
        }
    }
}

public static class MoPubAds
{
    public static string _interstitialOnStartId = "interstitial-on-start", _interstitialOnGpEndId = "interstitial-on-game-end";
    internal static HashSet<string> loaded = new HashSet<string>();
    internal static bool video_requested;

    public static void loadAd(string adUnitId)
    {
        loaded.Add(adUnitId);
    }
    public static void showAd(string adUnitId)
    {
        if (loaded.Contains(adUnitId))
            Host.Show("Ad: interstitial " + adUnitId + " shown");
    }
    public static void requestRewardedVideo()
    {
        video_requested = true;
    }
    /// <summary>A requested video plays to its end and reports the reward; else it reports that it could not be shown.</summary>
    public static void showRewardedVideo(Action<bool> closed)
    {
        bool played = video_requested;
        video_requested = false;
        Host.Show(played ? "Ad: rewarded video played to its end" : "Ad: rewarded video could not be shown");
        closed(played);
    }
}

public class LanletraPlugin
{
    public static LanletraPlugin instance = new LanletraPlugin();

    public void CreatBanner()
    {
        Host.Show("Banner created");
    }
    public void ShowBanner()
    {
        Host.Show("Banner shown");
    }
    public void HideBanner()
    {
        Host.Show("Banner hidden");
    }
}

public static class AGameUtils
{
    public static void rateUsLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.driving");
    }
    public static void moreAppsLink()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
    }
}
