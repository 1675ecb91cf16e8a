// Stand-in for the Facebook SDK (sign-in service): logging in always succeeds; shares and app
// requests are printed.
using System;
using UnityEngine;

public static class FB
{
    public static bool IsLoggedIn { get; private set; }

    public static void Login(string scope, Action<bool> callback)
    {
        IsLoggedIn = true;
        Engine.Print("[facebook] logged in (" + scope + ")");
        callback?.Invoke(IsLoggedIn);
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        Engine.Print("[facebook] logged out");
    }

    public static void ShareLink(string link, string name, string caption, string picture)
    {
        Engine.Print("[facebook] shared " + link + " \"" + name + "\" " + caption + " " + picture);
    }

    public static void AppRequest(string message)
    {
        Engine.Print("[facebook] app request: " + message);
    }
}
