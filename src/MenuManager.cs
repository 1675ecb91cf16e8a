/*
 * Runs the main menu. On Awake it seeds stored preferences, and it then picks which panel animates
 * in, keeps every coin label in step with the stored total, and updates the store and sign-in
 * buttons. Awake publishes the instance through the static myScript, which OnApplicationPause
 * uses. Start reads and then clears MyGamePrefs.CameFrom. When AdsManager exists, Start also fills
 * the price labels, shows a menu ad and schedules the sign-in checks one second later. Coins live
 * only in PlayerPrefs: Set_Coin adds to them, and every label rereads the stored value.
 */
using UnityEngine;
using UnityEngine.UI;
using Prime31;

public class MenuManager : MonoBehaviour
{
    public static MenuManager myScript;

    public enum GameStates
    {
        Menu,
        Settings,
        Packs,
        Upgrade
    }

    public Text[] Text_Coins;
    public GameObject Guns;
    public GameStates GameState;

    public GameObject[] BtnUnlockAllGuns;
    public GameObject BtnDownloadGame;

    public Text[] InAppTexts;
    public Text Btn_Sign;
    void Awake()
    {
        myScript = this;        
        RS_SetPrefsHash.myScript.SetHashPrefs_String(MyGamePrefs.UnlockedGuns,
                "10000000000000000000000000000000000000000000000000");
        RS_SetPrefsHash.myScript.SetHashPrefs_Int(MyGamePrefs.TotalCoins, 50);
        RS_SetPrefsHash.myScript.SetHashPrefs_Int(MyGamePrefs.SelectedGun, 1);
        for (int i = 0; i < MyGamePrefs.GunBestScore.Length; i++)
        {
            RS_SetPrefsHash.myScript.SetHashPrefs_Int(MyGamePrefs.GunBestScore[i], 0);
            RS_SetPrefsHash.myScript.SetHashPrefs_Int(MyGamePrefs.GunsUsedTimes[i], 0);
        }
    }



    void Start()
    {
        SetCoinsText();
        if (MyGamePrefs.CameFrom == "LF")
        {
            // Arriving with CameFrom set to "LF" opens straight on the upgrade panel with the
            // title bar faded, instead of the normal menu entrance.
            AlphaScript.AlphFade(Tween_Menu.myScript.TtlBar.gameObject, 1, 1, 0, iTween.EaseType.easeInQuart, true);
            Tween_Upgrade.myScript.Tween_In();
        }
        else
        {
            Tween_Menu.myScript.Tween_In();
        }

        // CameFrom is cleared so that a later load of this scene without a new value takes the
        // normal menu path.
        MyGamePrefs.CameFrom = string.Empty;
        Check_InAppButtons();
        // Coin labels are refreshed every second, starting after one second, so changes made
        // elsewhere still show up.
        InvokeRepeating("SetCoinsText", 1, 1);
        if (AdsManager.myScript != null)
        {
            for (int i = 0; i < InAppTexts.Length; i++)
            {
                // Labels are paired with allSkus shifted by one, so allSkus needs at least
                // InAppTexts.Length + 1 entries. A price that was never saved shows "Buy".
                InAppTexts[i].text = PlayerPrefs.GetString(InAppPurchaseManager.allSkus[i + 1], "Buy");
            }
            AdsManager.myScript.MenuAd(1);
            Invoke("FirstTimeAuthentication", 1);
            Invoke("CheckSignInDelay", 1);
        }
    }    

    public void Check_InAppButtons()
    {
        if (PlayerPrefs.GetString(MyGamePrefs.UnlockedGuns) ==
            "11111111111111111111111111111111111111111111111111")
        {
            for (int i = 0; i < BtnUnlockAllGuns.Length; i++)
            {
                BtnUnlockAllGuns[i].gameObject.SetActive(false);
            }
        }

        // int.Parse throws if the configured count is not a whole number.
        if (AdsManager.myScript != null && AdsManager.myScript.DounloadedGamesCount >= int.Parse(GameConfigs2015.mee.DownloadGamesCount))
        {
            BtnDownloadGame.gameObject.SetActive(false);
        }
    }

    void FirstTimeAuthentication()
    {
        AdsManager.myScript.GP_Authentication();
    }

    void CheckSignInDelay()
    {
        if(GameConfigs2015.CSignIn)
        {
            Btn_Sign.text = "Sign Out";
        }
        else
        {
            Btn_Sign.text = "Sign In";
        }
        // The first label comes from the config flag. After 3 s, the live sign-in state is polled
        // every 2 s.
        InvokeRepeating("CheckSignInText", 3,2);
    }

    public void CheckSignInText()
    {
        
        if (PlayGameServices.isSignedIn())
        {
            Btn_Sign.text = "Sign Out";
        }
        else
        {
            Btn_Sign.text = "Sign In"; 
        }
    }

    public void Set_Coin(int _Cash)
    {
        int currentCoins = PlayerPrefs.GetInt(MyGamePrefs.TotalCoins);
        // Negative amounts subtract with no floor; for example, 50 stored plus -70 stores -20.
        int Sum_up = _Cash + currentCoins;
        PlayerPrefs.SetInt(MyGamePrefs.TotalCoins, Sum_up);
        SetCoinsText();
    }

    public void SetCoinsText()
    {
        for (int i = 0; i < Text_Coins.Length; i++)
        {
            Text_Coins[i].text = string.Empty + GetCoins();
        }
    }

    public int GetCoins()
    {
        return PlayerPrefs.GetInt(MyGamePrefs.TotalCoins);
    }

    public void BtnAct_LaodGame()
    {
        // Time.timeScale is global and persists across scene loads, so it is reset to normal speed
        // before leaving.
        Time.timeScale = 1;
        LoadingManager.SceneName = "GameScene";
        Application.LoadLevel("Loading");
    }

    void OnApplicationPause(bool IsPaused)
    {
        // This runs on both pause and resume, and the value of IsPaused is ignored.
        if (myScript != null)
        {
            myScript.SetCoinsText();
        }
    }
}
