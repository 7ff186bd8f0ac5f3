// Stand-in for NGUI's TweenScale (NGUI is not available here).
using UnityEngine;

/// <summary>
/// Tweens the local scale of its object from from to to.
/// </summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    public static TweenScale Begin(GameObject go, float duration)
    {
        return Begin<TweenScale>(go, duration);
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }
}
