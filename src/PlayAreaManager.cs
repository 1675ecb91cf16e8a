using UnityEngine;

public class PlayAreaManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can use it from their Start. The last instance to wake wins.
    /// </summary>
    public static PlayAreaManager myScript;
    public GameObject Panel_Pause;

    void Awake()
    {
        myScript = this;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
