/*
 * Answers FBLoginButton.LoginEvent, subscribed in Awake. When FB.IsLoggedIn is true it calls
 * FB.Logout and raises LoggedInEvent(false) at once. Otherwise it passes OnLoggedIn to FB.Login as
 * the callback, which raises the event with the result and shares first if IsShareOnLoggedIn was
 * set.
 */
using UnityEngine;

/// <summary>
/// Facebook behind FBLoginButton: a login click logs in or out, raises LoggedInEvent with the new
/// state and shares where the button asked for it.
/// </summary>
public class FBMainMenu : MonoBehaviour
{
    public static FBMainMenu Instance;
    public static bool IsFBPopupOpened = false;
    public static bool IsShareOnLoggedIn = false;
    public static bool OpenPopupOnLoggedIn = false;
    public static bool ShoouldShowScores = false;

    public delegate void LoggedIn(bool isLoggedIn);
    public static event LoggedIn LoggedInEvent;

    void Awake()
    {
        Instance = this;
        FBLoginButton.LoginEvent += OnLoginClicked;
    }

    void OnLoginClicked()
    {
        if (FB.IsLoggedIn)
        {
            FB.Logout();
            // The null check avoids raising an event that has no subscribers, which would throw.
            if (LoggedInEvent != null) LoggedInEvent(false);
        }
        else
        {
            FB.Login("public_profile,email", OnLoggedIn);
        }
    }

    void OnLoggedIn(bool isLoggedIn)
    {
        if (LoggedInEvent != null) LoggedInEvent(isLoggedIn);
        if (isLoggedIn && IsShareOnLoggedIn)
        {
            ShareLevelComplete();
        }
        // The flags are cleared after either outcome, so a request to share applies to one login
        // attempt only.
        IsShareOnLoggedIn = false;
        OpenPopupOnLoggedIn = false;
        ShoouldShowScores = false;
    }

    public void ShareLevelComplete()
    {
        FB.ShareLink(gameConfigs.FBShareURL, gameConfigs.mee.gameName, gameConfigs.mee.FBCaption, gameConfigs.FBShareIcon);
    }

    public void InviteShare()
    {
        FB.AppRequest("Come and play " + gameConfigs.mee.gameName + " with me!");
    }
}
