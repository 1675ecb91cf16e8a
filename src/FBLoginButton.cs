/*
 * Drives a login/share button. A tap or extClick waits half a second, then either sets FBMainMenu
 * flags for what to do after login and raises LoginEvent, or, when already logged in, shares,
 * invites or raises LoginEvent. The label follows FBMainMenu.LoggedInEvent, which the button
 * subscribes to while enabled, and the button hides itself after login unless ShouldBeActive is
 * set.
 */
using UnityEngine;

public class FBLoginButton : MonoBehaviour 
{
    public  delegate void Login();
    public static event Login LoginEvent;

    public TextMesh LoginText;
    public GameObject[] RefBtn;
	public bool IsAskForLives=false;
    public bool IsShare = false;
    public bool IsBeatShare = false;
    public bool IsFactShare = false;
    public bool ShouldBeActive = false;
    public bool InviteFbShare;

    public bool InviteOnly;
    public bool ShowFriendsOnLoggedIn;
    public static FBLoginButton Obj;
	
	void Awake()
	{
		Obj=this;
	}
    void Start()
    {
         // Applies the current login state at once, because the event may have fired before this
         // object subscribed.
         LoggedInEventHandler(FB.IsLoggedIn);
    }

    void openLvlselection()
    {
		if(PlusButtonsAPIExample.mee)
		PlusButtonsAPIExample.mee.HideButtons();
    }
    /// <summary>
    /// Only "shareOnly" and "FBConnect_Login" do anything; each sets IsShare before the delayed
    /// AfterClick.
    /// </summary>
    public void extClick(string action = "aa")
    {
		if(action == "shareOnly")
		{
			IsShare = true;
			Invoke("AfterClick",0.5f);
		}
		else if(action == "FBConnect_Login")
		{
			IsShare = false;
			Invoke("AfterClick",0.5f);
		}
    }

    void AfterClick()
    {
        // Every click is ignored while the FBMainMenu popup is open.
        if (FBMainMenu.IsFBPopupOpened)
            return;

        Debug.Log (" fb : "+FB.IsLoggedIn);
		if (!FB.IsLoggedIn) {
            // Logged out: these flags queue the share, the lives popup or the scores view for
            // after login, and LoginEvent is then raised if anything listens.
            if (IsShare)
                FBMainMenu.IsShareOnLoggedIn = true;
			if(IsAskForLives)
                FBMainMenu.OpenPopupOnLoggedIn = true;

            if (ShowFriendsOnLoggedIn)
                FBMainMenu.ShoouldShowScores = true;


			if(LoginEvent != null)
			LoginEvent();
		}
		else{

			if(IsAskForLives)
			{
                if (FBMainMenu.IsFBPopupOpened)
                    return;
			}
            else if (IsShare)
            {
                if (!InviteFbShare)
                {
                    if (!IsBeatShare && !IsFactShare)
                    {
                        FBMainMenu.Instance.ShareLevelComplete();
                    }
                    Debug.Log("sharing..");
                }
                else
                {
                    Debug.Log("invitesharing..");
                    FBMainMenu.Instance.InviteShare();
                }

            }
            else
            {
                if (InviteOnly)
                    return;
				LoginEvent();
			}
                    
		}
    }

    void OnMouseDown()
    {
        if (!gameConfigs.IsSubscribePopupOpened)
        {
            iTween.PunchScale(gameObject, iTween.Hash("x", .2, "y",.2, "time", .5));
            Invoke("AfterClick", .5f);
        }
    }
    void OnEnable()
    {
		FBMainMenu.LoggedInEvent += LoggedInEventHandler;
    }
    void OnDisable()
    {
		FBMainMenu.LoggedInEvent -= LoggedInEventHandler;
    }
    // deregister when we are destroyed
    void OnDestroy()
    {
		FBMainMenu.LoggedInEvent -= LoggedInEventHandler;
    }
    void LoggedInEventHandler(bool isLoggedIn)
	{
		if (!LoginText)
			return;
		
		if (isLoggedIn)
		{
			if(IsAskForLives)
			{
				LoginText.text = "Get Lives";
			}
			else if(IsShare)
			{
				LoginText.text = "Share It";
			}
			else
				LoginText.text = "Disconnect";

            // Hides only when active with ShouldBeActive false, and then only if RefBtn is empty
            // or the loaded scene is not Menu.
            if (gameObject.activeInHierarchy && ShouldBeActive == false)
                if (RefBtn.Length <= 0 || Application.loadedLevelName != "Menu")
                    gameObject.SetActive(false);
		}
		else
		{
			if(!IsShare)
				LoginText.text = "Connect";

			if(IsAskForLives)
			{
				LoginText.text = "Get Lives";
			}
		}
    }

}
