using UnityEngine;

/// <summary>
/// The upgrade panel; Tween_In shows it and slides it in from the left.
/// </summary>
public class Tween_Upgrade : MonoBehaviour
{
    public static Tween_Upgrade myScript;
    public GameObject Panel;

    void Awake()
    {
        myScript = this;
    }

    public void Tween_In()
    {
        Tween_Menu.SlideIn(Panel);
    }
}
