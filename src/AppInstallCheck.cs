using UnityEngine;

/// <summary>
/// Asks the phone whether a promoted game is installed; the answer stays in Is_Installed.
/// </summary>
public class AppInstallCheck : MonoBehaviour
{
    public static AppInstallCheck myScript;
    public bool Is_Installed;

    void Awake()
    {
        myScript = this;
    }

    public void IsAppInstalled(string bundleId)
    {
        Is_Installed = gameConfigs.isGameInstalled(bundleId);
    }
}
