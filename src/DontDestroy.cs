using UnityEngine;

/// <summary>
/// Keeps this GameObject across scene loads; placing it in a scene that loads again creates
/// duplicates.
/// </summary>
public class DontDestroy : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
