// Stand-in for iTween, the tweening library: MoveTo, ScaleTo, RotateTo and ColorTo add a tween
// component to the object that moves, scales, turns or fades it frame by frame with Time.deltaTime,
// honouring delay, easing and looping, then sends oncomplete; Stop ends them; Hash builds the
// argument table.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only four of iTween's ease types exist here. Any other name, such as easeInQuad, makes
    /// ToEnum throw instead of easing.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeOutSine, easeInOutSine,
        easeOutExpo
    }

    /// <summary>
    /// Only none and pingPong exist here. iTween also has loop, which ToEnum rejects with an
    /// ArgumentException in this stub.
    /// </summary>
    public enum LoopType { none, pingPong }

    enum Kind { Move, Scale, Rotate, Color }

    static int created;

    Kind kind;
    Hashtable args;
    int order;            // creation order: a newer tween of the same kind replaces an older one
    float time;
    float delay;
    bool isLocal;
    EaseType easeType;
    LoopType loopType;

    bool running;
    bool stopped;
    bool reverse;         // pingPong's way back
    float elapsed;
    Vector3 from;
    Vector3 to;
    Renderer[] renderers; // ColorTo: the object's and its children's
    float[] fromAlpha;
    float toAlpha;

    /// <summary>
    /// An odd trailing argument is dropped silently. iTween logs an error and returns null when the
    /// count is odd.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Rotate);
    }

    public static void ColorTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Color);
    }

    /// <summary>Ends every tween on the object at once, where it stands, without oncomplete.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Dispose();
        }
    }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.order = ++created;
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween.isLocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
        tween.easeType = args.ContainsKey("easetype") ? ToEnum<EaseType>(args["easetype"]) : EaseType.easeOutExpo;
        tween.loopType = args.ContainsKey("looptype") ? ToEnum<LoopType>(args["looptype"]) : LoopType.none;
    }

    static T ToEnum<T>(object value) where T : struct
    {
        return value is T ? (T)value : (T)Enum.Parse(typeof(T), value.ToString(), true);
    }

    void Dispose()
    {
        stopped = true;
        running = false;
        Destroy(this);
    }

    void Update()
    {
        if (stopped || args == null)
        {
            if (!stopped)
            {
                Dispose();
            }
            return;
        }
        if (!running)
        {
            delay -= Time.deltaTime;
            if (delay > 0f)
            {
                return;
            }
            Begin();
            if (stopped)
            {
                return;
            }
        }
        else
        {
            elapsed += Time.deltaTime;
        }

        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(Ease(reverse ? 1f - t : t));
        if (t < 1f)
        {
            return;
        }

        if (loopType == LoopType.none)
        {
            Dispose();
        }
        else
        {
            elapsed = 0f;
            reverse = !reverse;
        }
        SendComplete();
    }

    // Reads the start values once the delay is over, as the object stands then; a running tween
    // of the same kind on the object gives way to the newer one of the two.
    void Begin()
    {
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other.running && !other.stopped && other.kind == kind)
            {
                if (other.order < order)
                {
                    other.Dispose();
                }
                else
                {
                    Dispose();
                    return;
                }
            }
        }
        running = true;
        elapsed = 0f;

        switch (kind)
        {
            case Kind.Move:
                from = isLocal ? transform.localPosition : transform.position;
                to = TargetVector("position", from);
                break;
            case Kind.Scale:
                from = transform.localScale;
                to = TargetVector("scale", from);
                break;
            case Kind.Rotate:
                from = isLocal ? transform.localEulerAngles : transform.eulerAngles;
                to = TargetVector("rotation", from);
                // Turn the short way round on each axis.
                to = new Vector3(from.x + DeltaAngle(from.x, to.x), from.y + DeltaAngle(from.y, to.y), from.z + DeltaAngle(from.z, to.z));
                break;
            case Kind.Color:
                renderers = GetComponentsInChildren<Renderer>(true);
                fromAlpha = new float[renderers.Length];
                for (int i = 0; i < renderers.Length; i++)
                {
                    fromAlpha[i] = renderers[i].material.color.a;
                }
                // Only alpha is tweened. iTween's ColorTo also tweens r, g and b, or a whole color
                // value, and this stub ignores those keys.
                toAlpha = args.ContainsKey("a") ? Convert.ToSingle(args["a"]) : 1f;
                break;
        }
    }

    // The vector under key, else the current value with any of x, y, z replaced.
    Vector3 TargetVector(string key, Vector3 current)
    {
        if (args.ContainsKey(key))
        {
            // Only a Vector3 is read. iTween also accepts a Transform under position or rotation,
            // which this cast rejects with an InvalidCastException.
            return (Vector3)args[key];
        }
        Vector3 v = current;
        if (args.ContainsKey("x"))
        {
            v.x = Convert.ToSingle(args["x"]);
        }
        if (args.ContainsKey("y"))
        {
            v.y = Convert.ToSingle(args["y"]);
        }
        if (args.ContainsKey("z"))
        {
            v.z = Convert.ToSingle(args["z"]);
        }
        return v;
    }

    static float DeltaAngle(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f)
        {
            d -= 360f;
        }
        else if (d < -180f)
        {
            d += 360f;
        }
        return d;
    }

    void Apply(float e)
    {
        Vector3 v = from + (to - from) * e;
        switch (kind)
        {
            case Kind.Move:
                if (isLocal)
                {
                    transform.localPosition = v;
                }
                else
                {
                    transform.position = v;
                }
                break;
            case Kind.Scale:
                transform.localScale = v;
                break;
            case Kind.Rotate:
                if (isLocal)
                {
                    transform.localEulerAngles = v;
                }
                else
                {
                    transform.eulerAngles = v;
                }
                break;
            case Kind.Color:
                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i] == null)
                    {
                        continue;
                    }
                    Color c = renderers[i].material.color;
                    c.a = fromAlpha[i] + (toAlpha - fromAlpha[i]) * e;
                    renderers[i].material.color = c;
                }
                break;
        }
    }

    void SendComplete()
    {
        if (!args.ContainsKey("oncomplete"))
        {
            return;
        }
        GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
        if (receiver != null)
        {
            // The message carries no parameter. iTween passes oncompleteparams here, and this stub
            // also ignores onstart and onupdate.
            receiver.SendMessage((string)args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
        }
    }

    float Ease(float t)
    {
        switch (easeType)
        {
            case EaseType.easeOutSine:
                return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeInOutSine:
                return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
            case EaseType.easeOutExpo:
                return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            default:
                return t;
        }
    }
}
