// Stand-in replacement of the iTween tweening library for the engine stand-in (own code, only the members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// One component per running tween, added to the target and destroyed when the tween ends.
public class iTween : MonoBehaviour
{
    /// <summary>
    /// iTween defines many more ease types; only these five exist here.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeInQuart,
        easeInQuint,
        easeOutQuint,
        easeOutExpo
    }

    enum Kind { Move, Rotate, Scale, Fade, Punch, Shake }

    Kind kind;
    Hashtable args;
    float duration = 1f;
    float delay, waited, elapsed;
    EaseType ease;
    bool isLocal, running, finished, killed;
    float[] from = new float[3];
    float[] to = new float[3];
    bool[] axes = new bool[3];
    List<Text> texts = new List<Text>();
    List<float> textAlphas = new List<float>();

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i].ToString()] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, false); }
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.Punch, false); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake, false); }

    // Removes every tween running (or waiting for its delay) on the target.
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Kill();
        }
    }

    // A tween identical to one on the target (same kind, same arguments) is dropped; the other goes on.
    static void Launch(GameObject target, Hashtable args, Kind kind, bool moveFrom)
    {
        foreach (iTween other in target.GetComponents<iTween>())
        {
            if (!other.finished && other.kind == kind && other.args.Count == args.Count
                && args.Keys.Cast<object>().All(key => other.args.ContainsKey(key) && Equals(other.args[key], args[key])))
            {
                return;
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.duration = tween.Number("time", 1f);
        tween.delay = tween.Number("delay", 0f);
        tween.ease = tween.ReadEase();
        tween.isLocal = tween.Flag("islocal", false);
        if (kind == Kind.Fade)
        {
            tween.to[0] = tween.Number("alpha", 0f);
        }
        else
        {
            tween.ReadAxes();
        }
        if (moveFrom)
        {
            // Jump to the given values now and tween back to where the object was.
            float[] now = tween.Read();
            float[] jump = (float[])now.Clone();
            for (int i = 0; i < 3; i++)
            {
                if (tween.axes[i])
                {
                    jump[i] = tween.to[i];
                }
            }
            tween.to = now;
            tween.Write(jump);
        }
    }

    // A tween begins in its first update, after the tweens already on the object have updated.
    void Update()
    {
        if (finished)
        {
            return;
        }
        if (!running)
        {
            waited += Time.deltaTime;
            if (waited < delay - 0.0001f)
            {
                return;
            }
            Begin();
            elapsed = Math.Max(0f, waited - delay);
        }
        else
        {
            elapsed += Time.deltaTime;
        }
        float t = duration > 0f ? elapsed / duration : 1f;
        if (t >= 0.9999f)
        {
            Complete();
        }
        else
        {
            Apply(t);
        }
    }

    // The delay is over: take the start values and stop running tweens of the same kind.
    void Begin()
    {
        running = true;
        foreach (iTween other in gameObject.GetComponents<iTween>())
        {
            if (other != this && other.running && !other.finished && other.kind == kind)
            {
                other.Kill();
            }
        }
        if (kind == Kind.Fade)
        {
            // Fading only changes the colour of UI Text components on the object and, by default,
            // its children, while iTween's FadeTo fades renderer materials, which this stub leaves
            // alone.
            CollectTexts(transform, Flag("includechildren", true));
        }
        else
        {
            from = Read();
        }
    }

    void Complete()
    {
        finished = true;
        Apply(1f);
        // oncompleteparams is never read, so the message is always sent with no argument, unlike
        // iTween, which passes that value.
        string message = args["oncomplete"] as string;
        if (!string.IsNullOrEmpty(message))
        {
            object value = args["oncompletetarget"];
            GameObject receiver = value is GameObject go ? go : value is Component c ? c.gameObject : gameObject;
            if (receiver)
            {
                receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            }
        }
        Kill();
    }

    void Kill()
    {
        finished = true;
        if (!killed)
        {
            killed = true;
            Destroy(this);
        }
    }

    // Sets the values for progress t (0..1); at 1 the final values are set exactly.
    void Apply(float t)
    {
        bool end = t >= 1f;
        float e = Ease(ease, Math.Clamp(t, 0f, 1f));
        if (kind == Kind.Fade)
        {
            for (int i = 0; i < texts.Count; i++)
            {
                if (texts[i])
                {
                    Color color = texts[i].color;
                    color.a = end ? to[0] : textAlphas[i] + (to[0] - textAlphas[i]) * e;
                    texts[i].color = color;
                }
            }
            return;
        }
        float[] values = Read();
        for (int i = 0; i < 3; i++)
        {
            if (!axes[i])
            {
                continue;
            }
            switch (kind)
            {
                case Kind.Move:
                case Kind.Scale:
                    values[i] = end ? to[i] : from[i] + (to[i] - from[i]) * e;
                    break;
                case Kind.Rotate:
                    values[i] = end ? to[i] : from[i] + AngleDelta(from[i], to[i]) * e;
                    break;
                case Kind.Punch:
                    values[i] = end ? from[i] : from[i] + to[i] * MathF.Sin(t * 6f * MathF.PI) * (1f - t) * (1f - t);
                    break;
                case Kind.Shake:
                    values[i] = end ? from[i] : from[i] + UnityEngine.Random.Range(-to[i], to[i]) * (1f - t);
                    break;
            }
        }
        Write(values);
    }

    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInQuart:
                return t * t * t * t;
            case EaseType.easeInQuint:
                return t * t * t * t * t;
            case EaseType.easeOutQuint:
                float u = 1f - t;
                return 1f - u * u * u * u * u;
            case EaseType.easeOutExpo:
                return 1f - MathF.Pow(2f, -10f * t);
            default:
                return t;
        }
    }

    // Shortest signed turn from one angle to another, in degrees.
    static float AngleDelta(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f)
        {
            d -= 360f;
        }
        if (d < -180f)
        {
            d += 360f;
        }
        return d;
    }

    float[] Read()
    {
        Vector3 v;
        switch (kind)
        {
            case Kind.Rotate:
                v = isLocal ? transform.localEulerAngles : transform.eulerAngles;
                break;
            case Kind.Scale:
            case Kind.Punch:
                v = transform.localScale;
                break;
            default:
                v = isLocal ? transform.localPosition : transform.position;
                break;
        }
        return new float[] { v.x, v.y, v.z };
    }

    void Write(float[] values)
    {
        Vector3 v = new Vector3(values[0], values[1], values[2]);
        switch (kind)
        {
            case Kind.Rotate:
                if (isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v;
                break;
            case Kind.Scale:
            case Kind.Punch:
                transform.localScale = v;
                break;
            default:
                if (isLocal) transform.localPosition = v; else transform.position = v;
                break;
        }
    }

    // Target values: a whole Vector3 under position, or single axes under x, y, z.
    void ReadAxes()
    {
        // Only position and x, y, z are read for every kind, so keys iTween uses such as scale,
        // rotation or amount are ignored here, and a Transform under position sets no axis.
        if (args["position"] is Vector3 v)
        {
            to = new float[] { v.x, v.y, v.z };
            axes = new bool[] { true, true, true };
        }
        string[] names = { "x", "y", "z" };
        for (int i = 0; i < 3; i++)
        {
            if (args.ContainsKey(names[i]))
            {
                to[i] = Number(names[i], 0f);
                axes[i] = true;
            }
        }
    }

    void CollectTexts(Transform node, bool includeChildren)
    {
        foreach (Text text in node.gameObject.GetComponents<Text>())
        {
            texts.Add(text);
            textAlphas.Add(text.color.a);
        }
        if (includeChildren)
        {
            for (int i = 0; i < node.childCount; i++)
            {
                CollectTexts(node.GetChild(i), true);
            }
        }
    }

    float Number(string key, float fallback)
    {
        object value = args[key];
        return value is IConvertible ? Convert.ToSingle(value, CultureInfo.InvariantCulture) : fallback;
    }

    bool Flag(string key, bool fallback)
    {
        object value = args[key];
        return value is IConvertible ? Convert.ToBoolean(value, CultureInfo.InvariantCulture) : fallback;
    }

    EaseType ReadEase()
    {
        return args["easetype"] is EaseType type ? type : EaseType.easeOutExpo;
    }
}
