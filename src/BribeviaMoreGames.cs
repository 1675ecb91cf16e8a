/// <summary>
/// The more-games exit page, preloaded from the config.
/// </summary>
public class BribeviaMoreGames
{
    public static string ExitPageURL = string.Empty;
}
