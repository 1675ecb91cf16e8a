/*
 * Awake subscribes the reward handler and requests the first video. ShowRewardBasedVideo plays a
 * loaded video, or shows a toast and requests one again. Each reward adds coins through
 * MenuManager and requests the next video.
 */
using UnityEngine;

/// <summary>
/// The rewarded video: a watched video adds the coins of the selected reward type.
/// </summary>
public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public static GoogleMobileAdsDemoScript myScript;
    public int SelectedRewardVideoType;
    /// <summary>
    /// SelectedRewardVideoType indexes this array: 0 gives 100, 1 gives 250 and 2 gives 500, so it
    /// must stay in 0 to 2.
    /// </summary>
    public int[] RewardCoins = { 100, 250, 500 };
    public string RewardVideoUnitId = "ca-app-pub-0000000000000000/0000000000";

    void Awake()
    {
        myScript = this;
        RewardBasedVideoAd.Instance.OnAdRewarded += HandleRewardBasedVideoRewarded;
        RewardBasedVideoAd.Instance.LoadAd(RewardVideoUnitId);
    }

    public void ShowRewardBasedVideo()
    {
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            RewardBasedVideoAd.Instance.Show();
        }
        else
        {
            AdsManager.myScript.ShowToast("No video available now, please try again");
            RewardBasedVideoAd.Instance.LoadAd(RewardVideoUnitId);
        }
    }

    void HandleRewardBasedVideoRewarded()
    {
        MenuManager.myScript.Set_Coin(RewardCoins[SelectedRewardVideoType]);
        RewardBasedVideoAd.Instance.LoadAd(RewardVideoUnitId);
    }
}
