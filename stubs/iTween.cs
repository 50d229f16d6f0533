// Stand-in for iTween, the outside tweening script (not the real one): eases a game object's
// position or colour over scaled time, written small for this project.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Holds only a few of iTween's ease types.
    /// </summary>
    public enum EaseType { linear, easeOutBounce, easeOutQuint, easeOutElastic, easeOutExpo, easeInOutSine, easeOutQuart, easeInOutCubic }

    bool moving;
    bool isLocal;
    Vector3 fromPosition;
    Vector3 toPosition;
    Color fromColor;
    Color toColor;
    float duration;
    float elapsed;
    EaseType easeType;
    string tweenName;
    Hashtable moveArgs;

    // Keys x, y, z (an axis not given keeps its value), time, easeType, isLocal, name. As in
    // iTween, a move whose arguments equal those of the running move is dropped (calls made every
    // frame), any other replaces it.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        // Other keys that iTween acts on, such as delay, speed, position and oncomplete, change
        // nothing here beyond the equality check.
        iTween running = target.components.OfType<iTween>().FirstOrDefault(t => t.moving && !t.destroyed);
        if (running != null && running.moveArgs.Count == args.Count && args.Keys.Cast<object>().All(k => Equals(args[k], running.moveArgs[k]))) return;
        bool local = args["isLocal"] != null && Convert.ToBoolean(args["isLocal"]);
        Vector3 from = local ? target.transform.localPosition : target.transform.position;
        iTween tween = Begin(target, true, args["time"] != null ? Convert.ToSingle(args["time"]) : 1f,
            args["easeType"] != null ? (EaseType)args["easeType"] : EaseType.easeOutExpo);
        tween.isLocal = local;
        tween.fromPosition = from;
        tween.toPosition = new Vector3(Axis(args, "x", from.x), Axis(args, "y", from.y), Axis(args, "z", from.z));
        tween.tweenName = args["name"] as string;
        tween.moveArgs = new Hashtable(args);
    }

    public static void ColorTo(GameObject target, Color color, float time)
    {
        // Colours only this object, unlike iTween, which by default also colours the object's
        // children.
        iTween tween = Begin(target, false, time, EaseType.easeOutExpo);
        tween.fromColor = GetColor(target);
        tween.toColor = color;
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.components.OfType<iTween>().ToArray()) DestroyImmediate(tween);
    }

    static float Axis(Hashtable args, string key, float current) { return args[key] != null ? Convert.ToSingle(args[key]) : current; }

    // A new tween replaces the running one of the same kind on the object.
    static iTween Begin(GameObject target, bool moving, float time, EaseType ease)
    {
        foreach (iTween old in target.components.OfType<iTween>().Where(t => t.moving == moving).ToArray()) DestroyImmediate(old);
        iTween tween = target.AddComponent<iTween>();
        tween.moving = moving;
        tween.duration = time;
        tween.easeType = ease;
        return tween;
    }

    static Color GetColor(GameObject g)
    {
        if (g.guiText) return g.guiText.color;
        if (g.guiTexture) return g.guiTexture.color;
        return g.renderer ? g.renderer.material.color : Color.white;
    }

    static void SetColor(GameObject g, Color c)
    {
        if (g.guiText) g.guiText.color = c;
        else if (g.guiTexture) g.guiTexture.color = c;
        else if (g.renderer) g.renderer.material.color = c;
    }

    void Update()
    {
        if (destroyed) return;
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        float k = Ease(easeType, t);
        if (moving)
        {
            Vector3 p = fromPosition + (toPosition - fromPosition) * k;
            if (isLocal) transform.localPosition = p;
            else transform.position = p;
        }
        else
        {
            Color a = fromColor, b = toColor;
            SetColor(gameObject, new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k));
        }
        if (t >= 1f) DestroyImmediate(this);
    }

    // Share of the way from start to end at time share t (0..1), after Robert Penner's easing equations.
    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeOutBounce: return Bounce(t);
            case EaseType.easeOutQuint: return 1f - MathF.Pow(1f - t, 5f);
            case EaseType.easeOutElastic: return t <= 0f || t >= 1f ? t : MathF.Pow(2f, -10f * t) * MathF.Sin((t - 0.075f) * 2f * MathF.PI / 0.3f) + 1f;
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
            case EaseType.easeInOutSine: return 0.5f - 0.5f * MathF.Cos(MathF.PI * t);
            case EaseType.easeOutQuart: return 1f - MathF.Pow(1f - t, 4f);
            case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(2f - 2f * t, 3f) / 2f;
            default: return t;
        }
    }

    static float Bounce(float t)
    {
        const float n = 7.5625f, d = 2.75f;
        if (t < 1f / d) return n * t * t;
        float offset, rest;
        if (t < 2f / d) { offset = 1.5f; rest = 0.75f; }
        else if (t < 2.5f / d) { offset = 2.25f; rest = 0.9375f; }
        else { offset = 2.625f; rest = 0.984375f; }
        t -= offset / d;
        return n * t * t + rest;
    }
}
