/*
 * Drives the game from text commands: Main registers the scene builders, loads the first scene,
 * then passes each line of standard input to Execute until input ends. Execute splits a line into
 * words, echoes it and dispatches on the first word. Commands go to Engine calls, dialog and
 * prompt answers, the MainActivity fields, or to Click and Show. An exception from any command is
 * logged with Debug.LogError and the loop goes on. Click finds a method by reflection and calls it
 * on a live script, and Show walks the transform tree printing each object's state.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game as the phone would: loads "Splash", then reads the player's commands from
/// standard input, one a line (see the README).
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The builders are registered first so Engine knows them when LoadFirstScene runs.
        Scenes.Register();
        Engine.LoadFirstScene();
        string line;
        // Console.ReadLine returns null at end of input, which ends the loop and Main.
        while ((line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public static void Execute(string line)
    {
        // Splitting on spaces with empty entries removed tolerates extra spaces: "  wait   2 "
        // gives ["wait", "2"]. A blank line yields no words and returns without an echo.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        Console.WriteLine("> " + line.Trim());
        // Commands other than click read only the second word; a missing one becomes the empty
        // string, on which the parses below throw.
        string arg = words.Length > 1 ? words[1] : string.Empty;
        try
        {
            switch (words[0])
            {
                case "wait":
                    // The invariant culture makes "0.5" parse the same under any machine locale.
                    Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "click":
                    // Words after the button name become its arguments: "click
                    // MenuManager.Set_Coin 100" passes "100".
                    Click(arg, words.Skip(2).ToArray());
                    break;
                case "tap":
                    GameObject target = GameObject.Find(arg);
                    // Unity's truth test on an object is false for a missing one, so an unknown
                    // name is ignored silently.
                    if (target)
                    {
                        Engine.Tap(target);
                    }
                    break;
                case "key":
                    // Names match case-insensitively, so "space" and "Space" both parse; an
                    // unknown name throws ArgumentException, which is logged below.
                    Engine.PressKey(Enum.Parse<KeyCode>(arg, true));
                    break;
                case "pause":
                    Engine.Pause();
                    break;
                case "resume":
                    Engine.Resume();
                    break;
                case "answer":
                    Report(NativeDialog.Answer(arg), "no open dialog has the button " + arg);
                    break;
                case "promo":
                    Report(com.bribevia.moregames.webViewClass.AnswerPromo(arg), "no prompt is open");
                    break;
                case "install":
                    com.example.passmsg.MainActivity.InstalledPackages.Add(arg);
                    Console.WriteLine("installed " + arg);
                    break;
                case "email":
                    com.example.passmsg.MainActivity.Email = arg;
                    Console.WriteLine("e-mail " + arg);
                    break;
                case "show":
                    // Only root objects start a walk and Show descends into the children, so each
                    // object is printed once.
                    foreach (GameObject go in Engine.Objects.Where(go => go.transform.parent == null))
                    {
                        Show(go.transform, string.Empty, arg);
                    }
                    break;
                case "prefs":
                    // Ordinal order sorts upper case before lower case ("Z" before "a") and does
                    // not change with culture.
                    foreach (var pref in Engine.Prefs.OrderBy(p => p.Key, StringComparer.Ordinal))
                    {
                        Console.WriteLine(pref.Key + " = " + pref.Value);
                    }
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            // An exception thrown inside a method called through MethodInfo.Invoke arrives wrapped
            // in TargetInvocationException; the inner one is logged so its real type and message
            // show.
            Exception error = e is TargetInvocationException t ? t.InnerException : e;
            Debug.LogError(error.GetType().Name + ": " + error.Message + " (" + line.Trim() + ")");
        }
    }

    static void Report(bool done, string why)
    {
        if (!done)
        {
            Console.WriteLine(why);
        }
    }

    /// <summary>
    /// A UI button: calls Type.Method on the newest live script of that type (or the static
    /// method), with the arguments converted to the method's parameters (optional ones left out
    /// take their default values), and prints what it returns.
    /// </summary>
    static void Click(string name, string[] args)
    {
        // The first part names the type and the last the method; with no dot both are the whole
        // name. A type inside a namespace can't be named, since every dot splits.
        string[] parts = name.Split('.');
        // The type is looked up in the assembly holding AdsManager; an unknown name gives null,
        // which leaves method null.
        Type type = typeof(AdsManager).Assembly.GetType(parts[0]);
        // The first public method of that name whose parameters beyond the given arguments are all
        // optional is taken: for one argument, M(int) and M(int, bool b = false) qualify, while
        // M() and M(int, int) don't.
        MethodInfo method = type?.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == parts[parts.Length - 1] && m.GetParameters().Length >= args.Length
                && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
        // Only active objects count and the type must match exactly; of several matches the last
        // in Engine.Objects order is used.
        object script = Engine.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<MonoBehaviour>())
            .LastOrDefault(b => b.GetType() == type);
        // A static method runs without a script; an instance method needs one.
        if (method == null || (!method.IsStatic && script == null))
        {
            Console.WriteLine("no button " + name + " with " + args.Length + " argument(s) here");
            return;
        }
        // Each argument string is converted to its parameter type with the invariant culture, so
        // "100" becomes int 100; a string that doesn't convert throws and is logged by Execute.
        // Optional parameters left out take their declared defaults.
        object[] values = method.GetParameters().Select((p, i) => i < args.Length ? Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
        object result = method.Invoke(method.IsStatic ? null : script, values);
        // A null result prints as nothing after "returned".
        if (method.ReturnType != typeof(void))
        {
            Console.WriteLine(name + " returned " + result);
        }
    }

    static void Show(Transform t, string path, string name)
    {
        // path is the slash-joined chain of names from the root, such as "Pistol/Magazine".
        path += t.name;
        // An empty filter prints everything; otherwise an object prints when any segment of its
        // path equals the filter, so "show Pistol" prints Pistol and all its descendants.
        if (name == string.Empty || path.Split('/').Contains(name))
        {
            GameObject go = t.gameObject;
            // A UI Text wins over a TextMesh when an object has both.
            string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMesh>()?.text;
            string sprite = go.GetComponent<SpriteRenderer>()?.sprite?.name;
            ParticleSystem particles = go.GetComponent<ParticleSystem>();
            Console.WriteLine(path + " pos " + t.position + " rot " + t.eulerAngles + " scale " + t.localScale
                + (go.activeInHierarchy ? string.Empty : " inactive")
                + (text == null ? string.Empty : " text \"" + text + "\"")
                + (sprite == null ? string.Empty : " sprite " + sprite)
                + (particles == null ? string.Empty : particles.isPlaying ? " particles playing" : " particles stopped"));
        }
        // Children are visited even when this object didn't match, so deeper matches are still
        // found.
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), path + "/", name);
        }
    }
}
