// Stands in for iTween: each tween is an iTween component on its target that eases a position, scale or renderer colour (or shakes) over time in the player loop, then sends oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInQuad,
        easeOutExpo
    }

    enum Kind
    {
        Move,
        Scale,
        Color,
        Shake
    }

    Kind kind;
    Hashtable args;
    float time;
    float delay;
    float elapsed;
    EaseType easeType;
    bool isLocal;
    bool running;
    bool done;
    Vector3 fromVector;
    Vector3 toVector;
    Color fromColor;
    Color toColor;

    // The arguments as key, value, key, value...
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    // Moves target to a world position ("position", or "x"/"y"/"z"; local with "islocal").
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args);
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    // Scales target to a local scale ("scale", or "x"/"y"/"z").
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, args);
    }

    // Turns the colour of target's renderer material to "color", or to its own colour with any of
    // "r", "g", "b", "a" given; children too unless "includechildren" is false.
    public static void ColorTo(GameObject target, Hashtable args)
    {
        LaunchWithChildren(target, Kind.Color, args);
    }

    // Fades the alpha of target's renderer material (and its children's) to alpha.
    public static void FadeTo(GameObject target, float alpha, float time)
    {
        LaunchWithChildren(target, Kind.Color, Hash("a", alpha, "time", time));
    }

    // Shakes target about its position by up to amount on each axis, less and less, and puts it
    // back where it was at the end.
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Kind.Shake, Hash("amount", amount, "time", time));
    }

    // Stops every tween on target at once, where it has got to; no oncomplete is sent.
    public static void Stop(GameObject target)
    {
        Stop(target, false);
    }

    public static void Stop(GameObject target, bool includechildren)
    {
        if (target == null)
        {
            return;
        }
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.done = true;
            Destroy(tween);
        }
        if (includechildren)
        {
            foreach (Transform child in target.transform)
            {
                Stop(child.gameObject, true);
            }
        }
    }

    static void LaunchWithChildren(GameObject target, Kind kind, Hashtable args)
    {
        if (target == null || args == null)
        {
            return;
        }
        Launch(target, kind, args);
        if (!args.Contains("includechildren") || (bool)args["includechildren"])
        {
            foreach (Transform child in target.transform)
            {
                LaunchWithChildren(child.gameObject, kind, args);
            }
        }
    }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        if (target == null || args == null)
        {
            return;
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.time = args.Contains("time") ? ToFloat(args["time"]) : 1f;
        tween.delay = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
        tween.easeType = args.Contains("easetype") ? ToEase(args["easetype"]) : EaseType.easeOutExpo;
        tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
    }

    void Update()
    {
        if (done)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        if (!running)
        {
            Begin();
        }
        float percent = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        if (percent >= 1f)
        {
            Complete();
        }
        else
        {
            Apply(percent);
        }
    }

    // Takes the start values when the delay is over; a newer tween of the same kind on the same
    // object replaces one still running.
    void Begin()
    {
        running = true;
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other.running && !other.done && other.kind == kind)
            {
                other.done = true;
                Destroy(other);
            }
        }
        switch (kind)
        {
            case Kind.Move:
                fromVector = isLocal ? transform.localPosition : transform.position;
                toVector = Target("position", fromVector);
                break;
            case Kind.Scale:
                fromVector = transform.localScale;
                toVector = Target("scale", fromVector);
                break;
            case Kind.Color:
                fromColor = CurrentColor();
                toColor = args.Contains("color") ? (Color)args["color"] : fromColor;
                toColor.r = args.Contains("r") ? ToFloat(args["r"]) : toColor.r;
                toColor.g = args.Contains("g") ? ToFloat(args["g"]) : toColor.g;
                toColor.b = args.Contains("b") ? ToFloat(args["b"]) : toColor.b;
                toColor.a = args.Contains("a") ? ToFloat(args["a"]) : toColor.a;
                break;
            case Kind.Shake:
                fromVector = isLocal ? transform.localPosition : transform.position;
                toVector = args.Contains("amount") ? (Vector3)args["amount"] : Vector3.zero;
                break;
        }
    }

    Color CurrentColor()
    {
        Renderer r = GetComponent<Renderer>();
        return r != null && r.material != null ? r.material.color : Color.white;
    }

    void SetColor(Color c)
    {
        Renderer r = GetComponent<Renderer>();
        if (r != null && r.material != null)
        {
            r.material.color = c;
        }
    }

    static Color LerpColor(Color a, Color b, float t)
    {
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }

    // The end value: a Vector3 or a Transform's value under key, then any "x", "y", "z" given.
    Vector3 Target(string key, Vector3 current)
    {
        Vector3 value = current;
        object given = args[key];
        if (given is Vector3)
        {
            value = (Vector3)given;
        }
        else if (given is Transform)
        {
            Transform t = (Transform)given;
            value = kind == Kind.Scale ? t.localScale : (isLocal ? t.localPosition : t.position);
        }
        if (args.Contains("x"))
        {
            value.x = ToFloat(args["x"]);
        }
        if (args.Contains("y"))
        {
            value.y = ToFloat(args["y"]);
        }
        if (args.Contains("z"))
        {
            value.z = ToFloat(args["z"]);
        }
        return value;
    }

    void Apply(float percent)
    {
        float eased = Ease(easeType, percent);
        switch (kind)
        {
            case Kind.Move:
                SetPosition(Vector3.Lerp(fromVector, toVector, eased));
                break;
            case Kind.Scale:
                transform.localScale = Vector3.Lerp(fromVector, toVector, eased);
                break;
            case Kind.Color:
                SetColor(LerpColor(fromColor, toColor, eased));
                break;
            case Kind.Shake:
                float left = 1f - percent;
                Vector3 offset = new Vector3(UnityEngine.Random.Range(-toVector.x, toVector.x), UnityEngine.Random.Range(-toVector.y, toVector.y), UnityEngine.Random.Range(-toVector.z, toVector.z));
                SetPosition(fromVector + offset * left);
                break;
        }
    }

    void SetPosition(Vector3 position)
    {
        if (isLocal)
        {
            transform.localPosition = position;
        }
        else
        {
            transform.position = position;
        }
    }

    // Lands on the end value, sends oncomplete and removes the tween.
    void Complete()
    {
        done = true;
        switch (kind)
        {
            case Kind.Move:
                SetPosition(toVector);
                break;
            case Kind.Scale:
                transform.localScale = toVector;
                break;
            case Kind.Color:
                SetColor(toColor);
                break;
            case Kind.Shake:
                SetPosition(fromVector);
                break;
        }
        Destroy(this);
        string method = args["oncomplete"] as string;
        if (!string.IsNullOrEmpty(method))
        {
            GameObject receiver = args["oncompletetarget"] as GameObject;
            if (receiver == null)
            {
                receiver = gameObject;
            }
            receiver.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
    }

    static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeOutExpo:
                return 1f - Mathf.Pow(2f, -10f * t);
            default:
                return t;
        }
    }

    static EaseType ToEase(object value)
    {
        if (value is EaseType)
        {
            return (EaseType)value;
        }
        return (EaseType)Enum.Parse(typeof(EaseType), value.ToString(), true);
    }

    static float ToFloat(object value)
    {
        return Convert.ToSingle(value);
    }
}
