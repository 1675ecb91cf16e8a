using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh, as a new process would (every static of the game and the stand-ins
/// back to its initial value), with the example's scenes, and plays the example's commands.
/// </summary>
public static class Play
{
    public static unsafe void Start(Action phone = null)
    {
        foreach (Type type in new[] { typeof(AdsManager), typeof(Engine) }.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
            {
                field.SetValue(null, null);
            }
            if (type.TypeInitializer != null)
            {
                ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
            }
        }
        phone?.Invoke();
        Scenes.Register();
        Engine.LoadFirstScene();
    }

    /// <summary>Starts the game and waits until the menu is open.</summary>
    public static void ToMenu(Action phone = null)
    {
        Start(phone);
        Do("wait 11");
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Execute(command);
        }
    }

    public static GameObject Find(string path)
    {
        return Engine.Objects.First(go => Path(go) == path);
    }

    static string Path(GameObject go)
    {
        return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }

    /// <summary>How many printed lines hold the text.</summary>
    public static int Count(string text)
    {
        return Engine.Output.Count(line => line.Contains(text));
    }

    public static bool Printed(string text)
    {
        return Count(text) > 0;
    }
}
