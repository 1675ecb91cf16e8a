using UnityEngine;

/// <summary>
/// On AsyncLoaderObj: shows and hides the loading indicator while a scene loads.
/// </summary>
public class AsyncLoader : MonoBehaviour
{
    public GameObject Loader;

    void showme()
    {
        Loader.SetActive(true);
    }

    void hideme()
    {
        Loader.SetActive(false);
    }
}
