using UnityEngine;

/// <summary>
/// The main menu panel and its title bar; Tween_In shows the panel and slides it in from the left.
/// </summary>
public class Tween_Menu : MonoBehaviour
{
    public static Tween_Menu myScript;
    public GameObject TtlBar;
    public GameObject Panel;

    void Awake()
    {
        myScript = this;
    }

    public void Tween_In()
    {
        SlideIn(Panel);
    }

    public static void SlideIn(GameObject panel)
    {
        panel.SetActive(true);
        iTween.MoveFrom(panel, iTween.Hash("x", panel.transform.localPosition.x - 10, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutQuint));
    }
}
