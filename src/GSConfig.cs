/// <summary>
/// Google Play Games ids of the achievements and the leaderboard (placeholders until the game is
/// published).
/// </summary>
public class GSConfig
{
    public const string ACH_1 = "achievement_1";
    public const string ACH_2 = "achievement_2";
    public const string ACH_3 = "achievement_3";
    public const string ACH_4 = "achievement_4";
    public const string ACH_5 = "achievement_5";
    public const string ACH_6 = "achievement_6";
    public const string ACH_7 = "achievement_7";
    public const string ACH_8 = "achievement_8";
    public const string ACH_9 = "achievement_9";
    public const string ACH_10 = "achievement_10";
    public const string LeaderBoardID = "leaderboard_best_score";
}
