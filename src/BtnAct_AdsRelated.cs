/*
 * Button handlers that pass UI clicks on to other singletons: Play Games sign-in, achievements and
 * leaderboards, native sharing, feedback mail, in-app purchases, login, reward videos and the
 * download reward.
 */
using UnityEngine;
using Prime31;

public class BtnAct_AdsRelated : MonoBehaviour {

    public static BtnAct_AdsRelated myScript;

    private void Awake()
    {
        myScript = this;
    }

	void Start () 
    {

    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    /// <summary>
    /// Toggles sign-in: signs out when already signed in, otherwise authenticates and marks
    /// achievements to be shown on sign-in.
    /// </summary>
    public void Call_Authenticate()
    {
        if (PlayGameServices.isSignedIn())
        {
            GameConfigs2015.ShowAchievementsOnSignIn = false;
            PlayGameServices.signOut();
        }
        else
        {
            GameConfigs2015.ShowAchievementsOnSignIn = true;
            PlayGameServices.authenticate();
        }
    }    
	public void Call_Share()
    {
		gameConfigs.mee.ShareNativePopup (gameConfigs.FBShareURL, gameConfigs.mee.gameName, gameConfigs.mee.FBCaption);
    }    
	public void Call_MoreGames()
    {
        GameConfigs2015.moreGames();
        print("MG Here");
    }
    public void Call_Like()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio/");
        print("Like Here");
    }
    public void Call_FbShare()
    {
        FBLoginButton.Obj.extClick("shareOnly");
		print("Fb Share Here");
    }	
	public void Call_Feedback()
    {
		gameConfigs.mee.sendGmailFeebBack ("Feedback Train Simulator Game", "");
		print("Feed Back Here");
    }
    public void Call_AchShow()
    {
        AdsManager.ShowAchievements();
    }
    public void Call_LbShow()
    {
        AdsManager.ShowLeaderBoard();
    }
    /// <summary>
    /// The string stored under the key named by allSkus[3] is shown as the price in the popup text,
    /// with a fixed fallback when that key is empty or missing.
    /// </summary>
    public void Call_Promo()
    {
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(InAppPurchaseManager.allSkus[3])))
        {
            AdsManager.myScript.ShowPromoPopup("Enter Promo Code to get Coins, worth " + PlayerPrefs.GetString(InAppPurchaseManager.allSkus[3]));
        }
        else
        {
            AdsManager.myScript.ShowPromoPopup("Enter Promo Code to get Coins, worth $5.99");
        }
    }

    /// <summary>
    /// Count indexes allSkus directly, so it must be within that array's bounds.
    /// </summary>
    public void Puchase_Check(int Count)
    {
        GoogleIAB.purchaseProduct(InAppPurchaseManager.allSkus[Count]);
    }
    public void Call_FBWithOutId()
    {
        FB.Login("public_profile,email", null);
    }
    /// <summary>
    /// The video type must be set before ShowRewardBasedVideo is called.
    /// </summary>
    public void Call_RewardVideo(int Count)
    {
        GoogleMobileAdsDemoScript.myScript.SelectedRewardVideoType = Count;
        GoogleMobileAdsDemoScript.myScript.ShowRewardBasedVideo();
    }
    /// <summary>
    /// Guarded because AdsManager.myScript stays unset until an AdsManager has woken.
    /// </summary>
    public void Call_DownloadGameReward()
    {
        if (AdsManager.myScript != null)
        {
            AdsManager.myScript.Call_DownloadGame();
        }

    }
}
