// Stand-in for NGUI's UITweener (NGUI is not available here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the tweens: after delay, moves a factor from 0 to 1 over duration seconds (in real
/// time if ignoreTimeScale), shaped by method, and hands it to OnUpdate. A Once tween then
/// disables itself and runs onFinished; Loop starts over; PingPong goes back and forth.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool started;
    float startTime;
    float factor;
    float direction = 1f;

    /// <summary>
    /// The tween T on go (added if missing), restarted as a Once tween over duration seconds.
    /// </summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.started = false;
        comp.duration = duration;
        comp.factor = 0f;
        comp.direction = 1f;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }

    void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? RealTime.time : Time.time;
        if (!started)
        {
            started = true;
            startTime = time + delay;
        }
        if (time < startTime)
        {
            return;
        }
        factor += (duration > 0f ? delta / duration : 1000f) * direction;
        if (style == Style.Loop)
        {
            if (factor > 1f)
            {
                factor -= Mathf.Floor(factor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (factor > 1f)
            {
                factor = 1f - (factor - Mathf.Floor(factor));
                direction = -direction;
            }
            else if (factor < 0f)
            {
                factor = -factor;
                factor -= Mathf.Floor(factor);
                direction = -direction;
            }
        }
        if (style == Style.Once && (duration == 0f || factor > 1f || factor < 0f))
        {
            factor = Mathf.Clamp01(factor);
            Sample(factor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(factor, false);
        }
    }

    /// <summary>
    /// Applies the tween at factor (0..1) after shaping it by method.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn:
                val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
                break;
            case Method.EaseOut:
                val = Mathf.Sin(0.5f * Mathf.PI * val);
                break;
            case Method.EaseInOut:
                val -= Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
                break;
            case Method.BounceIn:
                val = Bounce(val);
                break;
            case Method.BounceOut:
                val = 1f - Bounce(1f - val);
                break;
        }
        OnUpdate(val, isFinished);
    }

    static float Bounce(float val)
    {
        if (val < 0.363636f)
        {
            return 7.5625f * val * val;
        }
        if (val < 0.727272f)
        {
            val -= 0.545454f;
            return 7.5625f * val * val + 0.75f;
        }
        if (val < 0.90909f)
        {
            val -= 0.818181f;
            return 7.5625f * val * val + 0.9375f;
        }
        val -= 0.9545454f;
        return 7.5625f * val * val + 0.984375f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}
