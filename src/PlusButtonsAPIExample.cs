using UnityEngine;

/// <summary>
/// Shows and hides the Google+ buttons object.
/// </summary>
public class PlusButtonsAPIExample : MonoBehaviour
{
    public static PlusButtonsAPIExample mee;
    public GameObject Buttons;

    void Awake()
    {
        mee = this;
    }

    public void ShoweButtons()
    {
        Buttons.SetActive(true);
    }

    public void HideButtons()
    {
        Buttons.SetActive(false);
    }
}
