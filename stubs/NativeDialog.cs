// Stand-in for the native popups plugin: one dialog with a title, a message and buttons is open at
// a time; the player's answer (one of the offered buttons) goes to the caller's callback.
using System;
using UnityEngine;

public static class NativeDialog
{
    static Func<string, bool> answerOpen;

    public static void Show<T>(string title, string message, Action<T> onAnswer, params T[] buttons) where T : struct, Enum
    {
        answerOpen = result =>
        {
            foreach (T button in buttons)
            {
                if (string.Equals(button.ToString(), result, StringComparison.OrdinalIgnoreCase))
                {
                    answerOpen = null;
                    Engine.Print("[dialog] answered " + button);
                    onAnswer(button);
                    return true;
                }
            }
            return false;
        };
        Engine.Print("[dialog] " + title + ": " + message + " [" + string.Join(" / ", buttons) + "]");
    }

    /// <summary>The player's answer; false when no dialog is open or it has no such button.</summary>
    public static bool Answer(string result)
    {
        return answerOpen != null && answerOpen(result);
    }
}
