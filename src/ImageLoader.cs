using UnityEngine;
using System.Collections;

/// <summary>
/// Beside gameConfigs: fetches the menu ad image, then loads the menu scene after
/// menuLevelLoadTime, and shows the ad on the pages its key names ('1' menu, '2' in game,
/// '3' level complete, '5' others).
/// </summary>
public class ImageLoader : MonoBehaviour
{
    public static ImageLoader mee;
    public bool isPortraitGame = false;
    public string menuLevelName = "Menu";
    public float menuLevelLoadTime = 3;
    public string gamePackageName = string.Empty;
    public AsyncOperation AsyncOperationObj;

    // The ad with its button, which calls MenuAdClicked.
    public GameObject MenuAdObject;

    string adPages = string.Empty;
    Texture2D menuAdImage;

    void Awake()
    {
        mee = this;
        gameConfigs.gamePackageID = gamePackageName;
    }

    public void loadImageForMenuAd(string pages, string url)
    {
        adPages = pages;
        // A new request loads the menu again, even after an earlier menu load.
        gameConfigs.LoadedNextScene = false;
        StartCoroutine(loadImage(url));
    }

    IEnumerator loadImage(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            menuAdImage = www.texture;
        }
        else
        {
            Debug.Log("Menu ad image error: " + www.error);
        }
        yield return new WaitForSeconds(menuLevelLoadTime);
        // gameConfigs loads the menu, unless the forced load has loaded it since the request.
        gameObject.SendMessage("loadmenusomedelay");
    }

    void myreferrer(string referrer)
    {
        gameConfigs.myReferrer = referrer;
    }

    void onMenuPageAdEvent()
    {
        ShowMenuAdOn('1');
    }

    void onIngamePageEvent()
    {
        ShowMenuAdOn('2');
    }

    void onLevelCompletePageAdEvent()
    {
        ShowMenuAdOn('3');
    }

    void onOthersPageAdEvent()
    {
        ShowMenuAdOn('5');
    }

    void ShowMenuAdOn(char page)
    {
        MenuAdObject.SetActive(menuAdImage != null && adPages.IndexOf(page) >= 0);
    }

    public void MenuAdClicked()
    {
        Application.OpenURL(gameConfigs.menuAdClickLink);
        gameConfigs.mee.clickstorePHP(System.Uri.EscapeDataString(gameConfigs.menuAdClickLink), "menuad");
    }
}
