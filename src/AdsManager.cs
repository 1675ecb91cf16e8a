/*
 * Routes Android ad requests, Play Games sign-in, leaderboards and achievements, rate and share
 * prompts, and a download-a-game coin reward through one singleton that persists across scenes. Ad
 * methods store the level in LevelCount and hand a page constant to gameConfigs.mee.runActions,
 * either at once or after an Invoke delay. The download reward keeps each listed bundle id's state
 * in PlayerPrefs as "Null", "Requested" or "Installed", moves a 1-based cursor
 * GameConfigs2015.CurrentDownloadGame over them, and recounts installed games on each menu visit.
 * Resuming the app after Call_DownloadGame opened the download popup checks whether the current
 * game is installed and pays DownloadGameReward coins.
 */
using UnityEngine;
using Prime31;


public class AdsManager : MonoBehaviour {

    //For Download Game REAWRD
    [HideInInspector]
    public int DounloadedGamesCount;
    /// <summary>
    /// Set by Call_DownloadGame just before the download popup; while true, resuming the app runs
    /// the install check, which clears it on both success and failure.
    /// </summary>
    [HideInInspector]
    public bool Is_OpendForReward;
    //Reward After Download Game
    [HideInInspector]
    public int DownloadGameReward = 5000;
    //For Download Game REAWRD



    public static AdsManager myScript;
    public static string[] DownloadRequest;

    /// <summary>
    /// Level saved for the delayed LC_WITH_DELAY and LF_WITH_DELAY callbacks, because Invoke cannot
    /// pass arguments.
    /// </summary>
    private int LevelCount;
	void Awake () {
        myScript = this;
        // Keeps this manager, and so the static myScript, valid after scene changes.
        DontDestroyOnLoad(this.gameObject);
	}
	// Use this for initialization
	void Start () {
        DounloadedGamesCount = 0;
	}
    public void Call_MenuAdStuff(int CurrentLevel)
    {
    }
	
	// Update is called once per frame
	void Update () {	
	}

    /// <summary>
    /// Android only: refreshes the download-reward state, then runs the menu ad actions for this
    /// level; on other platforms nothing happens.
    /// </summary>
    public void MenuAd(int CurrentLevel)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Order matters: the installed count is refreshed first, then the cursor moves past
            // installed games, and only then is the game at the cursor checked for a pending
            // request.
            Check_InitGamesDownload();
            CheckForCurrentGame();
            Check_ReqestedGamesDownload();
            LevelCount = CurrentLevel;


			if(gameConfigs.mee)
			{
				gameConfigs.mee.runActions(gameConfigs.MENU_page,CurrentLevel);
			}

        }

    }
    public void IngameAd(int CurrentLevel)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
			LevelCount = CurrentLevel;
			if(gameConfigs.mee)
			{
				gameConfigs.mee.runActions(gameConfigs.INGAME_page,CurrentLevel);
			}
			
        }
    }
    public void LevelCompAd(int CurrentLevel)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            LevelCount = CurrentLevel;
            // The level-complete actions run LcAdDelay plus one second later; a second call before
            // then queues a second run, and both use the latest LevelCount.
            Invoke("LC_WITH_DELAY", gameConfigs.LcAdDelay+1.0f);
        }
    }
    public void LevelFailAd(int CurrentLevel)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            LevelCount = CurrentLevel;
            // Same pattern as LevelCompAd, with LfAdDelay plus a quarter second.
            Invoke("LF_WITH_DELAY", gameConfigs.LfAdDelay+0.25f);
        }
    }
    public void LC_WITH_DELAY()
    {
		if(gameConfigs.mee)
		{
			gameConfigs.mee.runActions(gameConfigs.LEVELCOMPLETE_page,LevelCount);
		}
    }
    public void LF_WITH_DELAY()
    {
		if(gameConfigs.mee)
		{
			gameConfigs.mee.runActions(gameConfigs.LEVELFAIL_page,LevelCount);
		}
    }

    public void PushLeaderBoardScore(long score)
    {
        PlayGameServices.submitScore(GSConfig.LeaderBoardID, score, string.Empty);
    }

    /// <summary>
    /// ShowAchievementsOnSignIn ends up true only when this call starts an authentication, and
    /// false if the player is already signed in.
    /// </summary>
    public void Call_GPAuthenticate()
    {
        if (PlayGameServices.isSignedIn())
        {
            GameConfigs2015.ShowAchievementsOnSignIn = false;
        }
        else
        {
            GameConfigs2015.ShowAchievementsOnSignIn = true;
            PlayGameServices.authenticate();
        }
    }

    /// <summary>
    /// Authenticates once per install: the PlayingForFirstTime key is written right after the first
    /// attempt, whatever its outcome.
    /// </summary>
    public void GP_Authentication()
    {
        if (!PlayerPrefs.HasKey("PlayingForFirstTime"))
        {
            PlayGameServices.authenticate();
            PlayerPrefs.SetInt("PlayingForFirstTime", 1);
        }
    }
    /// <summary>
    /// When signed out nothing is shown now; the flag records the request and authentication starts
    /// instead. ShowLeaderBoard follows the same pattern.
    /// </summary>
    public static void ShowAchievements()
    {
        if (PlayGameServices.isSignedIn())
        {
            GameConfigs2015.ShowAchievementsOnSignIn = false;
            PlayGameServices.showAchievements();
        }
        else
        {
            GameConfigs2015.ShowAchievementsOnSignIn = true;
            PlayGameServices.authenticate();
        }
    }
    public static void ShowLeaderBoard()
    {
        if (PlayGameServices.isSignedIn())
        {
            GameConfigs2015.ShowLeaderBoardsOnSignIn = false;
            PlayGameServices.showLeaderboard(GSConfig.LeaderBoardID);
        }
        else
        {
            GameConfigs2015.ShowLeaderBoardsOnSignIn = true;
            PlayGameServices.authenticate();
        }

    }
    public static void ShowGPlusBtn()
    {
        PlusButtonsAPIExample.mee.ShoweButtons();
    }
    public static void HideGPlusBtn()
    {
        PlusButtonsAPIExample.mee.HideButtons();
    }
    public void InAppPacks_Succes(int CoinsCount)
    {
        // GetInt returns 0 for a missing key, so the first purchase adds to zero coins.
        PlayerPrefs.SetInt(MyGamePrefs.TotalCoins, PlayerPrefs.GetInt(MyGamePrefs.TotalCoins) + CoinsCount);
    }
    public void UnlockAll_Levels()
    {
    }
    public void UnlockAll_Upgrades()
    {
        // Fifty '1' characters, enough to cover every index that
        // AchievementUnlocker.CheckAch_Unlock reads (up to 49).
        PlayerPrefs.SetString(MyGamePrefs.UnlockedGuns, "11111111111111111111111111111111111111111111111111");
        if (MenuManager.myScript != null)
        {
            MenuManager.myScript.Check_InAppButtons();
        }
    }
    public void UnlockAll_UpgradesnLevels()
    {
    }
    public void CheckAch()
    {
        AchievementUnlocker.myScript.CheckAch_Unlock();
    }
    public void Push_LB(int Value)
    {
        // The int value widens to the long that submitScore takes; this is the same call as
        // PushLeaderBoardScore.
        PlayGameServices.submitScore(GSConfig.LeaderBoardID, Value, string.Empty);
        print("Score Push Here");
    }

    /// <summary>
    /// Schedules the rate popup Delay seconds later when the player has no Is_Rated key and
    /// CurrentLevel is in ratingPopupInThisLevels; a level listed twice schedules it twice.
    /// CheckShare works the same way with Is_Shared and invitePopupInThisLevels.
    /// </summary>
    public void CheckRate(int CurrentLevel, float Delay)
    {
        if (!PlayerPrefs.HasKey(MyGamePrefs.Is_Rated))
		{
            for (int Count = 0; Count < gameConfigs.mee.ratingPopupInThisLevels.Count; Count++)
			{
                if (gameConfigs.mee.ratingPopupInThisLevels[Count] == CurrentLevel)
				{
                    Invoke("CallRateAfterDelay", Delay);
				}
			}
		}
		else
		{
		}
    }	
    public void CheckShare(int CurrentLevel, float Delay)
    {	
        if (!PlayerPrefs.HasKey(MyGamePrefs.Is_Shared))
		{
            for (int Count = 0; Count < gameConfigs.mee.invitePopupInThisLevels.Count; Count++)
			{
                if (gameConfigs.mee.invitePopupInThisLevels[Count] == CurrentLevel)
				{
                    Invoke("CallShareAfterDelay", Delay);
				}
			}
		}
		else
		{
		}
        
    }	
    void CallRateAfterDelay()
    {
        // Checked again after the delay, so a rating recorded in the meantime suppresses the
        // popup.
        if (!PlayerPrefs.HasKey(MyGamePrefs.Is_Rated))
        {
            NativePopUp.myScript.Show_Rate1();
        }
    }
    void CallShareAfterDelay()
    {
        if (!PlayerPrefs.HasKey(MyGamePrefs.Is_Shared))
        {
            NativePopUp.myScript.Show_Share();
        }
    }

    public void ShowPromoPopup(string Description)
    {
        Debug.Log("Showing Rate popup");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.bribevia.moregames.webViewClass"))
        {
            // Passes the game name, the object name GameConfigs2015, the method name
            // OnPromoCodeCallFromNative and the description to a static Java method; the using
            // block releases the Java class reference afterwards.
            jc.CallStatic("showPromo", new object[] { "" + gameConfigs.mee.gameName, "GameConfigs2015", "OnPromoCodeCallFromNative", Description });
        }
    }

    public void ShowToast(string message)
    {
        Debug.Log("Showing Rate popup");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.bribevia.moregames.webViewClass"))
        {
            jc.CallStatic("showToastMessage", new object[] { message });
        }
    }


    //Download Game REWARD
    //InGame Rewards
	public void Call_DownloadGame()
    {
		// CurrentDownloadGame is 1-based, so the popup is skipped only for a cursor past the last
		// listed game; e.g. with DownloadGamesCount "3", a cursor of 4 only refreshes the menu
		// buttons.
		if (GameConfigs2015.CurrentDownloadGame > int.Parse(GameConfigs2015.mee.DownloadGamesCount))
		{
			if (MenuManager.myScript != null)
			{
				MenuManager.myScript.Check_InAppButtons();
			}
		}
		else
		{
			// The cursor moves to the next game not stored as installed before the popup is shown
			// and before Is_OpendForReward is set.
			CheckForCurrentGame();
			Is_OpendForReward = true;
			NativePopUp.myScript.Show_DownloadGame();
		}
    }

    /// <summary>
    /// Unity passes false when the app resumes, for example on returning after the download popup.
    /// </summary>
    void OnApplicationPause(bool IsPaused)
    {
        if (!IsPaused)
        {
            Give_DownloadGameReward();
        }

    }
    public void Give_DownloadGameReward()
    {
        if (Is_OpendForReward)
        {
            Check_CurrentReqestedGamesDownload();
            print("Game Install Check After Reqest In Game");
        }
        else
        {

        }
    }

    /// <summary>
    /// Rebuilds DounloadedGamesCount from the stored states and live install checks for the first
    /// DownloadGamesCount bundle ids. DownloadGamesCount is a string parsed on every loop test, and
    /// the bundle id array must hold at least that many entries.
    /// </summary>
    public void Check_InitGamesDownload()
    {
        // Counted afresh on each menu visit, so installed games are not counted twice.
        DounloadedGamesCount = 0;
        for (int Count = 0; (Count < int.Parse(GameConfigs2015.mee.DownloadGamesCount)); Count++)
        {
            // First sighting of an id: it is stored as "Null", then raised to "Installed" if the
            // game is already on the device, with no reward.
            if (!(PlayerPrefs.HasKey (GameConfigs2015.mee.DownloadGamesBundleIds [Count])))
			{
                PlayerPrefs.SetString(GameConfigs2015.mee.DownloadGamesBundleIds[Count], "Null");


                // The result is read from Is_Installed straight after the call, before the next id
                // is checked.
                AppInstallCheck.myScript.IsAppInstalled("" + GameConfigs2015.mee.DownloadGamesBundleIds[Count]);
                if (AppInstallCheck.myScript.Is_Installed)
                {
                    DounloadedGamesCount++;
                    PlayerPrefs.SetString(GameConfigs2015.mee.DownloadGamesBundleIds[Count], "Installed");
                }
			}
			else
			{
                // Only ids stored as "Installed" are checked again, and an uninstalled game falls
                // back to "Null". Ids in any other state are left as they are and not counted.
                if (PlayerPrefs.GetString(GameConfigs2015.mee.DownloadGamesBundleIds[Count]) == "Installed")
                {
                    AppInstallCheck.myScript.IsAppInstalled("" + GameConfigs2015.mee.DownloadGamesBundleIds[Count]);
                    if (AppInstallCheck.myScript.Is_Installed)
                    {
                        DounloadedGamesCount++;
                        PlayerPrefs.SetString(GameConfigs2015.mee.DownloadGamesBundleIds[Count], "Installed");
                    }
                    else
                    {
                        PlayerPrefs.SetString(GameConfigs2015.mee.DownloadGamesBundleIds[Count], "Null");
                    }
                }
			}

			// Evaluated inside the loop, so once the count reaches the total the menu buttons are
			// refreshed and the message logged at every later index.
			if (DounloadedGamesCount >= int.Parse(GameConfigs2015.mee.DownloadGamesCount))
			{
				if (MenuManager.myScript != null)
				{
					MenuManager.myScript.Check_InAppButtons();
				}
				print("User Installed all Games At Init");
			}
                            

			print("DounloadedGamesCount is : " + DounloadedGamesCount);
			print("Games : " + GameConfigs2015.mee.DownloadGamesBundleIds[Count] + " :" + PlayerPrefs.GetString(GameConfigs2015.mee.DownloadGamesBundleIds[Count]));
		}
    }

    /// <summary>
    /// Rewards a game stored as "Requested" that is now installed, using array slot
    /// CurrentDownloadGame - 1; this needs a non-empty id list and a cursor of at least 1.
    /// </summary>
    public void Check_ReqestedGamesDownload()
    {
		if (GameConfigs2015.mee.DownloadGamesBundleIds.Length > 0 && DounloadedGamesCount < int.Parse(GameConfigs2015.mee.DownloadGamesCount))
		{
            AppInstallCheck.myScript.IsAppInstalled("" + GameConfigs2015.mee.DownloadGamesBundleIds[GameConfigs2015.CurrentDownloadGame - 1]);
			// Both conditions must hold, so a game installed without a request gets no reward
			// here; storing "Installed" afterwards stops a second payout.
			if (AppInstallCheck.myScript.Is_Installed && PlayerPrefs.GetString(GameConfigs2015.mee.DownloadGamesBundleIds[GameConfigs2015.CurrentDownloadGame - 1]) == "Requested")
			{
				PlayerPrefs.SetInt(MyGamePrefs.TotalCoins, PlayerPrefs.GetInt(MyGamePrefs.TotalCoins) + DownloadGameReward);
				DounloadedGamesCount++;
				print("Given Reward User Requested Previously");
				gameConfigs.mee.jarToast("Game Sucessfully installed, " + DownloadGameReward + " Coins are added");
                print("Game Installed Count : " + GameConfigs2015.CurrentDownloadGame);
                PlayerPrefs.SetString(GameConfigs2015.mee.DownloadGamesBundleIds[GameConfigs2015.CurrentDownloadGame - 1], "Installed");
			}
		}
    }
    /// <summary>
    /// Resume-time check for the game the popup offered. If it is installed, the reward is paid
    /// only while Is_OpendForReward is set and the cursor then moves on; if not, the retry popup is
    /// shown.
    /// </summary>
    public void Check_CurrentReqestedGamesDownload()
    {
		if (GameConfigs2015.mee.DownloadGamesBundleIds.Length > 0 && DounloadedGamesCount < int.Parse(GameConfigs2015.mee.DownloadGamesCount))
		{
            AppInstallCheck.myScript.IsAppInstalled("" + GameConfigs2015.mee.DownloadGamesBundleIds[GameConfigs2015.CurrentDownloadGame - 1]);
			if (AppInstallCheck.myScript.Is_Installed)
			{
				print("Game Installed Checking : " + AppInstallCheck.myScript.Is_Installed + " Done");
				if (Is_OpendForReward)
				{
					// Unlike Check_ReqestedGamesDownload, no stored state is required; clearing
					// Is_OpendForReward and storing "Installed" keep this from paying twice.
					PlayerPrefs.SetInt(MyGamePrefs.TotalCoins, PlayerPrefs.GetInt(MyGamePrefs.TotalCoins) + DownloadGameReward);
					DounloadedGamesCount++;
					Is_OpendForReward = false;
					print("Given Reward");
					gameConfigs.mee.jarToast("Game Sucessfully installed, " + DownloadGameReward + " Coins are added");
                    print("Game Installed Count : " + GameConfigs2015.CurrentDownloadGame);
                    PlayerPrefs.SetString(GameConfigs2015.mee.DownloadGamesBundleIds[GameConfigs2015.CurrentDownloadGame - 1], "Installed");
				}
				// Runs even when no reward was paid, so the cursor moves off an installed game.
				CheckForCurrentGame();
			}
			else
			{
				gameConfigs.mee.jarToast("Game instalation Failed, Please try again");
				NativePopUp.myScript.Show_DownloadGameRetry();
				print("Game Installed Failed Retry");
				Is_OpendForReward = false;
			}
		}
    }

    /// <summary>
    /// Moves the 1-based cursor to the next game not stored as "Installed", wrapping from
    /// DownloadGamesCount back to 1 and recursing past installed ones; once all games are counted
    /// as installed, it only refreshes the menu buttons. Example with count "3": cursor 2 becomes
    /// 3; if game 3 is stored as installed, the recursion finds 3 is not below 3, resets to 1 and
    /// checks game 1.
    /// </summary>
    public void CheckForCurrentGame()
    {
		if (DounloadedGamesCount < int.Parse(GameConfigs2015.mee.DownloadGamesCount))
		{
			if (GameConfigs2015.CurrentDownloadGame < int.Parse(GameConfigs2015.mee.DownloadGamesCount))
			{
                GameConfigs2015.CurrentDownloadGame++;
                if (PlayerPrefs.GetString(GameConfigs2015.mee.DownloadGamesBundleIds[GameConfigs2015.CurrentDownloadGame - 1]) == "Installed")
				{
                    print("CurrentDownloadGame Count : " + GameConfigs2015.CurrentDownloadGame);
					CheckForCurrentGame();
				}
			}
			else
			{
				// Wrap-around: game 1 is slot 0 of the bundle id array.
				GameConfigs2015.CurrentDownloadGame = 1;

                if (PlayerPrefs.GetString(GameConfigs2015.mee.DownloadGamesBundleIds[GameConfigs2015.CurrentDownloadGame - 1]) == "Installed")
				{
                    print("CurrentDownloadGame at Reset Count : " + GameConfigs2015.CurrentDownloadGame);
					CheckForCurrentGame();
				}
			}
		}
		else
		{
			if (MenuManager.myScript != null)
			{
				MenuManager.myScript.Check_InAppButtons();
			}
			print("User Installed all Games at Check For Current Game");
		}
    }

	/// <summary>
	/// Same walk as CheckForCurrentGame, with different log text and recursion into itself.
	/// </summary>
	public void CheckForCurrentRequestGame()
	{
		if (DounloadedGamesCount < int.Parse(GameConfigs2015.mee.DownloadGamesCount))
		{
			if (GameConfigs2015.CurrentDownloadGame < int.Parse(GameConfigs2015.mee.DownloadGamesCount))
			{
                GameConfigs2015.CurrentDownloadGame++;
                if (PlayerPrefs.GetString(GameConfigs2015.mee.DownloadGamesBundleIds[GameConfigs2015.CurrentDownloadGame - 1]) == "Installed")
				{
                    print("Game Installed Count : " + GameConfigs2015.CurrentDownloadGame);
					CheckForCurrentRequestGame();
				}
			}
			else
			{
				GameConfigs2015.CurrentDownloadGame = 1;
                if (PlayerPrefs.GetString(GameConfigs2015.mee.DownloadGamesBundleIds[GameConfigs2015.CurrentDownloadGame - 1]) == "Installed")
				{
                    print("Game Installed Count : " + GameConfigs2015.CurrentDownloadGame);
					CheckForCurrentRequestGame();
				}
			}
		}
		else
		{
            if (MenuManager.myScript != null)
            {
                MenuManager.myScript.Check_InAppButtons();
            }
			print("User Installed all Games at check for Check For Current RequestGame");
		}
	}
    //InGame Rewards
    //Download Game REWARD
}
