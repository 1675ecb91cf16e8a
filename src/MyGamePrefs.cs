/// <summary>
/// The PlayerPrefs keys of the game, and the page the player came back from.
/// </summary>
public class MyGamePrefs
{
    public const string UnlockedGuns = "UnlockedGuns";
    public const string TotalCoins = "TotalCoins";
    public const string SelectedGun = "SelectedGun";
    public const string Is_Rated = "Is_Rated";
    public const string Is_Shared = "Is_Shared";
    public static string[] GunBestScore = GunKeys("GunBestScore");
    public static string[] GunsUsedTimes = GunKeys("GunsUsedTimes");
    public static string CameFrom = string.Empty;

    static string[] GunKeys(string prefix)
    {
        string[] keys = new string[50];
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i] = prefix + i;
        }
        return keys;
    }
}
