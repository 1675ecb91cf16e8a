// Stand-in for the native popups plugin: one dialog with a title, a message and buttons is open at
// a time; the player's answer (one of the offered buttons) goes to the caller's callback.
using System;

public static class NativeDialog
{
    static Func<string, bool> answerOpen;

    public static string Title = "";
    public static string Message = "";
    public static string[] Buttons = new string[0];

    public static bool IsOpen
    {
        get { return answerOpen != null; }
    }

    public static void Show<T>(string title, string message, Action<T> onAnswer, params T[] buttons) where T : struct, Enum
    {
        Title = title;
        Message = message;
        Buttons = Array.ConvertAll(buttons, b => b.ToString());
        answerOpen = result =>
        {
            foreach (T button in buttons)
            {
                if (string.Equals(button.ToString(), result, StringComparison.OrdinalIgnoreCase))
                {
                    Close();
                    Console.WriteLine("[dialog] answered " + button);
                    if (onAnswer != null)
                    {
                        onAnswer(button);
                    }
                    return true;
                }
            }
            return false;
        };
        Console.WriteLine("[dialog] " + title + ": " + message + " [" + string.Join(" / ", Buttons) + "]");
    }

    public static bool Answer(string result)
    {
        if (answerOpen == null || result == null)
        {
            return false;
        }
        return answerOpen(result.Trim());
    }

    static void Close()
    {
        answerOpen = null;
        Title = "";
        Message = "";
        Buttons = new string[0];
    }

    public static void Reset()
    {
        Close();
    }
}
