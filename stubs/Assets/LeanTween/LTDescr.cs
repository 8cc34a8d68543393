// Stands in for LeanTween's LTDescr: one running tween with its ease, delay and completion callback.
using System;
using UnityEngine;

public class LTDescr
{
    internal readonly GameObject obj;
    readonly float time;
    readonly Func<Action<float>> begin;
    Action<float> apply;
    float delay, passed;
    LeanTweenType ease = LeanTweenType.linear;
    Action onComplete;

    internal LTDescr(GameObject obj, float time, Func<Action<float>> begin) { this.obj = obj; this.time = time; this.begin = begin; }

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    // Advances by dt; true once the tween has ended (and called its onComplete).
    internal bool Step(float dt)
    {
        if (delay > 0f) { delay -= dt; if (delay > 0f) return false; dt = -delay; }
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
        const float s = 1.70158f;
        switch (ease)
        {
            case LeanTweenType.easeOutQuad: return t * (2f - t);
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
            case LeanTweenType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case LeanTweenType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
            case LeanTweenType.easeInBack: return t * t * ((s + 1f) * t - s);
            case LeanTweenType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
            default: return t;
        }
    }
}
