using UnityEngine;

/// <summary>
/// Fades the texts of an object to an alpha with iTween.
/// </summary>
public class AlphaScript
{
    public static void AlphFade(GameObject obj, float alpha, float time, float delay, iTween.EaseType ease, bool includeChildren)
    {
        iTween.FadeTo(obj, iTween.Hash("alpha", alpha, "time", time, "delay", delay, "easetype", ease, "includechildren", includeChildren));
    }
}
