// Stands in for LeanTween's LTDescr: one running tween with its ease and completion callback.
using System;
using UnityEngine;

public class LTDescr
{
    internal readonly GameObject obj;
    readonly float time;
    readonly Func<Action<float>> begin;
    Action<float> apply;
    float passed;
    LeanTweenType ease = LeanTweenType.linear;
    Action onComplete;

    internal LTDescr(GameObject obj, float time, Func<Action<float>> begin) { this.obj = obj; this.time = time; this.begin = begin; }

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    // Advances by dt; true once the tween has ended (and called its onComplete).
    internal bool Step(float dt)
    {
        if (apply == null) apply = begin();
        passed += dt;
        float r = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        apply(Ease(r));
        if (r < 1f) return false;
        onComplete?.Invoke();
        return true;
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuad: return t * (2f - t);
            case LeanTweenType.easeInQuad: return t * t;
            default: return t;
        }
    }
}
