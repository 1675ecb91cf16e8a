using UnityEngine;
using System.Xml;
using Prime31;

/// <summary>
/// On the GameObject "GameConfigs2015" beside gameConfigs: the games to install for a reward, the
/// promo code, the skip level and the more-games link from the config, and the Play Games
/// sign-in flags.
/// </summary>
public class GameConfigs2015 : MonoBehaviour
{
    public static GameConfigs2015 mee;

    // Set from the config's downloadgamereward node; CurrentDownloadGame is 1-based.
    public string DownloadGamesCount = "0";
    public string[] DownloadGamesLinks = new string[0];
    public string[] DownloadGamesBundleIds = new string[0];
    public static int CurrentDownloadGame = 0;

    public string PromoCode = string.Empty;
    public string PromoCoins = "0";

    public static bool CSignIn = false;
    public static bool ShowAchievementsOnSignIn = false;
    public static bool ShowLeaderBoardsOnSignIn = false;
    public static bool ShouldUpdateXML = false;
    public static int SkipLevel = 0;

    void Awake()
    {
        mee = this;
        PlayGameServices.signedInEvent += OnSignedIn;
        PlayGameServices.signedOutEvent += OnSignedOut;
    }

    /// <summary>
    /// Opens what the player asked for before signing in, once.
    /// </summary>
    void OnSignedIn()
    {
        CSignIn = true;
        if (ShowAchievementsOnSignIn)
        {
            ShowAchievementsOnSignIn = false;
            PlayGameServices.showAchievements();
        }
        if (ShowLeaderBoardsOnSignIn)
        {
            ShowLeaderBoardsOnSignIn = false;
            PlayGameServices.showLeaderboard(GSConfig.LeaderBoardID);
        }
    }

    void OnSignedOut()
    {
        CSignIn = false;
    }

    static XmlNode ConfigNode(string name)
    {
        return gameConfigs.mee.xmlDoc.SelectNodes("gameconfigs/" + name)[0];
    }

    public static void SetSkipLevel()
    {
        SkipLevel = int.Parse(ConfigNode("skip").Attributes.GetNamedItem("skiplevel").Value);
    }

    /// <summary>
    /// The more-games link: mg1 for portrait games, mg2 for landscape; kept as it is when the config has no such node.
    /// </summary>
    public void setMoreGames()
    {
        XmlNode node = ConfigNode(ImageLoader.mee.isPortraitGame ? "mg1" : "mg2");
        if (node != null)
        {
            gameConfigs.MoreAdClickLink = node.Attributes.GetNamedItem("linkto").Value;
        }
    }

    public static void moreGames()
    {
        Application.OpenURL(gameConfigs.MoreAdClickLink);
    }

    /// <summary>
    /// The answer of the promo-code prompt.
    /// </summary>
    void OnPromoCodeCallFromNative(string code)
    {
        if (!string.IsNullOrEmpty(code) && code == PromoCode)
        {
            PlayerPrefs.SetInt(MyGamePrefs.TotalCoins, PlayerPrefs.GetInt(MyGamePrefs.TotalCoins) + int.Parse(PromoCoins));
            gameConfigs.mee.jarToast("Promo code accepted, " + PromoCoins + " Coins are added");
        }
        else
        {
            gameConfigs.mee.jarToast("Invalid promo code");
        }
    }
}
