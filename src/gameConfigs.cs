/*
 * Reads a remote XML ad and game configuration, applies it, and then decides at each game screen
 * which ads, rating prompts and popups to show. Start fetches the XML from the primary URL, falls
 * back to the backup URL, and then to a TextAsset under Resources. xmlparseNSetData turns the XML
 * into per-screen action lists, ad timers, version and share settings, and values handed to
 * GameConfigs2015 and ImageLoader. Screens then call runActions, which runs loadActions on the
 * matching list and messages the same GameObject. Ad timing state (adshowenAt, requestAt,
 * nextRotAdIs) is shared between showAdMobAd, loadActions and the parser, so the parser must run
 * before ads are gated correctly.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using UnityEngine.Advertisements;

using System.Text;


/// <summary>
/// One instance lives across scene loads. Most platform features go through static calls on a Java
/// activity class via AndroidJavaClass, so those paths only work in an Android player.
/// </summary>
public class gameConfigs : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; static helpers and other scripts reach the live component through it, and the
    /// parser reads xmlDoc through it as well.
    /// </summary>
    public static gameConfigs mee;
    
    // if u need substriber pop-up in certain levels
    public List<int> SubscribePopupInThisLevels;

    /// <summary>
    /// When false, runActions returns right after recording the level, so no page actions or page
    /// messages run; it also gates the first-install report in Start.
    /// </summary>
    public static bool  ForMobile = true;
    public static bool LoadedNextScene = false;  // true once the menu load has started, by internal game logic or by the loadNextSceneForceFully() timer; a new menu ad request clears it

    /// <summary>
    /// Per-screen action lists, filled by checkpages from the config string and consumed by
    /// loadActions. Entries are only appended, so a screen code listed twice in a key string runs
    /// that action twice.
    /// </summary>
    public static List<string> MENUfs = new List<string>();
    public static List<string> INGAMEfs = new List<string>();
    public static List<string> LEVELCOMPLETEfs = new List<string>();
    public static List<string> LEVELFAILfs = new List<string>();
    public static List<string> OTHERSfs = new List<string>();

    /// <summary>
    /// runActions compares its argument against these exact strings, so callers must pass one of
    /// them.
    /// </summary>
    public static string MENU_page = "menupage", INGAME_page = "ingamepage", LEVELCOMPLETE_page = "levelcompletpage", LEVELFAIL_page = "levelfailpage", OTHER_page = "otherspage";
    public static string ACTION_Promo = "Actionpromo";
    public static string myReferrer = string.Empty, myEmailJava = string.Empty;

    public static string ACTION_Admob = "Actionadmob", ACTION_Chart = "Actionchartboost";

    /// <summary>
    /// Minimum gap in seconds between interstitials. The XML attribute adtoaddelay can replace it,
    /// and requestAt and adshowenAt are derived from it.
    /// </summary>
    public int AdmobTimer = 90;   // Timer in Seconds

    public static string imgLinkTo;

    public static string menuAdClickLink = string.Empty;
    public static string MoreAdClickLink = string.Empty;

    /// <summary>
    /// Declared but not read in this class's code.
    /// </summary>
    public static string needChartBoost;

    public string adMobID = "admobid";

    /// <summary>
    /// While true, ads show even after the no-ads purchase, the menu ad is forced on, and a Unity
    /// Ads action is added to the menu page when the config lists none.
    /// </summary>
    public bool testingBuild = true; // change to false when release to live

    /// <summary>
    /// Selects the gameconfigs/g{id} node in the XML; Start turns 0 into 1 so a node name is always
    /// formed.
    /// </summary>
    public int gameXML_ID = 0;


    /// <summary>
    /// Set by the parser when the menu ad is enabled. While false, the parser schedules the menu
    /// scene load itself.
    /// </summary>
    private bool needMenuAd = false;
    private string menuAdImgPath = string.Empty;
    public static bool 	needAdRotationVungle = false;


    public string backupLink = "yourcompanypath/allcomman.xml";

    public string xmlPaths3 = "s3bucketpath/allcomman.xml";

    /// <summary>
    /// Set by an 'a' in a config key string; switches loadActions to alternate between the Java ad
    /// and Unity Ads.
    /// </summary>
    bool needAdRotation = false;


    public string supportEmail = "info@studio.example";

    /// <summary>
    /// PlayerPrefs key, not a value; "true" under it means ads are removed. The parser seeds it
    /// with "false" when absent.
    /// </summary>
    public static string NoAdsDone = "noadsdata";
    public static bool ismoreGamesShowing = false;
    public static bool IsFBLoggedIn = false;

    static bool firstTimeAdmob = true;
    /// <summary>
    /// Time of the last interstitial. Starting at minus the timer makes Time.time &gt; adshowenAt +
    /// AdmobTimer true from the first second, e.g. -90 + 90 = 0.
    /// </summary>
    float adshowenAt = -90;
    /// <summary>
    /// Delay before the next ad preload; it defaults to 90 - 15 and the parser recomputes it from
    /// AdmobTimer.
    /// </summary>
    int requestAt = 75;
    public static int currentLevelNumberU5 = 0;

    public static string gamePackageID = string.Empty, adonRewardTEmp = "yes";
    public static float LcAdDelay = 1.3f, LfAdDelay = 0.7f;
    bool firstTimeImpression = false;
    [HideInInspector]
    public List<int> ratingPopupInThisLevels = new List<int>( new int[] { 
             1, 7, 13, 27, 39, 45, 63 
             });
    [HideInInspector]
    public List<int> invitePopupInThisLevels = new List<int>( new int[] { 
            10,18, 33, 49, 57, 72, 85, 99 , 125, 140, 155, 175, 205, 230,
             });
    /// <summary>
    /// Base time for the rating prompt; the prompt is due once Time.time passes popUpTiming +
    /// ratingTimeInSec.
    /// </summary>
    float popUpTiming = 1;


    public static string playStoreVersion = "0.1", FBShareURL = "https://www.facebook.com/examplestudio/", FBShareIcon = string.Empty;



    public string gameName = "yourgamename";

    public GameObject newExitObjectU5;  // exit


    public static bool IsSubscribePopupOpened = false;


    /// <summary>
    /// Passes the URL plus the name and description joined by a newline to a Java share call.
    /// </summary>
    public void ShareNativePopup(string GameUrl, string GameName, string Description)
    {
        using (AndroidJavaClass main1 = new AndroidJavaClass("com.bribevia.moregames.webViewClass"))
        {
            main1.CallStatic("nativeshare", new object[] { GameUrl, GameName + "\n" + Description });
        }

    }


    /// <summary>
    /// The Java side returns either "no" (any case) or an email text; a non-"no" answer is kept in
    /// myEmailJava and counts as subscribed.
    /// </summary>
    public static bool subscribeCheck()
    {
        AndroidJavaClass java1 = new AndroidJavaClass("com.example.passmsg.MainActivity");
        string myEmailText = java1.CallStatic<string>("getEmailNow");
        if (myEmailText.ToLower() == "no")
        {
            return false;
        }
        else
        {
            myEmailJava = myEmailText;
            return true;
        }
    }



    /// <summary>
    /// Empty body; calling it has no effect.
    /// </summary>
    public static void subscribeMeNow(string myEmailText, bool Conformation)
    {

    }

    /// <summary>
    /// Adds supportEmail as the third argument, so callers give only the subject and body.
    /// </summary>
    public void sendGmailFeebBack(string subject, string text)
    {
        AndroidJavaClass UnityClass = new AndroidJavaClass("com.example.passmsg.MainActivity");
        UnityClass.CallStatic("sendGmail", new object[] { subject, text, supportEmail });
    }

    [HideInInspector]
    public int ratingTimeInSec = 0;

    /// <summary>
    /// Holds the action currently processed by loadActions; the parameter of runActions shadows it.
    /// </summary>
    string actionn = string.Empty;

    // AsyncLoader
    public GameObject AsyncLoaderObj;

    // Name of the XML in Resources
    public string xmlNameInResouse = "allcommon";

    public string FBCaption = string.Empty;


    /// <summary>
    /// Both the singleton and the scene-load fallback start here, before Start begins the XML
    /// download, so the timer runs even if the config never arrives.
    /// </summary>
    void Awake()
    {
        // Keeps this object, and its pending Invoke and coroutine calls, alive through the menu
        // scene load it triggers.
        DontDestroyOnLoad(gameObject);
        mee = this;
        StartCoroutine(loadNextSceneForceFully(10f));  // incase something goes wrong with game logic to auto load scene
    }



    /// <summary>
    /// Runs as a coroutine so it can wait on the config download before passing IDs to Java and
    /// loading the local XML.
    /// </summary>
    IEnumerator Start()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID",false);

        // The key is written before the report is sent, so a failed install report is not retried
        // on later launches.
        if (ForMobile && !PlayerPrefs.HasKey("firsttimeinstall"))
        {
            PlayerPrefs.SetString("firsttimeinstall", "true");
            // store the installation of the game at the server
            StartCoroutine(installstore());
        }

        // These checks only toast and log for unedited default values; except for gameXML_ID they
        // leave the values unchanged.
        if (gameName == "yourgamename")
        {
            Debug.LogWarning("Nullll error gamename not mentioned...");
            jarToast("Check: Game name Not mentioned..");
        }
        if (testingBuild)
        {
            jarToast("Check: Its Only For Testing, Not a Release Build, All Ads are ON");
        }
        if (gameXML_ID == 0)
        {
            gameXML_ID = 1;
            Debug.LogWarning("Nullll Error...You forgot to change gameXML_ID..?");
            jarToast("Check: Xml ID not Mentioned.");
        }
        if (adMobID == "admobid")
        {
            Debug.LogWarning("Nullll Error...Admob ID..?");
            jarToast("Check: Admob ID not Mentioned.");
        }

        // The primary config download. On success the backup and local XML are never parsed; on
        // failure loadBackupUrl runs as a separate coroutine and Start continues right away.
        WWW wwws3 = new WWW(xmlPaths3);
        yield return wwws3;
        if (wwws3.error == null)
        {
            xmlparseNSetData(wwws3.text);
        }
        else
        {
            Debug.Log("Unity XMl S3 ERROR111: " + wwws3.error);
            StartCoroutine(loadBackupUrl());
        }

        AndroidJavaClass UnityClass = new AndroidJavaClass("com.example.passmsg.MainActivity");
        UnityClass.CallStatic("SetIDsToJar", new object[] { adMobID, gameName });


        // Load from Resources
        textAsset = (TextAsset)Resources.Load(xmlNameInResouse);
        if (textAsset == null)
        {
            jarToast("Check: Not Found " + xmlNameInResouse + " XML in Resource");
        }

        // Second initialization attempt, made only when the platform is supported and the first
        // call has not taken effect; otherwise only a log line is written.
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }
        else
        {
            Debug.Log("Platform not supported UnityAds");
        }

    }

    /// <summary>
    /// Second link in the config chain: backup URL first, then the bundled Resources XML through
    /// forlocalXML.
    /// </summary>
    IEnumerator loadBackupUrl()
    {
        WWW www = new WWW(backupLink);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("Samtm xml is loading from backup path");
            xmlparseNSetData(www.text);

        }
        else
        {
            Debug.Log("Unity XMl Backup ERROR22: " + www.error);
            forlocalXML();
        }
    }
    /// <summary>
    /// Tries an interstitial when the gap has passed and ads are allowed, then returns. When the
    /// timer gate or the no-ads check stops it, it falls through to the rating prompt check
    /// instead.
    /// </summary>
    void showAdMobAd()
    {
        if (Time.time > adshowenAt + AdmobTimer)
        {
            if (PlayerPrefs.GetString(NoAdsDone) != "true" || testingBuild)
            {
                AndroidJavaClass UnityClass1 = new AndroidJavaClass("com.example.passmsg.MainActivity");
                // The Java call returns a status string; an empty or null result means the Java
                // library lacks this method, and more than two characters means an ad was shown.
                string adResult = UnityClass1.CallStatic<string>("SHOWADMOB");

                if (adResult == null || adResult == string.Empty)
                {
                    jarToast("Error you are using Old Jar file, Take latest Jar from Sam TM ");
                }

                // After a Java ad, rotation moves to Unity Ads and a preload is scheduled. With
                // AdmobTimer 90 the next request comes after 75 s, or 150 s when rotating, since
                // every other slot goes to Unity Ads.
                if (adResult != null && adResult.Length > 2)
                {
                    firstTimeImpression = true;
                    nextRotAdIs = 2;
                    adshowenAt = Time.time;
                    print("Integer ready showing admob in GameConfigs");

                    if (needAdRotation)
                        Invoke("nextRequest", requestAt * 2);
                    else
                        Invoke("nextRequest", requestAt);
                }
                else
                {
                    // No Java ad was available, so the "normal" Unity Ads placement is shown
                    // instead. adshowenAt is left unchanged, so the gap timer does not restart.
                    Advertisement.Show("normal");
                    nextRotAdIs = 1;
                }
                return;
            }
        }

        print("Integer NoAdmobtoDisplay reson=__Noads=" + PlayerPrefs.GetString(NoAdsDone));


        // A value of 0 turns the rating prompt off.
        if (ratingTimeInSec != 0)
        {
            if (Time.time > popUpTiming + ratingTimeInSec)
            {
                if (PlayerPrefs.GetString("rated") == "false")
                {
                    AndroidJavaClass UnityClass = new AndroidJavaClass("com.example.passmsg.MainActivity");
                    UnityClass.CallStatic("SHOWRATING", new object[] { "If you enjoy playing " + gameName + ", please take a moment to rate it. Thanks for the support!" });
                    print("Integer showing rating2");
                    // Pushes the next prompt two periods past now. With ratingTimeInSec 60 and a
                    // prompt at t=200, popUpTiming becomes 320, so the next prompt can come only
                    // after t=380.
                    popUpTiming = Time.time + ratingTimeInSec * 2;
                }
                else
                {
                    print("sam tm already rated..");
                }
            }
        }

    }

    /// <summary>
    /// Called by Invoke from showAdMobAd so the next Java ad is loaded before the gap ends.
    /// </summary>
    void nextRequest()
    {
        AndroidJavaClass UnityClass = new AndroidJavaClass("com.example.passmsg.MainActivity");
        UnityClass.CallStatic("LOADADMOB");
        print("Integer requesteddd admob...");
    }

    /// <summary>
    /// Polled each frame from Update. Escape flips ismoreGamesShowing unless the subscribe popup is
    /// open.
    /// </summary>
    void forRateCheck()
    {
        if (Input.GetKeyDown(KeyCode.Escape) &&  !IsSubscribePopupOpened)
        {

            Debug.Log("unity Clicked...onEscp ");
          
                if (ismoreGamesShowing)
                {
                    ismoreGamesShowing = false;
                }
                else
                {
                    ismoreGamesShowing = true;
                }
           
        }
    }

    /// <summary>
    /// Issues the first ad load only once per run, since firstTimeAdmob is static, and only when
    /// no-ads is not bought. With no-ads bought the flag stays true, so the menu version check in
    /// runActions repeats on every menu visit.
    /// </summary>
    public void loadAdmobForMenu()
    {
        if (firstTimeAdmob)
        {
            if (PlayerPrefs.GetString(NoAdsDone) != "true")
            {
                AndroidJavaClass UnityClass1 = new AndroidJavaClass("com.example.passmsg.MainActivity");
                UnityClass1.CallStatic("LOADADMOB");

                print("Integer frist ad requesteddd admob&UnityVideos...");
                firstTimeAdmob = false;
            }
        }
        Debug.LogError("loadAdmobForMenu");
    }

    /// <summary>
    /// Compares dotted versions as integers part by part, and missing parts count as 0. "2" against
    /// "2.0.1" compares 0 with 1 at the third part and returns false; "1.0" against "1" are equal,
    /// so the result is false.
    /// </summary>
    static bool isNewerVersion(string newer, string current)
    {
        string[] a = newer.Split('.'), b = current.Split('.');
        for (int i = 0; i < a.Length || i < b.Length; i++)
        {
            int x = i < a.Length ? int.Parse(a[i]) : 0, y = i < b.Length ? int.Parse(b[i]) : 0;
            if (x != y)
            {
                return x > y;
            }
        }
        return false;
    }

    /// <summary>
    /// Entry point that each screen calls with one of the *_page strings. The level number is
    /// stored even when ForMobile is false and nothing else runs.
    /// </summary>
    public void runActions(string actionn, int levelNumber = 1)
    {
        Debug.Log(" --> " + actionn);
        currentLevelNumberU5 = levelNumber;

        if (!ForMobile)
        {
            return;
        }
        if (actionn == MENU_page)
        {
            loadActions(MENUfs);
            // The update check runs only while the first menu ad load has not been made.
            if (firstTimeAdmob)
            {
                AndroidJavaClass mainActivity = new AndroidJavaClass("com.example.passmsg.MainActivity");
                string versionName = mainActivity.CallStatic<string>("getVersionName");

                Debug.Log("Samtm versions " + playStoreVersion + ">" + versionName);
                // Versions are compared part by part as whole numbers, so "1.10" from the config
                // beats an installed "1.9". Each part must parse as a number, or an exception is thrown.
                if (isNewerVersion(playStoreVersion, versionName))
                {
                    Debug.Log("Samtm Update version Now..");
                    if (updatePopup) {
                        updatePopup.SetActive(true);
                    }
                }
            }


            AndroidJavaClass UnityClass = new AndroidJavaClass("com.example.passmsg.MainActivity");
            string referrer = UnityClass.CallStatic<string>("getReferrernow");

            // SendMessage without options requires a receiver on this GameObject, so these method
            // names must exist in a component beside this one.
            gameObject.SendMessage("myreferrer", referrer);
            gameObject.SendMessage("onMenuPageAdEvent");

        }
        else if (actionn == INGAME_page)
        {
            //user can't see menu pages...sometimes very rare so we need to ask for it
            loadAdmobForMenu();
            loadActions(INGAMEfs);

            print("Integer in Inmgame_________________");
            gameObject.SendMessage("onIngamePageEvent");

        }
        else if (actionn == LEVELCOMPLETE_page)
        {
            loadActions(LEVELCOMPLETEfs);
            print("Integer in LEVELCOMPLETE_page_____________________");
            gameObject.SendMessage("onLevelCompletePageAdEvent");
        }
        else if (actionn == LEVELFAIL_page)
        {
            loadActions(LEVELFAILfs);
            print("Integer in LEVELFAIL_page__________________");
            // The fail page sends the same message name as the complete page, so its receiver
            // handles both cases.
            gameObject.SendMessage("onLevelCompletePageAdEvent");
        }
        else if (actionn == OTHER_page)
        {
            loadActions(OTHERSfs);
            print("Integer in OTHERS_page__________________");
            gameObject.SendMessage("onOthersPageAdEvent");
        }
    }

    /// <summary>
    /// Runs each configured action for a screen in list order. An Admob entry goes through the
    /// timer and rotation logic, and a Chart entry shows the Unity Ads "normal" placement when one
    /// is ready and ads are not removed.
    /// </summary>
    void loadActions(List<string> allActions)   //allactions are like:::: " Actionadmob", " Actionchartboost"
    {
        Debug.Log("Samtm LoadActions Count = " + allActions.Count);

        for (k = 0; k < allActions.Count; k++)
        {
            actionn = allActions[k];
            Debug.Log("Samtm unity Run Action****************" + actionn);

            if (actionn == ACTION_Admob)
            {
                if (!needAdRotation)
                {
                    Debug.Log("Samtm no Rotation Ads");
                    showAdMobAd();
                }
                else
                {
                    Debug.Log("Samtm in Rotation Mode=" + nextRotAdIs);
                    // In rotation mode, 1 means the Java ad's turn, through showAdMobAd and its
                    // own gate. 2 means Unity Ads' turn, which needs the timer gap to have passed.
                    if (nextRotAdIs == 1)
                    {
                        showAdMobAd();
                    }
                    else if (nextRotAdIs == 2 && Time.time > adshowenAt + AdmobTimer)
                    {
                        if (PlayerPrefs.GetString(NoAdsDone) != "true" || testingBuild)
                        {
                            // The turn passes back to the Java ad and the gap restarts whichever
                            // network showed, so showAdMobAd's own gate sees the older adshowenAt
                            // for this one call.
                            nextRotAdIs = 1;
                            if (Advertisement.IsReady())
                                Advertisement.Show("normal");
                            else
                                showAdMobAd();
                            adshowenAt = Time.time;
                        }
                    }
                }

            }
            else if (actionn == ACTION_Chart)
            {

                // Unlike the Admob path, testingBuild does not bypass the no-ads check here.
                if (PlayerPrefs.GetString(NoAdsDone) != "true")
                {
                    if (Advertisement.IsReady())
                        Advertisement.Show("normal");
                }
                else
                {
                    Debug.Log("samtm no chartboost reson=Noads" + PlayerPrefs.GetString(NoAdsDone));
                }
            }
        }
    }

    /// <summary>
    /// Only logs; no store or web view is opened here.
    /// </summary>
    public static void moreGames()
    {
        Debug.Log("moregames...");
    }

    /// <summary>
    /// Each character of the key string routes the action: '1'..'5' add it to the menu, in-game,
    /// level-complete, level-fail or others list, 'a' and 'v' turn on rotation flags, and other
    /// characters are ignored. For example "13a" adds it to the menu and level-complete lists and
    /// enables rotation. The loop counter is the shared field k, also used by loadActions.
    /// </summary>
    void checkpages(string keyys, string actionn)
    {
        for (k = 0; k < keyys.Length; k++)
        {
            if (keyys[k] == '1') { MENUfs.Add(actionn); }
            else if (keyys[k] == '2') { INGAMEfs.Add(actionn); }
            else if (keyys[k] == '3') { LEVELCOMPLETEfs.Add(actionn); }
            else if (keyys[k] == '4') { LEVELFAILfs.Add(actionn); }
            else if (keyys[k] == '5') { OTHERSfs.Add(actionn); }
            else if (keyys[k] == 'a') { needAdRotation = true; }
            else if (keyys[k] == 'v') { needAdRotationVungle = true; }
        }
    }

    /// <summary>
    /// Unity callback after a scene loads; it hides the loader and, outside the scene named "Menu",
    /// the extra buttons.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (AsyncLoaderObj)
        {
            AsyncLoaderObj.SendMessage("hideme",SendMessageOptions.DontRequireReceiver);
        }

        if (Application.loadedLevelName != "Menu")
        {
            if (PlusButtonsAPIExample.mee)
                PlusButtonsAPIExample.mee.HideButtons();
        }
    }

    /// <summary>
    /// Callers must assign AsyncLoaderObj first, since it is dereferenced without a check here.
    /// </summary>
    public void showAsyncLoader()
    {
        AsyncLoaderObj.SendMessage("showme", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Last step of the config chain; texts of two characters or less are treated as empty, and
    /// then nothing is parsed.
    /// </summary>
    void forlocalXML()
    {
        if (textAsset != null && textAsset.text.Length > 2)
        {
            xmlparseNSetData(textAsset.text);
        }
    }

    /// <summary>
    /// Parses the config and spreads it over this class, GameConfigs2015, ImageLoader and the Java
    /// side. Required nodes are gameconfigs/mpad, g{gameXML_ID}, skip, shareLink, promocode and
    /// downloadgamereward. Missing required nodes or attributes throw and stop the rest of setup;
    /// only adtoaddelay is guarded by try/catch.
    /// </summary>
    void xmlparseNSetData(string wwwtext)
    {
        Debug.Log("link.. " + wwwtext);
        {
            xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(wwwtext);

            XmlNode menuAdNode = xmlDoc.SelectNodes("gameconfigs/mpad")[0];
            if (menuAdNode.Attributes.GetNamedItem("need").Value == "true" || testingBuild)
            {

                // The menu ad image is chosen by orientation: img1 for portrait, img2 for
                // landscape.
                if (ImageLoader.mee.isPortraitGame)
                    menuAdImgPath = menuAdNode.Attributes.GetNamedItem("img1").Value;
                else
                    menuAdImgPath = menuAdNode.Attributes.GetNamedItem("img2").Value;

                needMenuAd = true;
                menuAdClickLink = menuAdNode.Attributes.GetNamedItem("linkto").Value;
                print("menu link to " + menuAdClickLink);
            }
            print("menu link to a ");
            XmlNode gameNode = xmlDoc.SelectNodes("gameconfigs/g" + gameXML_ID)[0];
            // The st attribute is split on '_': part 0 goes to the menu ad image loader, part 1
            // routes the Unity Ads action, and part 2 routes the Admob action, all through
            // checkpages.
            string[] keyys = gameNode.Attributes.GetNamedItem("st").Value.Split('_');
            print("menu link to b ");

            requestAt = AdmobTimer - 15;
            adshowenAt = -AdmobTimer;
            // A missing or non-numeric adtoaddelay keeps the current AdmobTimer, since the parse
            // exception is caught.
            try
            {
                if (gameNode.Attributes.GetNamedItem("adtoaddelay") != null)
                {
                    string adtoaddelayvalue = gameNode.Attributes.GetNamedItem("adtoaddelay").Value;
                    if (adtoaddelayvalue != null && adtoaddelayvalue.Length > 0)
                    {
                        AdmobTimer = int.Parse(adtoaddelayvalue);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Debug.Log("SamtmU5 error no adtoaddelay found in xml..");
            }

            // Timers under 15 s would give a zero or negative preload delay, so the preload runs
            // after 1 s instead. Otherwise, with adtoaddelay 40, requestAt is 25 and adshowenAt is
            // -40, so an ad may show right away.
            if (AdmobTimer < 15)
            {
                requestAt = 1;
                adshowenAt = -1;

            }
            else
            {
                requestAt = AdmobTimer - 15;
                adshowenAt = -AdmobTimer;
            }
            print("menu link to c ");
            if ((needMenuAd && keyys[0] != null) || testingBuild)
            {
                ImageLoader.mee.loadImageForMenuAd(keyys[0], menuAdImgPath);
            }

            // A part of "0" means no Unity Ads pages; test builds still put Unity Ads on the menu
            // page.
            if (keyys[1] != null && keyys[1] != "0")
            {
                checkpages(keyys[1], ACTION_Chart);
            }
            else if (testingBuild)
            {
                checkpages("1", ACTION_Chart);
            }
            if (keyys[2] != null)
            {
                checkpages(keyys[2], ACTION_Admob);
            }

            // Starts the rating prompt period from the moment the config is applied.
            popUpTiming = Time.time;

            print("Sam(TM) Adsetup_200 (23 July 2015),ONE time only");

            if (!PlayerPrefs.HasKey(NoAdsDone))
            {
                PlayerPrefs.SetString(NoAdsDone, "false");
            }
            if (!PlayerPrefs.HasKey("rated"))
            {
                PlayerPrefs.SetString("rated", "false");
            }

            if (!needMenuAd)
            {
                // With no menu ad to wait for, the menu scene loads after ImageLoader's delay;
                // otherwise the menu ad path triggers the load.
                Invoke("loadmenusomedelay", ImageLoader.mee.menuLevelLoadTime);
            }

            string LevelXMLNum = mee.xmlDoc.SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("levelxmlversion").Value;
            string PrefsLevelXMLNum = PlayerPrefs.GetString("XMLVersionNew", string.Empty);

            // A changed levelxmlversion, including the first run when the pref is empty, sets the
            // flag telling GameConfigs2015 to refresh its level XML, and stores the new version.
            if (LevelXMLNum != PrefsLevelXMLNum)
            {
                GameConfigs2015.ShouldUpdateXML = true;
                PlayerPrefs.SetString("XMLVersionNew", LevelXMLNum);
            }

            GameConfigs2015.SetSkipLevel();

            // Stored for the version check that runActions makes on the menu page.
            playStoreVersion = mee.xmlDoc.SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("gameversion").Value;

            string isfull = mee.xmlDoc.SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("isfullscreen").Value;
            if (isfull == "true")
            {
                Screen.fullScreen = true;
            }
            else
            {
                Screen.fullScreen = false;
            }

            // Parsed with the invariant culture, so "1.3" reads the same on devices whose locale
            // uses a comma for decimals.
            LcAdDelay = float.Parse(mee.xmlDoc.SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("lcaddelay").Value, System.Globalization.CultureInfo.InvariantCulture);
            LfAdDelay = float.Parse(mee.xmlDoc.SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("lfaddelay").Value, System.Globalization.CultureInfo.InvariantCulture);

            FBShareURL = mee.xmlDoc.SelectNodes("gameconfigs/shareLink")[0].Attributes.GetNamedItem("urlFB").Value;
            FBShareIcon = mee.xmlDoc.SelectNodes("gameconfigs/shareLink")[0].Attributes.GetNamedItem("urlICON").Value;

            //adonReward
            if (mee.xmlDoc.SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("adonReward") != null)
            {
                adonRewardTEmp = mee.xmlDoc.SelectNodes("gameconfigs/skip")[0].Attributes.GetNamedItem("adonReward").Value;
            }

            GameConfigs2015.mee.setMoreGames();


            // Subscribe popups in each level
            XmlNode gameConfigNode = mee.xmlDoc.SelectNodes("gameconfigs/skip")[0];
            // subcribeon like "3_8_15" replaces the list with levels 3, 8 and 15. A value of one
            // character or less leaves the inspector list in place.
            if (gameConfigNode.Attributes.GetNamedItem("subcribeon") != null)
            {

                if (gameConfigNode.Attributes.GetNamedItem("subcribeon").Value.Length > 1)
                {
                    string[] levels = gameConfigNode.Attributes.GetNamedItem("subcribeon").Value.Split('_');
                    mee.SubscribePopupInThisLevels = new List<int>();
                    for (int i = 0; i < levels.Length; i++)
                    {
                        mee.SubscribePopupInThisLevels.Add(int.Parse(levels[i]));
                    }
                }
            }


            // Promocodes
            GameConfigs2015.mee.PromoCode = mee.xmlDoc.SelectNodes("gameconfigs/promocode")[0].Attributes.GetNamedItem("code").Value;
            GameConfigs2015.mee.PromoCoins = mee.xmlDoc.SelectNodes("gameconfigs/promocode")[0].Attributes.GetNamedItem("promocoins").Value;


            // Games To Install
            GameConfigs2015.mee.DownloadGamesCount = mee.xmlDoc.SelectNodes("gameconfigs/downloadgamereward")[0].Attributes.GetNamedItem("gamescount").Value;

            // gamescount sets how many gamelink1..gamelinkN attributes are read. Each bundle ID is
            // the text after the first '=', e.g. "a?id=b" gives "b".
            if (int.Parse(GameConfigs2015.mee.DownloadGamesCount) > 0)
            {
                GameConfigs2015.mee.DownloadGamesLinks = new string[int.Parse(GameConfigs2015.mee.DownloadGamesCount)];
                GameConfigs2015.mee.DownloadGamesBundleIds = new string[int.Parse(GameConfigs2015.mee.DownloadGamesCount)];
                print("DownloadGamesReward : " + int.Parse(GameConfigs2015.mee.DownloadGamesCount));
                for (int i = 0; i < GameConfigs2015.mee.DownloadGamesLinks.Length; i++)
                {
                    if (mee.xmlDoc.SelectNodes("gameconfigs/downloadgamereward")[0].Attributes.GetNamedItem("gamelink" + (i + 1)).Value != null)
                    {
                        GameConfigs2015.mee.DownloadGamesLinks[i] = mee.xmlDoc.SelectNodes("gameconfigs/downloadgamereward")[0].Attributes.GetNamedItem("gamelink" + (i + 1)).Value;
                        string[] tempDownloadURL = GameConfigs2015.mee.DownloadGamesLinks[i].Split(new string[] { "=" }, System.StringSplitOptions.None);
                        GameConfigs2015.mee.DownloadGamesBundleIds[i] = tempDownloadURL[1];
                    }
                }
            }

            // The exit page URL comes from mg1 for portrait and mg2 for landscape; the web view
            // preloads it with "justloaddontshow" so it is ready before it is shown.
            if (xmlDoc.SelectNodes("gameconfigs/mg1") != null && xmlDoc.SelectNodes("gameconfigs/mg2") != null)
            {
                if (xmlDoc.SelectNodes("gameconfigs/mg1")[0] != null)
                {
                    if (xmlDoc.SelectNodes("gameconfigs/mg1")[0].Attributes.GetNamedItem("exitlinkto") != null)
                    {
                        if (ImageLoader.mee.isPortraitGame)
                            BribeviaMoreGames.ExitPageURL = xmlDoc.SelectNodes("gameconfigs/mg1")[0].Attributes.GetNamedItem("exitlinkto").Value;
                        else BribeviaMoreGames.ExitPageURL = xmlDoc.SelectNodes("gameconfigs/mg2")[0].Attributes.GetNamedItem("exitlinkto").Value;

                        AndroidJavaClass main = new AndroidJavaClass("com.bribevia.moregames.webViewClass");
                        main.CallStatic("showWebView", new object[] { BribeviaMoreGames.ExitPageURL, ImageLoader.mee.gamePackageName, "justloaddontshow" });

                    }
                }
            }

        }

    }

    /// <summary>
    /// Reached by Invoke from the parser when there is no menu ad.
    /// </summary>
    void loadmenusomedelay()
    {
        // This marks the scene switch as handled, so loadNextSceneForceFully does not load the
        // menu a second time; where that has loaded it already, nothing is done. The menu ad path
        // calls this too, once its image is in.
        if (LoadedNextScene)
        {
            return;
        }
        LoadedNextScene = true;
        ImageLoader.mee.AsyncOperationObj = Application.LoadLevelAsync(ImageLoader.mee.menuLevelName);
    }

    /// <summary>
    /// Started in Awake with 10 s; it shares LoadedNextScene with loadmenusomedelay, so whichever
    /// runs first does the load.
    /// </summary>
    IEnumerator loadNextSceneForceFully(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // incase something goes wrong with game logic to load next scene automatically, Load Next Scene forcefully 
        //  depends on waitTime, instead of normal loading from scene logic
        if (LoadedNextScene == false)
        {
            Debug.Log("-- Loading next scene forcefully");
            LoadedNextScene = true;
            ImageLoader.mee.AsyncOperationObj = Application.LoadLevelAsync(ImageLoader.mee.menuLevelName);
        }
    }


    /// <summary>
    /// Only the Escape toggle is polled per frame; ads and popups run when screens call runActions.
    /// </summary>
    void Update()
    {
        forRateCheck();
    }


    /// <summary>
    /// Public wrapper so callers without a coroutine context can report a click; the result is only
    /// logged.
    /// </summary>
    public void clickstorePHP(string to, string typee)
    {
        StartCoroutine(clickstore(to, typee));
    }

    IEnumerator clickstore(string to, string typee)
    {
        {
            WWW www = new WWW("http://studio.example/gamedownload/click.php" + "?click_from=" + gamePackageID + "&click_to=" + to + "&click_type=" + typee);
            yield return www;
            if (www.error == null)
            {
                print("Integer stored click to server.." + to + " " + typee);
            }
            else
            {
                print("Error at click to server.." + www.error);
            }
        }

    }

    /// <summary>
    /// Reports one install for gamePackageID; Start calls it once, the first time the game runs on
    /// a device.
    /// </summary>
    IEnumerator installstore()
    {
        WWW www = new WWW("http://studio.example/gamedownload/installcount.php" + "?gamesid=" + gamePackageID);
        yield return www;
        if (www.error == null)
        {
            print("Integer stored install to server..");
        }
        else
        {
            print("Error at install to server.." + www.error);
        }

    }


    public void shareWhatsapp(string msg)
    {
        jarclass("shareWhatsapp", msg);
    }

    public void shareTwitter(string msg)
    {
        jarclass("shareTwitter", msg);
    }
    public void shareFBMessenger(string msg)
    {
        jarclass("shareFBMessenger", msg);
    }




    //other useful methods
    public void jarToast(string msgg)
    {
        jarclass("showUnityMsg", msgg);
    }

    /// <summary>
    /// Calls the named static Java method with one string argument and logs it; the share and toast
    /// helpers above all go through it.
    /// </summary>
    public void jarclass(string method, string msgg)
    {
        AndroidJavaClass UnityClass1 = new AndroidJavaClass("com.example.passmsg.MainActivity");
        UnityClass1.CallStatic(method, new object[] { msgg });
        Debug.Log("JarClass Method=" + method + " LogMsg=" + msgg);
    }

    public void usePromoCode(string message, string codee)
    {
        AndroidJavaClass UnityClass1 = new AndroidJavaClass("com.example.passmsg.MainActivity");
        UnityClass1.CallStatic("showPromoCode", new object[] { message, codee });

    }

    /// <summary>
    /// Drops everything from the first '&amp;' on, so "game.one&amp;x=y" is checked as "game.one".
    /// The Java side answers with a string, and only "true" counts as installed.
    /// </summary>
    public static bool isGameInstalled(string gamePackageID)
    {
        gamePackageID = gamePackageID.Split('&')[0];
        AndroidJavaClass UnityClass1 = new AndroidJavaClass("com.example.passmsg.MainActivity");
        string installed = UnityClass1.CallStatic<string>("isInstalled", new object[] { gamePackageID });
        if (installed == "true")
        {
            return true;
        }
        else { return false; }
    }


    /// <summary>
    /// An empty title selects the three-argument Java popup; any title is passed as a fourth
    /// argument.
    /// </summary>
    public void showCustomPopup(string message, string yesbuttonname, string caclebutonname, string titlee = "")
    {
        Debug.Log("UnlockAllBikes");
        if (titlee == string.Empty)
        {
            AndroidJavaClass UnityClass = new AndroidJavaClass("com.example.passmsg.MainActivity");
            UnityClass.CallStatic("SHOWPOPUP", new object[] { message, yesbuttonname, caclebutonname });
        }
        else
        {
            AndroidJavaClass UnityClass = new AndroidJavaClass("com.example.passmsg.MainActivity");
            UnityClass.CallStatic("SHOWPOPUP", new object[] { message, yesbuttonname, caclebutonname, titlee });
        }
    }

    /// <summary>
    /// The subject joins the label directly to frompage, e.g. "Bike Racing FeedbackStandard
    /// UID=...". The body carries two level-unlock counters from PlayerPrefs.
    /// </summary>
    public void FeedBack(string frompage = "Standard")
    {

        sendGmailFeebBack("Bike Racing Feedback" + frompage + " UID=" + PlayerPrefs.GetString("userID", string.Empty),
            "\n\n\nLevels Unlocked="
            + PlayerPrefs.GetInt("levelsUnlocked_WA") + "_"
            + PlayerPrefs.GetInt("levelsUnlocked_WB") + " UID="
            + PlayerPrefs.GetString("userID", string.Empty)
            + ",\n.");

    }

    void OnDisable()
    {
    }


    /// <summary>
    /// Loop counter shared by loadActions and checkpages.
    /// </summary>
    private int k;
    /// <summary>
    /// Parsed config document; the parser reads it back through mee.xmlDoc.
    /// </summary>
    public XmlDocument xmlDoc;
    TextAsset textAsset;
    /// <summary>
    /// Optional; the version check activates it only when it is assigned.
    /// </summary>
    public GameObject updatePopup;

    /// <summary>
    /// Rotation turn read by loadActions: 1 for the Java ad, 2 for Unity Ads.
    /// </summary>
    int nextRotAdIs = 1;
}
