// Stands in for the LeanTween asset: tweens run over their time on the player loop (EngineLoop.frameUpdate), then call their onComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only three ease types exist here, where the asset's LeanTweenType has many more, and tweens
/// advance on EngineLoop.frameUpdate.
/// </summary>
public enum LeanTweenType { linear, easeOutQuad, easeInQuad }

public class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween() { EngineLoop.frameUpdate += Update; }

    static void Update(float dt)
    {
        foreach (var t in tweens.ToArray())
            if (t.obj == null || t.Step(dt)) tweens.Remove(t);
    }

    static LTDescr Add(GameObject obj, float time, Func<Action<float>> begin)
    {
        var d = new LTDescr(obj, time, begin);
        tweens.Add(d);
        return d;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var tr = gameObject.transform;
        return Add(gameObject, time, () => { var from = tr.position; return r => tr.position = from + (to - from) * r; });
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, () => r => callOnUpdate(from + (to - from) * r));
    }
}
