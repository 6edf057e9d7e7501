// Replacement for the LeanTween tweening library, written from the game's four calls: each tween runs
// over the frames with its easing (the "ease" option), ends exactly on its target, and stops when its
// object is destroyed. One hidden object that survives scene loads runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutQuad, easeInOutCubic }

public class LeanTween : MonoBehaviour
{
    class Tween
    {
        public GameObject gameObject;
        public Vector3 from, to, end;
        public float time, life;
        public LeanTweenType ease;
        public Action<Vector3> apply;
    }

    static LeanTween runner;
    static readonly List<Tween> tweens = new List<Tween>();

    public static void move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Add(gameObject, t.position, to, to, time, null, v => t.position = v);
    }

    public static void moveLocal(GameObject gameObject, Vector3 to, float time, Hashtable options)
    {
        Transform t = gameObject.transform;
        Add(gameObject, t.localPosition, to, to, time, options, v => t.localPosition = v);
    }

    public static void moveLocalX(GameObject gameObject, float to, float time, Hashtable options)
    {
        Transform t = gameObject.transform;
        var target = new Vector3(to, 0, 0);
        Add(gameObject, new Vector3(t.localPosition.x, 0, 0), target, target, time, options,
            v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z));
    }

    /// <summary>Each angle turns the short way round to the target.</summary>
    public static void rotateLocal(GameObject gameObject, Vector3 to, float time, Hashtable options)
    {
        Transform t = gameObject.transform;
        Vector3 from = t.localEulerAngles;
        var shortest = new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
        Add(gameObject, from, from + shortest, to, time, options, v => t.localEulerAngles = v);
    }

    static float Turn(float from, float to) { return ((to - from) % 360 + 540) % 360 - 180; }

    static void Add(GameObject gameObject, Vector3 from, Vector3 to, Vector3 end, float time, Hashtable options, Action<Vector3> apply)
    {
        if (!runner)
        {
            runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
            DontDestroyOnLoad(runner);
        }
        // Only "ease" is read from the options; LeanTween's option table also takes others, such
        // as "delay" and "onComplete", which this stub ignores.
        var ease = options != null && options["ease"] is LeanTweenType ? (LeanTweenType)options["ease"] : LeanTweenType.linear;
        tweens.Add(new Tween { gameObject = gameObject, from = from, to = to, end = end, time = time, ease = ease, apply = apply });
    }

    static float Ease(LeanTweenType ease, float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) * (2 - 2 * t) / 2;
            default: return t;
        }
    }

    void Update()
    {
        foreach (var tween in tweens.ToArray())
        {
            if (!tween.gameObject)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.life += Time.deltaTime;
            if (tween.life >= tween.time)
            {
                tween.apply(tween.end);
                tweens.Remove(tween);
            }
            else
                tween.apply(Vector3.Lerp(tween.from, tween.to, Ease(tween.ease, tween.life / tween.time)));
        }
    }
}
