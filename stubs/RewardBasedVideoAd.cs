// Stand-in for the Google Mobile Ads rewarded video (ad service): LoadAd loads one video, Show
// plays the loaded one and raises the reward.
using System;
using UnityEngine;

public class RewardBasedVideoAd
{
    public static RewardBasedVideoAd Instance = new RewardBasedVideoAd();
    bool loaded;

    public event Action OnAdRewarded;

    public void LoadAd(string adUnitId)
    {
        loaded = true;
        Engine.Print("[admob] rewarded video loaded: " + adUnitId);
    }

    public bool IsLoaded() => loaded;

    public void Show()
    {
        if (loaded)
        {
            loaded = false;
            Engine.Print("[admob] rewarded video played");
            OnAdRewarded?.Invoke();
        }
    }
}
