// Stand-in for the iTween tweening plug-in, written from the game's calls: each static call adds an
// iTween component to the target, which the frame loop runs (Update) until the tween ends. The hash
// keys the game passes are honoured; callbacks go by method name through GameObject.SendMessage.
// The easing curves are the usual Penner-style formulas.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    // In, Out, InOut for each family, in this order (Ease relies on it), then linear and spring.
    public enum EaseType
    {
        /// <summary>
        /// Unlike iTween's EaseType, which puts linear and spring after the Circ curves and ends
        /// with punch, this enum has no punch. Its integer values therefore differ from iTween's,
        /// and "punch" given as a string falls back to the default.
        /// </summary>
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, easeInBounce, easeOutBounce, easeInOutBounce,
        easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic,
        linear, spring
    }

    public enum LoopType { none, loop, pingPong }

    enum Kind { ValueTo, MoveTo, MoveBy, RotateTo, ScaleTo, ScaleBy, AudioTo }

    Kind kind;
    Hashtable args;
    string label;
    float duration = 1f, delay, elapsed;
    EaseType ease = EaseType.easeOutExpo; // iTween's documented default
    LoopType loop = LoopType.none;
    bool realTime, local, started, reverse, paused, stopped;
    Vector3 from, to;
    float fromValue, toValue;
    List<Vector3> path;
    AudioSource source;

    // ---- the static API ---------------------------------------------------------------------

    /// <summary>Pairs of key and value; keys are matched in lower case.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[Key(args[i])] = args[i + 1];
        if (args.Length % 2 != 0) Debug.LogError("iTween.Hash: odd number of arguments");
        return hash;
    }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ValueTo); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
    public static void MoveBy(GameObject target, Vector3 amount, float time) { MoveBy(target, Hash("amount", amount, "time", time)); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateTo); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo); }
    public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleBy); }
    public static void AudioTo(GameObject target, Hashtable args) { Launch(target, args, Kind.AudioTo); }

    /// <summary>Stops every tween on the target.</summary>
    public static void Stop(GameObject target) { foreach (iTween t in Tweens(target)) t.KillTween(); }

    /// <summary>Stops the target's tweens whose "name" is the given one.</summary>
    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween t in Tweens(target)) if (t.label == name) t.KillTween();
    }

    public static void Pause(GameObject target) { foreach (iTween t in Tweens(target)) t.paused = true; }
    public static void Resume(GameObject target) { foreach (iTween t in Tweens(target)) t.paused = false; }

    static iTween[] Tweens(GameObject target) { return target == null ? new iTween[0] : target.GetComponents<iTween>(); }

    static object Key(object key) { return key is string s ? s.ToLowerInvariant() : key; }

    static void Launch(GameObject target, Hashtable hash, Kind kind)
    {
        if (target == null) { Debug.LogWarning("iTween." + kind + ": no target"); return; }
        target.AddComponent<iTween>().Setup(kind, hash);
    }

    void Setup(Kind kind, Hashtable hash)
    {
        this.kind = kind;
        args = new Hashtable();
        if (hash != null) foreach (DictionaryEntry e in hash) args[Key(e.Key)] = e.Value;
        label = args["name"] as string;
        // A "speed" key is not read here, though iTween turns it into a duration; only "time" sets
        // the length.
        duration = Float("time", 1f);
        delay = Float("delay", 0f);
        ease = Enum<EaseType>("easetype", EaseType.easeOutExpo);
        loop = Enum<LoopType>("looptype", LoopType.none);
        realTime = Bool("ignoretimescale", false);
        local = Bool("islocal", false);
    }

    // ---- running ----------------------------------------------------------------------------

    void Update()
    {
        if (stopped || paused) return;
        float dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!started)
        {
            delay -= dt;
            if (delay > 0f) return;
            dt = -delay;
            BeginTween();
            if (stopped) return;
        }
        elapsed += dt;
        if (elapsed >= duration)
        {
            if (loop == LoopType.none)
            {
                ApplyTween(1f);
                KillTween();
                Send("oncomplete", null);
                return;
            }
            if (duration <= 0f) elapsed = 0f;
            while (duration > 0f && elapsed >= duration)
            {
                elapsed -= duration;
                if (loop == LoopType.pingPong) reverse = !reverse;
            }
        }
        float t = duration <= 0f ? 1f : elapsed / duration;
        ApplyTween(Ease(ease, reverse ? 1f - t : t));
    }

    void KillTween()
    {
        if (stopped) return;
        stopped = true;
        Destroy(this);
    }

    /// <summary>Takes the start values when the delay is over, as the tween begins.</summary>
    void BeginTween()
    {
        // A newer tween of the same kind takes over the object from a running one; value tweens run side by side.
        if (kind != Kind.ValueTo)
            foreach (iTween t in Tweens(gameObject))
                if (t != this && t.started && t.kind == kind) t.KillTween();
        started = true;
        Transform tr = transform;
        switch (kind)
        {
            case Kind.ValueTo:
                // Only numeric from and to values are handled here, while iTween's ValueTo also
                // tweens Vector2, Vector3, Color and Rect.
                fromValue = Float("from", 0f);
                toValue = Float("to", 0f);
                break;
            case Kind.MoveTo:
                from = local ? tr.localPosition : tr.position;
                if (args["path"] is Vector3[] points && points.Length > 0)
                {
                    path = new List<Vector3>();
                    if (Bool("movetopath", true) && points[0] != from) path.Add(from);
                    path.AddRange(points);
                }
                else to = Target("position", from);
                break;
            case Kind.MoveBy:
                from = tr.position;
                to = from + tr.rotation * Vec("amount", Vector3.zero);
                break;
            case Kind.RotateTo:
                from = local ? tr.localEulerAngles : tr.eulerAngles;
                Vector3 r = Target("rotation", from);
                to = from + new Vector3(Mathf.DeltaAngle(from.x, r.x), Mathf.DeltaAngle(from.y, r.y), Mathf.DeltaAngle(from.z, r.z));
                break;
            case Kind.ScaleTo:
                from = tr.localScale;
                to = Target("scale", from);
                break;
            case Kind.ScaleBy:
                from = tr.localScale;
                to = Vector3.Scale(from, Vec("amount", Vector3.one));
                break;
            case Kind.AudioTo:
                source = args["audiosource"] as AudioSource;
                if (ReferenceEquals(source, null)) source = GetComponent<AudioSource>();
                fromValue = source != null ? source.volume : 0f;
                // Only volume is tweened; the "pitch" key that iTween's AudioTo also takes is
                // ignored.
                toValue = Float("volume", fromValue);
                break;
        }
        Send("onstart", null);
    }

    /// <summary>Sets the tweened value at eased fraction e (exactly the end value at 1).</summary>
    void ApplyTween(float e)
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.ValueTo:
                Send("onupdate", e == 1f ? toValue : fromValue + (toValue - fromValue) * e);
                return;
            case Kind.AudioTo:
                if (source != null) source.volume = e == 1f ? toValue : fromValue + (toValue - fromValue) * e;
                break;
            case Kind.MoveTo:
                // Paths are followed in straight segments here, where iTween runs a curved
                // Catmull-Rom spline through the points, so positions between points differ.
                Vector3 p = path != null ? PointOnPath(e) : Lerp(from, to, e);
                if (local) tr.localPosition = p; else tr.position = p;
                break;
            case Kind.MoveBy:
                tr.position = Lerp(from, to, e);
                break;
            case Kind.RotateTo:
                if (local) tr.localEulerAngles = Lerp(from, to, e); else tr.eulerAngles = Lerp(from, to, e);
                break;
            default:
                tr.localScale = Lerp(from, to, e);
                break;
        }
        Send("onupdate", null);
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float e) { return e == 1f ? b : a + (b - a) * e; }

    /// <summary>The point at fraction e of the path's length, piecewise straight.</summary>
    Vector3 PointOnPath(float e)
    {
        int last = path.Count - 1;
        if (last == 0 || e == 1f) return path[last];
        float total = 0f;
        for (int i = 0; i < last; i++) total += Vector3.Distance(path[i], path[i + 1]);
        float d = e * total;
        for (int i = 0; ; i++)
        {
            float segment = Vector3.Distance(path[i], path[i + 1]);
            if (d <= segment || i == last - 1)
                return segment <= 0f ? path[i + 1] : path[i] + (path[i + 1] - path[i]) * (d / segment);
            d -= segment;
        }
    }

    /// <summary>Sends the callback named by key to its target, with its params or the given value.</summary>
    void Send(string key, object value)
    {
        if (!(args[key] is string method)) return;
        GameObject target = args[key + "target"] as GameObject;
        if (ReferenceEquals(target, null)) target = gameObject;
        if (target == null) return;
        if (args.ContainsKey(key + "params")) value = args[key + "params"];
        target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    // ---- hash values ------------------------------------------------------------------------

    float Float(string key, float fallback)
    {
        object v = args[key];
        return v == null ? fallback : Convert.ToSingle(v, CultureInfo.InvariantCulture);
    }

    bool Bool(string key, bool fallback)
    {
        object v = args[key];
        return v == null ? fallback : v is bool b ? b : Convert.ToBoolean(v, CultureInfo.InvariantCulture);
    }

    Vector3 Vec(string key, Vector3 fallback) { return args[key] is Vector3 v ? v : fallback; }

    T Enum<T>(string key, T fallback) where T : struct
    {
        object v = args[key];
        if (v is T t) return t;
        return v is string s && System.Enum.TryParse(s, true, out T parsed) ? parsed : fallback;
    }

    /// <summary>The key's Vector3 (or the current value), with any "x", "y", "z" keys replacing a part.</summary>
    Vector3 Target(string key, Vector3 current)
    {
        Vector3 v = Vec(key, current);
        v.x = Float("x", v.x);
        v.y = Float("y", v.y);
        v.z = Float("z", v.z);
        return v;
    }

    // ---- easing -----------------------------------------------------------------------------

    /// <summary>The eased fraction for t in [0, 1]: 0 at 0 and 1 at 1; some curves overshoot between.</summary>
    static float Ease(EaseType type, float t)
    {
        if (type == EaseType.linear) return t;
        // This spring is a damped cosine, not iTween's own spring formula. Both end at 1, but the
        // values in between differ.
        if (type == EaseType.spring) return t >= 1f ? 1f : 1f - (1f - t) * (float)Math.Exp(-5.0 * t) * (float)Math.Cos(4.0 * Math.PI * t);
        int family = (int)type / 3, mode = (int)type % 3;
        if (mode == 0) return In(family, t, false);
        if (mode == 1) return 1f - In(family, 1f - t, false);
        return t < 0.5f ? In(family, 2f * t, true) / 2f : 1f - In(family, 2f - 2f * t, true) / 2f;
    }

    // The ease-in curve of a family; Out and InOut are built from it. Back and Elastic take
    // Penner's wider overshoot and period for InOut.
    static float In(int family, float t, bool inOut)
    {
        switch (family)
        {
            case 0: return t * t;
            case 1: return t * t * t;
            case 2: return t * t * t * t;
            case 3: return t * t * t * t * t;
            case 4: return 1f - (float)Math.Cos(t * Math.PI / 2.0);
            case 5: return t <= 0f ? 0f : (float)Math.Pow(2.0, 10.0 * t - 10.0);
            case 6: return 1f - (float)Math.Sqrt(Math.Max(0.0, 1.0 - t * t));
            case 7: return 1f - OutBounce(1f - t);
            case 8:
                float s = inOut ? 1.70158f * 1.525f : 1.70158f;
                return t * t * ((s + 1f) * t - s);
            default:
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                double shift = inOut ? 11.125 : 10.75, period = inOut ? 0.45 : 0.3;
                return (float)(-Math.Pow(2.0, 10.0 * t - 10.0) * Math.Sin((10.0 * t - shift) * 2.0 * Math.PI / (10.0 * period)));
        }
    }

    static float OutBounce(float t)
    {
        const float n = 7.5625f, d = 2.75f;
        if (t < 1f / d) return n * t * t;
        if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
        if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }
}
