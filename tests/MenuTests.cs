/*
 * xUnit tests that drive the menu scene through the Play helper's scripted steps and check the
 * effects on PlayerPrefs, on UI texts and panels, and on the lines printed by the stubbed plugins.
 * Each test starts from Play.ToMenu, sometimes with a setup action that fills stub state such as
 * GoogleIAB.products or MainActivity.InstalledPackages. Back sends the player into the game and
 * out again, so a test can check what the menu does on re-entry, optionally with a CameFrom
 * marker. Stub fields such as GoogleIAB.paid are static, so a test that sets one changes it for
 * any later code in the same process.
 */
using System.Linq;
using com.example.passmsg;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    const string Game1 = "com.example.game1", Game2 = "com.example.game2";

    /// <summary>
    /// Read straight from PlayerPrefs, so it shows the stored total even before the menu's coin
    /// texts refresh.
    /// </summary>
    static int Coins => PlayerPrefs.GetInt(MyGamePrefs.TotalCoins);

    static string Text(string path) => Play.Find(path).GetComponent<Text>().text;

    /// <summary>Goes to the game and back to the menu, as the game does; the menu is built, not started.</summary>
    internal static void Back(string cameFrom = "")
    {
        Play.Do("click MenuManager.BtnAct_LaodGame", "wait 0.1");
        // Set after the game has loaded, so the menu that follows reads this value.
        MyGamePrefs.CameFrom = cameFrom;
        // LoadLevel only requests the scene, which loads at the end of the frame, so the short
        // wait lets the menu be built before the caller checks it.
        Application.LoadLevel("Menu");
        Play.Do("wait 0.02");
    }

    [Fact]
    public void FirstRunStoresDefaultsAndTheMenuAdLoadAfterTheGameReopensTheMenuKeepingChanges()
    {
        Play.ToMenu();
        // First-run defaults: 50 coins, only the first of 50 guns unlocked, gun 1 selected, and
        // every per-gun score and use count stored as 0 (the -1 fallback proves each key exists).
        Assert.Equal(50, Coins);
        Assert.Equal("1" + new string('0', 49), PlayerPrefs.GetString(MyGamePrefs.UnlockedGuns));
        Assert.Equal(1, PlayerPrefs.GetInt(MyGamePrefs.SelectedGun));
        Assert.All(MyGamePrefs.GunBestScore.Concat(MyGamePrefs.GunsUsedTimes), key => Assert.Equal(0, PlayerPrefs.GetInt(key, -1)));
        // Changes made in the menu must survive the trip to the game and back.
        PlayerPrefs.SetInt(MyGamePrefs.TotalCoins, 70);
        PlayerPrefs.SetString(MyGamePrefs.UnlockedGuns, "11");
        PlayerPrefs.SetInt(MyGamePrefs.SelectedGun, 2);
        PlayerPrefs.SetInt(MyGamePrefs.GunBestScore[49], 9);
        // After the game is entered, the menu-ad loader is triggered with a local URL; the test
        // then expects the scene to be back on Menu with the changed values intact.
        Play.Do("click MenuManager.BtnAct_LaodGame", "wait 0.1", "click ImageLoader.loadImageForMenuAd 1 http://127.0.0.1:9/", "wait 3.1");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(70, Coins);
        Assert.Equal("11", PlayerPrefs.GetString(MyGamePrefs.UnlockedGuns));
        Assert.Equal(2, PlayerPrefs.GetInt(MyGamePrefs.SelectedGun));
        Assert.Equal(9, PlayerPrefs.GetInt(MyGamePrefs.GunBestScore[49]));
        // 70 on screen shows the menu rebuilt its coin text from the stored total, not from the
        // first run's 50.
        Assert.Equal("70", Text("Canvas/CoinsText"));
    }

    [Fact]
    public void CoinTextsFollowTheTotalEverySecondAndSetCoinAddsOrTakes()
    {
        Play.ToMenu();
        PlayerPrefs.SetInt(MyGamePrefs.TotalCoins, 80);
        // Right after the write the text still shows 50; it only follows the stored total on the
        // next one-second refresh.
        Assert.Equal("50", Text("Canvas/CoinsText"));
        Play.Do("wait 1");
        Assert.Equal("80", Text("Canvas/CoinsText"));
        Assert.Equal("80", Text("Canvas/UpgradeCoinsText"));
        // 80 - 30 = 50, and the text shows it at once, without waiting for the refresh.
        Play.Do("click MenuManager.Set_Coin -30");
        Assert.Equal(50, Coins);
        Assert.Equal("50", Text("Canvas/CoinsText"));
    }

    [Fact]
    public void MenuPanelSlidesInOrAfterLevelFailTitleFadesAndUpgradePanelSlidesIn()
    {
        Play.ToMenu();
        Back();
        Play.Do("wait 0.1");
        Transform main = Play.Find("Canvas/MenuPanel/MainPanel").transform;
        // 0.1 s after entry the main panel is active but still left of its place; 0.5 s later it
        // rests at x = 0.
        Assert.True(main.gameObject.activeSelf && main.localPosition.x < -1);
        Assert.False(Play.Find("Canvas/UpgradePanel/UpgradeButtons").activeSelf);
        Play.Do("wait 0.5");
        Assert.Equal(0, main.localPosition.x);
        // Coming back with "LF" slides in the upgrade panel instead of the main one.
        Back("LF");
        Text title = Play.Find("Canvas/MenuPanel/TitleBar/TitleText").GetComponent<Text>();
        // Alpha is forced to 0 so the title fade can be seen: part way after 0.6 s, fully opaque
        // 0.5 s later.
        title.color = new Color(1, 1, 1, 0);
        Play.Do("wait 0.1");
        Transform upgrade = Play.Find("Canvas/UpgradePanel/UpgradeButtons").transform;
        Assert.True(upgrade.gameObject.activeSelf && upgrade.localPosition.x < -1);
        Assert.False(Play.Find("Canvas/MenuPanel/MainPanel").activeSelf);
        Play.Do("wait 0.5");
        Assert.Equal(0, upgrade.localPosition.x);
        Assert.InRange(title.color.a, 0.01f, 0.99f);
        Play.Do("wait 0.5");
        Assert.Equal(1, title.color.a);
        // The marker is cleared once the menu has used it.
        Assert.Equal("", MyGamePrefs.CameFrom);
    }

    [Fact]
    public void PriceTextsShowStoredPricesOrBuyAndPromoPromptShowsSku3Price()
    {
        // Only packs 1 and 3 get prices, and the stub's queryInventory reports only given
        // products, so pack 2's text stays Buy.
        Play.ToMenu(() =>
        {
            Prime31.GoogleIAB.products["coins_pack_1"] = "$0.99";
            Prime31.GoogleIAB.products["coins_pack_3"] = "$4.99";
        });
        Assert.Equal("$0.99", Text("Canvas/PriceText1"));
        Assert.Equal("Buy", Text("Canvas/PriceText2"));
        Assert.Equal("$4.99", Text("Canvas/PriceText3"));
        Play.Do("click BtnAct_AdsRelated.Call_Promo");
        Assert.True(Play.Printed("Enter Promo Code to get Coins, worth $4.99"));
    }

    [Fact]
    public void PromoCodeAddsItsCoinsOnlyForTheRightCode()
    {
        Play.ToMenu();
        Play.Do("click BtnAct_AdsRelated.Call_Promo", "promo WRONG");
        // Without stored prices the prompt quotes $5.99, and a wrong code leaves the 50 coins
        // alone.
        Assert.True(Play.Printed("worth $5.99"));
        Assert.Equal(1, Play.Count("toast: Invalid promo code"));
        Assert.Equal(50, Coins);
        Play.Do("click BtnAct_AdsRelated.Call_Promo", "promo GUNS2016");
        // The right code adds 2000: 50 + 2000 = 2050.
        Assert.Equal(2050, Coins);
    }

    [Fact]
    public void GooglePlusButtonsShowAndHide()
    {
        Play.ToMenu();
        Play.Do("click AdsManager.HideGPlusBtn");
        Assert.False(Play.Find("Managers/PlusButtons").activeSelf);
        Play.Do("click AdsManager.ShowGPlusBtn");
        Assert.True(Play.Find("Managers/PlusButtons").activeSelf);
    }

    [Fact]
    public void PurchaseFailsUnpaidAndWhenPaidUnlocksAllGunsOrAddsCoins()
    {
        Play.ToMenu();
        // GoogleIAB.paid is still false, so the stub raises purchaseFailedEvent and nothing is
        // unlocked.
        Play.Do("click BtnAct_AdsRelated.Puchase_Check 0");
        Assert.True(Play.Printed("[billing] purchase unlock_all_guns: declined"));
        Assert.True(Play.Printed("toast: Purchase failed"));
        Assert.Equal("1" + new string('0', 49), PlayerPrefs.GetString(MyGamePrefs.UnlockedGuns));
        Assert.True(Play.Find("Canvas/BtnUnlockAllGuns").activeSelf);
        // Static: from here on every stub purchase succeeds.
        Prime31.GoogleIAB.paid = true;
        Play.Do("click BtnAct_AdsRelated.Puchase_Check 2");
        // Index 2 adds its listed coins; index 0 then unlocks all 50 guns and hides the unlock
        // button.
        Assert.Equal(50 + InAppPurchaseManager.allSkusCoins[2], Coins);
        Play.Do("click BtnAct_AdsRelated.Puchase_Check 0");
        Assert.Equal(new string('1', 50), PlayerPrefs.GetString(MyGamePrefs.UnlockedGuns));
        Assert.False(Play.Find("Canvas/BtnUnlockAllGuns").activeSelf);
    }

    [Fact]
    public void RewardVideoAddsTheCoinsOfItsType()
    {
        Play.ToMenu();
        // The stub's Show raises OnAdRewarded only for a loaded video, so the printed line also
        // proves one was loaded first.
        Play.Do("click BtnAct_AdsRelated.Call_RewardVideo 1");
        Assert.True(Play.Printed("[admob] rewarded video played"));
        Assert.Equal(50 + GoogleMobileAdsDemoScript.myScript.RewardCoins[1], Coins);
    }

    [Fact]
    public void DownloadedGameIsPaidOnceThenNextGameIsOfferedAndRetriedUntilInstalled()
    {
        Play.ToMenu();
        // Accepting marks game2 Requested and opens its store page; installing it between pause
        // and resume pays 5000 once (50 + 5000 = 5050) and moves the offer to index 1.
        Play.Do("click BtnAct_AdsRelated.Call_DownloadGameReward", "answer YES");
        Assert.True(Play.Printed("Install this game and get 5000 Coins"));
        Assert.Equal("Requested", PlayerPrefs.GetString(Game2));
        Assert.True(Play.Printed("[open] http://studio.example/store/details?id=" + Game2));
        Play.Do("pause", "install " + Game2, "resume", "pause", "resume");
        Assert.Equal(5050, Coins);
        Assert.Equal("Installed", PlayerPrefs.GetString(Game2));
        Assert.Equal(1, GameConfigs2015.CurrentDownloadGame);
        Assert.False(Play.Printed("The game is not installed yet"));
        // Game1 is not installed yet, so coming back from the store prints the retry notice and
        // pays nothing.
        Play.Do("click BtnAct_AdsRelated.Call_DownloadGameReward", "answer YES", "pause", "resume");
        Assert.True(Play.Printed("The game is not installed yet"));
        Assert.Equal(5050, Coins);
        Play.Do("answer NO", "install " + Game1);
        // Game1 is installed while away, and coming back through Back pays its 5000: 5050 + 5000 =
        // 10050.
        Back();
        Play.Do("wait 0.1");
        Assert.Equal(10050, Coins);
        Assert.Equal("Installed", PlayerPrefs.GetString(Game1));
    }

    [Fact]
    public void GamesInstalledAtStartAreSkippedAndOnlyRequestedInstallsArePaid()
    {
        // Game1 is on the phone before the menu starts, so it is marked Installed and skipped, and
        // the offer moves to index 2.
        Play.ToMenu(() => MainActivity.InstalledPackages.Add(Game1));
        Assert.Equal("Installed", PlayerPrefs.GetString(Game1));
        Assert.Equal(2, GameConfigs2015.CurrentDownloadGame);
        Play.Do("click AdsManager.MenuAd 1");
        Assert.True(Play.Find("Canvas/BtnDownloadGame").activeSelf);
        Play.Do("install " + Game2);
        Back();
        Play.Do("wait 0.1");
        Assert.Equal(2, GameConfigs2015.CurrentDownloadGame);
        // Game2 was never requested, so installing it leaves it Null and pays nothing.
        Assert.Equal("Null", PlayerPrefs.GetString(Game2));
        Assert.Equal(50, Coins);
        Play.ToMenu(() => MainActivity.InstalledPackages.UnionWith(new[] { Game1, Game2 }));
        // With both games installed the download button stays hidden.
        Assert.False(Play.Find("Canvas/BtnDownloadGame").activeSelf);
    }

    [Fact]
    public void RateAndSharePromptsComeAtListedLevelsAfterTheDelayUntilDone()
    {
        const string rate = "please take a moment to rate", share = "Share the game with your friends?";
        Play.ToMenu();
        // No rate prompt has shown after 0.9 s and one has after 1.1 s; answering RATED stores
        // Is_Rated and opens the store page, and the later CheckRate call brings no second prompt.
        Play.Do("click AdsManager.CheckRate 5 0", "click AdsManager.CheckRate 7 1", "click AdsManager.CheckRate 13 2", "wait 0.9");
        Assert.Equal(0, Play.Count(rate));
        Play.Do("wait 0.2", "answer RATED", "wait 1.5", "click AdsManager.CheckRate 1 0", "wait 0.1");
        Assert.Equal(1, Play.Count(rate));
        Assert.Equal(1, PlayerPrefs.GetInt(MyGamePrefs.Is_Rated));
        Assert.True(Play.Printed("[open] market://details?id=com.example.gungame"));
        // The share prompt is answered YES once; the later CheckShare call adds no prompt,
        // Is_Shared is stored and the phone's share line is printed.
        Play.Do("click AdsManager.CheckShare 9 0", "click AdsManager.CheckShare 10 0.5", "wait 0.6", "answer YES");
        Play.Do("click AdsManager.CheckShare 18 0", "wait 0.1");
        Assert.Equal(1, Play.Count(share));
        Assert.Equal(1, PlayerPrefs.GetInt(MyGamePrefs.Is_Shared));
        Assert.True(Play.Printed("[phone] share: Gun Simulator"));
    }
}
