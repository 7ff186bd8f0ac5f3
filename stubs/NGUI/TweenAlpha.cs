// Stand-in for NGUI's TweenAlpha (NGUI is not available here).
using UnityEngine;

/// <summary>
/// Tweens the alpha of the widget on its object from from to to.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            return widget != null ? widget.alpha : 1f;
        }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.alpha = value;
            }
        }
    }

    public static TweenAlpha Begin(GameObject go, float duration)
    {
        return Begin<TweenAlpha>(go, duration);
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}
