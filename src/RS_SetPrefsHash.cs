using UnityEngine;

/// <summary>
/// Stores first-run defaults: a value is written only where its key is not stored yet.
/// </summary>
public class RS_SetPrefsHash : MonoBehaviour
{
    public static RS_SetPrefsHash myScript;

    void Awake()
    {
        myScript = this;
    }

    public void SetHashPrefs_String(string key, string value)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetString(key, value);
        }
    }

    public void SetHashPrefs_Int(string key, int value)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, value);
        }
    }
}
