/*
 * Shows three kinds of dialog through NativeDialog.Show, each with its buttons and a callback that
 * acts on the answer. Rating marks Is_Rated and opens the market page. Sharing calls
 * gameConfigs.ShareNativePopup and marks Is_Shared. The install offer works on the game at
 * GameConfigs2015.CurrentDownloadGame together with AdsManager.Is_OpendForReward.
 */
using UnityEngine;

/// <summary>
/// The game's native popups: rate, share, and the offer of a promoted game to install for coins.
/// </summary>
public class NativePopUp : MonoBehaviour
{
    public static NativePopUp myScript;

    void Awake()
    {
        myScript = this;
    }

    public void Show_Rate1()
    {
        NativeDialog.Show<MNDialogResult>(gameConfigs.mee.gameName, "If you enjoy playing, please take a moment to rate it.", OnRateAnswer,
            MNDialogResult.RATED, MNDialogResult.REMIND, MNDialogResult.DECLINED);
    }

    void OnRateAnswer(MNDialogResult result)
    {
        // Only RATED acts; REMIND and DECLINED leave Is_Rated unset.
        if (result == MNDialogResult.RATED)
        {
            PlayerPrefs.SetInt(MyGamePrefs.Is_Rated, 1);
            // The market page is found by ImageLoader.mee.gamePackageName.
            Application.OpenURL("market://details?id=" + ImageLoader.mee.gamePackageName);
        }
    }

    public void Show_Share()
    {
        NativeDialog.Show<MNDialogResult>(gameConfigs.mee.gameName, "Share the game with your friends?", OnShareAnswer,
            MNDialogResult.YES, MNDialogResult.NO);
    }

    void OnShareAnswer(MNDialogResult result)
    {
        if (result == MNDialogResult.YES)
        {
            gameConfigs.mee.ShareNativePopup(gameConfigs.FBShareURL, gameConfigs.mee.gameName, gameConfigs.mee.FBCaption);
            PlayerPrefs.SetInt(MyGamePrefs.Is_Shared, 1);
        }
    }

    public void Show_DownloadGame()
    {
        NativeDialog.Show<MNDialogResult>(gameConfigs.mee.gameName, "Install this game and get " + AdsManager.myScript.DownloadGameReward + " Coins",
            OnDownloadGameAnswer, MNDialogResult.YES, MNDialogResult.NO);
    }

    /// <summary>
    /// YES marks the current game requested, so its install is paid when the player comes back.
    /// </summary>
    void OnDownloadGameAnswer(MNDialogResult result)
    {
        if (result == MNDialogResult.YES)
        {
            // CurrentDownloadGame is 1-based, so game 1 uses index 0 of both arrays; its bundle id
            // becomes a pref key holding "Requested".
            PlayerPrefs.SetString(GameConfigs2015.mee.DownloadGamesBundleIds[GameConfigs2015.CurrentDownloadGame - 1], "Requested");
            Application.OpenURL(GameConfigs2015.mee.DownloadGamesLinks[GameConfigs2015.CurrentDownloadGame - 1]);
        }
        else
        {
            // Declining clears Is_OpendForReward; accepting leaves it as it was.
            AdsManager.myScript.Is_OpendForReward = false;
        }
    }

    public void Show_DownloadGameRetry()
    {
        NativeDialog.Show<MNDialogResult>(gameConfigs.mee.gameName, "The game is not installed yet. Install it and get " + AdsManager.myScript.DownloadGameReward + " Coins",
            OnRetryAnswer, MNDialogResult.YES, MNDialogResult.NO);
    }

    void OnRetryAnswer(MNDialogResult result)
    {
        if (result == MNDialogResult.YES)
        {
            // Unlike the first offer, YES on a retry sets Is_OpendForReward itself and doesn't
            // write the bundle id pref.
            AdsManager.myScript.Is_OpendForReward = true;
            Application.OpenURL(GameConfigs2015.mee.DownloadGamesLinks[GameConfigs2015.CurrentDownloadGame - 1]);
        }
    }
}
