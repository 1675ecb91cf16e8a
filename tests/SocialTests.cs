/*
 * Drives the menu through the sign-in, leaderboard, achievement, Facebook and share commands, then
 * checks the printed lines, the button labels and the static flags they leave behind. Small
 * helpers find the sign-in label, the Facebook label and the FBLoginButton by scene path, tap the
 * Facebook button and let it settle, and build the unlocked-guns preference. Each test restarts
 * the game first. A callback passed to Play.Start or Play.ToMenu runs after the reset and before
 * any scene loads, so a preference set there is what the game sees at launch.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests
{
    /// <summary>
    /// These are the positions in the 50-character unlocked-guns string that Guns marks. The
    /// achievements test expects exactly these ten, set to '1', to unlock achievement_1 through
    /// achievement_10.
    /// </summary>
    static readonly int[] AchFlags = { 1, 4, 6, 9, 14, 18, 21, 24, 29, 49 };

    static string SignText() => Play.Find("Canvas/BtnSignText").GetComponent<Text>().text;

    static string FbText() => Play.Find("Canvas/FBLoginButton/FBLoginText").GetComponent<TextMesh>().text;

    static FBLoginButton FbButton() => Play.Find("Canvas/FBLoginButton").GetComponent<FBLoginButton>();

    /// <summary>
    /// The wait is 0.6 s because the Facebook test shows a login is not finished 0.4 s after a tap
    /// but is finished by 0.6 s.
    /// </summary>
    static void Tap() => Play.Do("tap FBLoginButton", "wait 0.6");

    /// <summary>
    /// With flagged true, only the AchFlags positions are '1'. For example, index 0 is '0', 1 is
    /// '1', 2 and 3 are '0' and 4 is '1'. With false the string is the exact inverse, so every gun
    /// except the flagged ones is unlocked.
    /// </summary>
    static string Guns(bool flagged) => new string(Enumerable.Range(0, 50).Select(i => AchFlags.Contains(i) == flagged ? '1' : '0').ToArray());

    [Fact]
    public void SignInIsAskedOnFirstLaunchOnlyAndTheButtonFollowsIt()
    {
        // A fresh start has no PlayingForFirstTime preference. By 6 s the game has signed in
        // exactly once and stored the preference as 1.
        Play.Start();
        Play.Do("wait 6");
        Assert.Equal(1, Play.Count("[play games] signed in"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayingForFirstTime"));
        Assert.Equal("Sign Out", SignText());
        // Call_Authenticate toggles the state: while signed in it signs out, and the label
        // follows.
        Play.Do("wait 5", "click BtnAct_AdsRelated.Call_Authenticate", "wait 2");
        Assert.False(PlayGameServices.isSignedIn());
        Assert.Equal("Sign In", SignText());
        // The label is checked again after going back and waiting, so it must come from the
        // sign-in state and not from the last click.
        MenuTests.Back();
        Play.Do("wait 1.1");
        Assert.Equal("Sign In", SignText());
        Play.Do("click AdsManager.Call_GPAuthenticate", "wait 3");
        Assert.True(PlayGameServices.isSignedIn());
        Assert.Equal("Sign Out", SignText());

        // When the relaunch already has PlayingForFirstTime set to 1, the game skips the automatic
        // sign-in.
        Play.ToMenu(() => PlayerPrefs.SetInt("PlayingForFirstTime", 1));
        Play.Do("wait 5");
        Assert.False(PlayGameServices.isSignedIn());
        Assert.Equal("Sign In", SignText());
    }

    [Fact]
    public void AchievementsAndLeaderboardOpenOnSignInOnceAndFlaggedGunsUnlock()
    {
        Play.ToMenu(() => PlayerPrefs.SetInt("PlayingForFirstTime", 1));
        // The player starts signed out, so showing the leaderboard first signs in, with a best
        // score of 0.
        Play.Do("click BtnAct_AdsRelated.Call_LbShow");
        Assert.True(PlayGameServices.isSignedIn());
        Assert.True(Play.Printed("[play games] leaderboard leaderboard_best_score: best 0"));
        // Only the message for 40 is asserted here. The best of 70 at the end shows that Push_LB
        // also submitted.
        Play.Do("click AdsManager.PushLeaderBoardScore 40", "click AdsManager.Push_LB 70");
        Assert.True(Play.Printed("[play games] score 40 submitted to leaderboard_best_score"));
        PlayerPrefs.SetString(MyGamePrefs.UnlockedGuns, Guns(false));
        // No flagged gun is unlocked, so CheckAch unlocks nothing. Signing out and then showing
        // achievements signs in again, yet the leaderboard stays at one opening because both
        // show-on-sign-in flags are false.
        Play.Do("click AdsManager.CheckAch", "click BtnAct_AdsRelated.Call_Authenticate", "click BtnAct_AdsRelated.Call_AchShow");
        Assert.Empty(PlayGameServices.achievements);
        Assert.Equal(1, Play.Count("[play games] leaderboard"));
        Assert.Equal(1, Play.Count("[play games] achievements: "));
        Assert.False(GameConfigs2015.ShowAchievementsOnSignIn || GameConfigs2015.ShowLeaderBoardsOnSignIn);

        // Every flagged gun is now unlocked, so CheckAch unlocks the ten achievements in order.
        PlayerPrefs.SetString(MyGamePrefs.UnlockedGuns, Guns(true));
        Play.Do("click AdsManager.CheckAch", "click BtnAct_AdsRelated.Call_LbShow");
        Assert.Equal(Enumerable.Range(1, 10).Select(i => "achievement_" + i), PlayGameServices.achievements);
        Assert.True(Play.Printed("[play games] leaderboard leaderboard_best_score: best 70"));
    }

    [Fact]
    public void FacebookButtonLogsInAndOutAndSharesOrInvites()
    {
        Play.ToMenu();
        Assert.Equal("Connect", FbText());
        // The login completes between 0.4 s and 0.6 s after the tap.
        Play.Do("tap FBLoginButton", "wait 0.4");
        Assert.False(FB.IsLoggedIn);
        Play.Do("wait 0.2");
        Assert.True(FB.IsLoggedIn);
        Assert.Equal("Disconnect", FbText());
        Assert.True(FbButton().gameObject.activeSelf);
        Assert.False(Play.Printed("[facebook] shared"));
        Tap();
        Assert.False(FB.IsLoggedIn);
        Assert.Equal("Connect", FbText());

        // Sharing while logged out logs in first, then shares the store link, title, description
        // and image, and clears IsShareOnLoggedIn.
        Play.Do("click BtnAct_AdsRelated.Call_FbShare", "wait 0.6");
        Assert.True(FB.IsLoggedIn);
        Assert.True(Play.Printed("[facebook] shared http://studio.example/store/details?id=com.example.gungame \"Gun Simulator\" The best gun simulator http://studio.example/images/icon.png"));
        Assert.False(FBMainMenu.IsShareOnLoggedIn);
        Play.Do("click FBMainMenu.InviteShare");
        Assert.True(Play.Printed("[facebook] app request: Come and play Gun Simulator with me!"));
    }

    [Fact]
    public void ShareLikeFeedbackAndMoreGamesOpenTheirTargets()
    {
        Play.ToMenu();
        Play.Do("click BtnAct_AdsRelated.Call_Share", "click BtnAct_AdsRelated.Call_Like", "click BtnAct_AdsRelated.Call_Feedback", "click BtnAct_AdsRelated.Call_MoreGames");
        Assert.True(Play.Printed("[phone] share: Gun Simulator\\nThe best gun simulator http://studio.example/store/details?id=com.example.gungame"));
        Assert.True(Play.Printed("[open] https://www.facebook.com/examplestudio/"));
        Assert.True(Play.Printed("[phone] mail to info@studio.example: Feedback"));
        Assert.True(Play.Printed("[open] http://studio.example/moregames/landscape.html"));
    }

    [Fact]
    public void FacebookClickIsIgnoredInPopupKeepsLoginWhenInviteOnlyAndInvitesWhenAsked()
    {
        Play.ToMenu();
        // While the popup flag is set, a tap is ignored entirely.
        FBMainMenu.IsFBPopupOpened = true;
        Tap();
        Assert.False(FB.IsLoggedIn);
        FBMainMenu.IsFBPopupOpened = false;
        Play.Do("click BtnAct_AdsRelated.Call_FBWithOutId");
        Assert.True(FB.IsLoggedIn);
        // With InviteOnly set, a tap no longer logs out.
        FbButton().InviteOnly = true;
        Tap();
        Assert.True(FB.IsLoggedIn);
        // InviteFbShare turns the share button into an app request instead of a share.
        FbButton().InviteFbShare = true;
        Play.Do("click BtnAct_AdsRelated.Call_FbShare", "wait 0.6");
        Assert.True(Play.Printed("[facebook] app request"));
        Assert.False(Play.Printed("[facebook] shared"));
    }

    [Fact]
    public void FacebookLabelFollowsFlagsAndButtonHidesWhereAsked()
    {
        Play.ToMenu();
        FBLoginButton fb = FbButton();
        // Each tap refreshes the label from the flags, in this order of precedence as tested:
        // IsAskForLives, then IsShare, then the login state.
        fb.IsAskForLives = true;
        Tap();
        Assert.Equal("Get Lives", FbText());
        fb.IsAskForLives = false;
        Tap();
        Assert.Equal("Connect", FbText());
        fb.IsShare = true;
        Tap();
        Assert.Equal("Share It", FbText());
        Assert.True(fb.gameObject.activeSelf);

        fb.IsShare = false;
        // With RefBtn empty, ShouldBeActive alone decides whether the button object stays active
        // after the taps.
        fb.RefBtn = new GameObject[0];
        fb.ShouldBeActive = true;
        Tap();
        Tap();
        Assert.Equal("Disconnect", FbText());
        Assert.True(fb.gameObject.activeSelf);
        fb.ShouldBeActive = false;
        Tap();
        Tap();
        Assert.False(fb.gameObject.activeSelf);
    }
}
