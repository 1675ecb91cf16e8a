/*
 * Checks startup, config parsing and the ad flow against config XML served over HTTP. Config edits
 * the bundled allcommon.xml, StudioServerFixture serves the result and logs requests, and Play
 * restarts the game and advances its clock. The tests then read the values parsed into the
 * gameConfigs and GameConfigs2015 statics, which scene is loaded at a given time, which ad and
 * phone lines were printed, and which requests the server logged. A second launch is simulated by
 * copying the preferences into the Play.Start callback.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using com.example.passmsg;
using UnityEngine;
using Xunit;

public class StartupTests
{
    /// <summary>
    /// Edits come in find/replace pairs: edits[i] is replaced by edits[i + 1], in order and at
    /// every occurrence. Each find must still match the text as left by the earlier pairs. For
    /// example, Config("need=\"false", "need=\"true") flips every need attribute.
    /// </summary>
    static string Config(params string[] edits)
    {
        string xml = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources/allcommon.xml"));
        for (int i = 0; i < edits.Length; i += 2)
        {
            xml = xml.Replace(edits[i], edits[i + 1]);
        }
        return xml;
    }

    /// <summary>xmlPaths3, else backupLink (one without more-games nodes), else the bundled file; menu ad image, menu at 3 s, install reported once, placeholder toasts.</summary>
    [Fact]
    public void StartupReadsTheFirstConfigFoundLoadsTheMenuAndReportsTheInstallOnce()
    {
        // The using block ensures the server process is killed and the default proxy restored even
        // when an assert fails.
        using (var server = new StudioServerFixture())
        {
            // Each replaced value reappears in an assert below. For example, adtoaddelay 40 gives
            // AdmobTimer 40, skiplevel 6 gives SkipLevel 6, and the gunpro package id ends up
            // inside FBShareURL.
            server.Serve("configs/allcommon.xml", Config("need=\"false", "need=\"true", "1_0_1234\" adtoaddelay=\"90", "5_24_13\" adtoaddelay=\"40",
                "skiplevel=\"3\" gameversion=\"1.0", "skiplevel=\"6\" gameversion=\"2.5", "1.3\" lfaddelay=\"0.7", "2.5\" lfaddelay=\"0.5",
                "gungame\"", "gunpro\"", "GUNS2016", "H3", "gamescount=\"2", "gamescount=\"1", "landscape.html", "h3.html"));
            // This backup file differs from the primary one: version 3.5, renamed mg nodes so no
            // more-games node is found, and promo code H4. It is only read once the primary file
            // is gone.
            server.Serve("backup/allcommon.xml", Config("gameversion=\"1.0", "gameversion=\"3.5", "<mg", "<nomg", "GUNS2016", "H4"));
            server.Serve("ads/menuad_landscape.png", "PNG");
            Play.Start();
            // These are set right after start, so the startup check sees the placeholder values
            // and prints both toasts.
            gameConfigs.mee.gameName = "yourgamename";
            gameConfigs.mee.gameXML_ID = 0;
            // The menu loads between 2.9 s and 3.1 s after start.
            Play.Do("wait 2.9");
            Assert.Equal("Splash", Application.loadedLevelName);
            Play.Do("wait 0.2");
            Assert.Equal("Menu", Application.loadedLevelName);
            Assert.Equal(1, server.Count("200 /ads/menuad_landscape.png"));
            Assert.True(Play.Printed("toast: Check: Game name Not mentioned"));
            Assert.True(Play.Printed("toast: Check: Xml ID not Mentioned"));
            Assert.Equal(new[] { gameConfigs.ACTION_Admob }, gameConfigs.MENUfs);
            Assert.Equal(new[] { gameConfigs.ACTION_Chart }, gameConfigs.INGAMEfs);
            Assert.Equal(new[] { gameConfigs.ACTION_Admob }, gameConfigs.LEVELCOMPLETEfs);
            Assert.Equal(new[] { gameConfigs.ACTION_Chart }, gameConfigs.LEVELFAILfs);
            Assert.Equal(40, gameConfigs.mee.AdmobTimer);
            Assert.Equal("2.5", gameConfigs.playStoreVersion);
            Assert.True(Screen.fullScreen);
            Assert.Equal(2.5f, gameConfigs.LcAdDelay);
            Assert.Equal(0.5f, gameConfigs.LfAdDelay);
            Assert.Equal(6, GameConfigs2015.SkipLevel);
            Assert.Equal("http://studio.example/store/details?id=com.example.gunpro", gameConfigs.FBShareURL);
            Assert.Equal("H3", GameConfigs2015.mee.PromoCode);
            Assert.Equal(new[] { "com.example.game1" }, GameConfigs2015.mee.DownloadGamesBundleIds);
            Assert.True(Play.Printed("webview loaded, hidden: http://studio.example/moregames/exit_h3.html"));
            // Engine.Prefs is copied here because Play.Start resets it along with every other
            // static. Only int and string values are handled when it is replayed below.
            var prefs = Engine.Prefs.ToList();
            // Deleting the primary config makes the second launch fall back to the backup link.
            server.Serve("configs/allcommon.xml", null);
            Play.Start(() =>
            {
                foreach (var p in prefs)
                {
                    if (p.Value is int i)
                    {
                        PlayerPrefs.SetInt(p.Key, i);
                    }
                    else
                    {
                        PlayerPrefs.SetString(p.Key, (string)p.Value);
                    }
                }
            });
            Play.Do("wait 0.2");
            Assert.Equal("3.5", gameConfigs.playStoreVersion);
            // The backup file has no more-games nodes, so the ad click link ends up empty.
            Assert.Equal(string.Empty, gameConfigs.MoreAdClickLink);
            Assert.Equal("H4", GameConfigs2015.mee.PromoCode);
            // Because the second launch starts with the first launch's preferences, it sends no
            // further install report, and no line with #2 appears.
            Assert.Equal(1, server.Count("installcount.php #1 ?gamesid=com.example.gungame"));
            Assert.Equal(0, server.Count("installcount.php #2"));
        }
        // The server is gone and the proxy is direct, so the game uses the bundled file and its
        // version 1.0.
        Play.Start();
        Play.Do("wait 0.2");
        Assert.Equal("1.0", gameConfigs.playStoreVersion);
    }

    /// <summary>Menu: Unity video (no AdMob loaded), update popup, referrer, image ad; in game: AdMob, then inside the timer; rating after ratingTimeInSec; level complete after LcAdDelay+1; ad click.</summary>
    [Fact]
    public void StageAdsRunThePageActionsAndTheMenuImageAd()
    {
        using (var server = new StudioServerFixture())
        {
            server.Serve("configs/allcommon.xml", Config("need=\"false", "need=\"true", "1_0_1234", "13_4_123", "gameversion=\"1.0", "gameversion=\"1.10"));
            server.Serve("ads/menuad_landscape.png", "PNG");
            // The callback sets the referrer and the installed version before any scene loads. An
            // installed 1.9 against a configured 1.10 shows the update popup, so the versions are
            // compared part by part and not as decimals.
            Play.Start(() => { MainActivity.Referrer = "utm_source=h3"; MainActivity.VersionName = "1.9"; });
            gameConfigs.mee.ratingTimeInSec = 5;
            Play.Do("wait 3.2");
            GameObject ad = Play.Find("GameConfigs2015/MenuAd");
            Assert.True(ad.activeSelf);
            Assert.True(Play.Find("GameConfigs2015/UpdatePopup").activeSelf);
            Assert.Equal("utm_source=h3", gameConfigs.myReferrer);
            // No AdMob interstitial is loaded yet at the menu, so the menu ad action falls back to
            // a Unity video.
            Assert.Equal(1, Play.Count("[ads] Unity Ads video"));
            // The second IngameAd falls inside the ad timer, so it shows nothing: still one AdMob
            // ad and one video.
            Play.Do("click AdsManager.IngameAd 2", "click AdsManager.IngameAd 2");
            Assert.Equal(1, Play.Count("admob: interstitial shown"));
            Assert.Equal(1, Play.Count("[ads] Unity Ads video"));
            Assert.False(ad.activeSelf);
            // The rating prompt appears between 2.2 s and 2.4 s after LevelCompAd, consistent with
            // LcAdDelay 1.3 + 1 = 2.3 s.
            Play.Do("click AdsManager.LevelCompAd 3", "wait 2.2");
            Assert.False(Play.Printed("[phone] rating:"));
            Play.Do("wait 0.2");
            Assert.True(Play.Printed("[phone] rating: If you enjoy playing Gun Simulator"));
            Assert.True(ad.activeSelf);
            Play.Do("click AdsManager.LevelFailAd 4", "wait 1");
            Assert.Equal(2, Play.Count("[ads] Unity Ads video"));
            // The click opens the promoted store page, and the server logs the click with its
            // target URL-encoded.
            Play.Do("click ImageLoader.MenuAdClicked", "wait 0.1");
            Assert.True(Play.Printed("[open] http://studio.example/store/details?id=com.example.promoted"));
            Assert.Equal(1, server.Count("click.php #1 ?click_from=com.example.gungame&click_to=http%3A%2F%2Fstudio.example%2Fstore%2Fdetails%3Fid%3Dcom.example.promoted&click_type=menuad"));
        }
    }

    [Fact]
    public void LoadingGoesThroughLoadingAndHidesTheLoaderAndPlusButtonsWhileEscapeTogglesMoreGames()
    {
        Play.Start();
        // After 11 s the menu is loaded. showAsyncLoader shows the loader, and Escape toggles the
        // more-games view open and then closed.
        Play.Do("wait 11", "click gameConfigs.showAsyncLoader", "key Escape");
        GameObject loader = Play.Find("GameConfigs2015/AsyncLoaderObj/Loader");
        GameObject plus = Play.Find("Managers/PlusButtons");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.True(plus.activeSelf);
        Assert.True(loader.activeSelf);
        Assert.True(gameConfigs.ismoreGamesShowing);
        Play.Do("key Escape");
        Assert.False(gameConfigs.ismoreGamesShowing);
        // The game load passes through the Loading scene and hides both the loader and the plus
        // buttons.
        Play.Do("click MenuManager.BtnAct_LaodGame", "wait 0.1");
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.True(Play.Printed("-- scene Loading"));
        Assert.False(loader.activeSelf);
        Assert.False(plus.activeSelf);
    }

    [Fact]
    public void PublicCallsReachThePhone()
    {
        Play.ToMenu();
        // The install command marks a package as installed. A fourth popup argument adds a title
        // before the message.
        Play.Do("install com.example.game1", "click gameConfigs.shareWhatsapp wa", "click gameConfigs.showCustomPopup m y n", "click gameConfigs.showCustomPopup m y n t");
        Assert.True(Play.Printed("[phone] share via WhatsApp: wa"));
        Assert.True(Play.Printed("[phone] popup: m [y / n]"));
        Assert.True(Play.Printed("[phone] popup: t: m [y / n]"));
        // subscribeCheck stays false until MainActivity supplies an address, which then also
        // appears in myEmailJava.
        Assert.False(gameConfigs.subscribeCheck());
        MainActivity.Email = "me@studio.example";
        Assert.True(gameConfigs.subscribeCheck());
        Assert.Equal("me@studio.example", gameConfigs.myEmailJava);
        // The first assert shows that a query suffix after the package id does not stop the match.
        Assert.True(gameConfigs.isGameInstalled("com.example.game1&ref=h3"));
        Assert.False(gameConfigs.isGameInstalled("com.example.game2"));
    }

    /// <summary>need false: no image; adtoaddelay under 15: the first ad waits the timer and AdMob is requested again after 1 s; a menu load due after the forced one at 10 s (on a comma-decimal phone) is not done again; st with two parts: menu forced at 10 s.</summary>
    [Fact]
    public void ConfigBranchesDecideTheMenuAdTheShortAdTimerAndTheForcedMenuLoad()
    {
        using (var server = new StudioServerFixture())
        {
            // With adtoaddelay 5 (under 15) and need left false, no /ads/ request is made and the
            // menu image stays hidden.
            server.Serve("configs/allcommon.xml", Config("1_0_1234\" adtoaddelay=\"90", "1_0_12\" adtoaddelay=\"5"));
            server.Serve("ads/menuad_landscape.png", "PNG");
            Play.Start();
            Play.Do("wait 3.2");
            Assert.Equal("Menu", Application.loadedLevelName);
            Assert.Equal(0, server.Count("/ads/"));
            Assert.False(Play.Find("GameConfigs2015/MenuAd").activeSelf);
            Assert.False(Play.Find("GameConfigs2015/UpdatePopup").activeSelf);
            Assert.False(Play.Printed("[ads] Unity Ads video"));
            // The AdMob request is repeated 1 s after the ad, as the printed line appears between
            // 0.9 s and 1.1 s after it.
            Play.Do("wait 1", "click AdsManager.IngameAd 2", "wait 0.9");
            Assert.True(Play.Printed("admob: interstitial shown"));
            Assert.False(Play.Printed("Integer requesteddd admob"));
            Play.Do("wait 0.2");
            Assert.True(Play.Printed("Integer requesteddd admob"));
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under a comma-decimal culture, LcAdDelay still parses as 1.3. The menu load due at
            // 11 s comes after the forced one at 10 s and is not done again.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Play.Start();
                ImageLoader.mee.menuLevelLoadTime = 11;
                Play.Do("wait 12");
                Assert.Equal(1, Play.Count("-- scene Menu"));
                Assert.Equal(1.3f, gameConfigs.LcAdDelay);
            }
            finally
            {
                // CurrentCulture is restored in finally because later tests parse the config under
                // it.
                CultureInfo.CurrentCulture = culture;
            }
            // Shortening the id to two parts, 1_0, forces the menu at 10 s, between 9.9 s and 10.1
            // s.
            server.Serve("configs/allcommon.xml", Config("1_0_1234", "1_0"));
            Play.Start();
            Play.Do("wait 9.9");
            Assert.Equal("Splash", Application.loadedLevelName);
            Play.Do("wait 0.2");
            Assert.Equal("Menu", Application.loadedLevelName);
        }
    }

    /// <summary>With 'a' an AdMob turn is followed by a Unity video turn; the chart action shows a video unless ads are removed.</summary>
    [Fact]
    public void RotationAlternatesAdMobAndUnityVideoAndChartActionsStopWhenAdsAreRemoved()
    {
        using (var server = new StudioServerFixture())
        {
            // The trailing 'a' turns on alternation, and adtoaddelay 20 means each 21-s wait
            // clears the timer.
            server.Serve("configs/allcommon.xml", Config("1_0_1234\" adtoaddelay=\"90", "1_4_2a\" adtoaddelay=\"20"));
            Play.Start();
            // The ads run in this order: AdMob first, then a Unity video on the next turn, then
            // AdMob again, as the counts 1, 1 and 2 show.
            Play.Do("wait 3.2", "click AdsManager.IngameAd 2", "wait 21", "click AdsManager.IngameAd 2");
            Assert.Equal(1, Play.Count("admob: interstitial shown"));
            Assert.Equal(1, Play.Count("[ads] Unity Ads video"));
            Play.Do("wait 21", "click AdsManager.IngameAd 2");
            Assert.Equal(2, Play.Count("admob: interstitial shown"));
            Play.Do("click AdsManager.LevelFailAd 4", "wait 1");
            Assert.Equal(2, Play.Count("[ads] Unity Ads video"));
            // Once NoAdsDone is "true", the chart action shows no video, so the count stays at 2.
            PlayerPrefs.SetString(gameConfigs.NoAdsDone, "true");
            Play.Do("click AdsManager.LevelFailAd 4", "wait 1");
            Assert.Equal(2, Play.Count("[ads] Unity Ads video"));
        }
    }
}
