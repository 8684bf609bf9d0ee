// Stand-in for iTween: a component that moves, turns or shakes its object over time (all eases linear).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each MoveTo, RotateTo or ShakePosition call adds an iTween component that reads its options from
/// the hash. Update waits out the delay, takes the start values once in Begin, then sets position
/// or rotation each frame from the elapsed share of time. A tween that does not loop removes itself
/// at its end.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum LoopType
    {
        none,
        loop,
        pingPong,
    }

    enum Kind
    {
        Move,
        Rotate,
        Shake,
    }

    Kind kind;
    Hashtable args;
    bool isLocal;
    float time;
    float delay;
    LoopType loopType;
    float elapsed;
    bool begun;
    bool stopped;
    Vector3[] points;
    float[] lengths;
    Vector3 origin;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        // An odd last argument is dropped here, while iTween itself reports an error for an odd
        // count and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Rotate);
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Shake);
    }

    // Removes the object's tweens; the object stays where they left it.
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.stopped = true;
            Destroy(tween);
        }
    }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        // A new tween of a kind replaces the running one (a replaced shake first puts the object back).
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.kind == kind && !old.stopped)
            {
                if (kind == Kind.Shake && old.begun)
                {
                    old.SetPosition(old.origin);
                }
                old.stopped = true;
                Destroy(old);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.isLocal = ToBool(Get(args, "islocal"));
        tween.time = ToFloat(Get(args, "time"), 1f);
        tween.delay = ToFloat(Get(args, "delay"), 0f);
        object loop = Get(args, "looptype");
        tween.loopType = loop == null ? LoopType.none : (LoopType)Enum.Parse(typeof(LoopType), loop.ToString(), true);
    }

    void Update()
    {
        if (stopped)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        if (!begun)
        {
            begun = true;
            Begin();
        }
        float t = elapsed - delay;
        bool done = loopType == LoopType.none && t >= time;
        if (kind == Kind.Shake)
        {
            Shake(done);
        }
        else
        {
            Apply(Factor(t));
        }
        if (done)
        {
            stopped = true;
            Destroy(this);
        }
    }

    float Factor(float t)
    {
        if (time <= 0f)
        {
            return 1f;
        }
        float cycles = t / time;
        switch (loopType)
        {
            case LoopType.loop:
                return cycles % 1f;
            case LoopType.pingPong:
                float p = cycles % 2f;
                return p <= 1f ? p : 2f - p;
            default:
                return Math.Min(cycles, 1f);
        }
    }

    // Takes the start values when the delay is over.
    void Begin()
    {
        if (kind == Kind.Move)
        {
            Vector3 start = GetPosition();
            object path = Get(args, "path");
            // Path nodes are joined by straight segments here, where iTween runs a curve through
            // them.
            if (path is Vector3[] array)
            {
                points = array;
            }
            else if (path is List<Vector3> list)
            {
                points = list.ToArray();
            }
            else
            {
                points = new Vector3[] { start, Target(start) };
            }
            lengths = new float[points.Length];
            for (int i = 1; i < points.Length; i++)
            {
                lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            }
        }
        else if (kind == Kind.Rotate)
        {
            Vector3 start = isLocal ? transform.localRotation.eulerAngles : transform.eulerAngles;
            Vector3 goal = Target(start);
            // Turn the short way round (e.g. from 0 to -3, not to 357 through 180).
            goal = new Vector3(start.x + DeltaAngle(start.x, goal.x), start.y + DeltaAngle(start.y, goal.y), start.z + DeltaAngle(start.z, goal.z));
            points = new Vector3[] { start, goal };
        }
        else
        {
            origin = GetPosition();
            points = new Vector3[] { Target(Vector3.zero) };
        }
    }

    // The given x/y/z keys replace those of `from` (a missing key keeps its value).
    Vector3 Target(Vector3 from)
    {
        return new Vector3(ToFloat(Get(args, "x"), from.x), ToFloat(Get(args, "y"), from.y), ToFloat(Get(args, "z"), from.z));
    }

    void Apply(float f)
    {
        if (kind == Kind.Rotate)
        {
            Vector3 angles = points[0] + (points[1] - points[0]) * f;
            if (isLocal)
            {
                transform.localRotation = Quaternion.Euler(angles);
            }
            else
            {
                transform.eulerAngles = angles;
            }
            return;
        }
        // Along the nodes at an even speed.
        float total = lengths[lengths.Length - 1];
        if (points.Length < 2 || total <= 0f)
        {
            SetPosition(points[points.Length - 1]);
            return;
        }
        float along = total * f;
        int i = 1;
        while (i < points.Length - 1 && lengths[i] < along)
        {
            i++;
        }
        float segment = lengths[i] - lengths[i - 1];
        float k = segment > 0f ? (along - lengths[i - 1]) / segment : 1f;
        SetPosition(points[i - 1] + (points[i] - points[i - 1]) * k);
    }

    void Shake(bool done)
    {
        if (done)
        {
            SetPosition(origin);
            return;
        }
        // Each frame takes a fresh random offset of up to the full amount, whereas iTween's shake
        // shrinks as the tween runs.
        Vector3 amount = points[0];
        SetPosition(origin + new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z)));
    }

    Vector3 GetPosition()
    {
        return isLocal ? transform.localPosition : transform.position;
    }

    void SetPosition(Vector3 value)
    {
        if (isLocal)
        {
            transform.localPosition = value;
        }
        else
        {
            transform.position = value;
        }
    }

    static float DeltaAngle(float from, float to)
    {
        float d = (to - from) % 360f;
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

    // Keys are matched ignoring case (the scripts write both easetype and easeType).
    static object Get(Hashtable args, string key)
    {
        foreach (DictionaryEntry entry in args)
        {
            if (string.Equals(entry.Key as string, key, StringComparison.OrdinalIgnoreCase))
            {
                return entry.Value;
            }
        }
        return null;
    }

    static float ToFloat(object value, float missing)
    {
        return value == null ? missing : Convert.ToSingle(value);
    }

    static bool ToBool(object value)
    {
        return value != null && Convert.ToBoolean(value);
    }
}
