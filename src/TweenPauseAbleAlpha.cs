using UnityEngine;

/// <summary>
/// Tweens the alpha of the widget on its object; stands still while the game is paused.
/// </summary>
public class TweenPauseAbleAlpha : UIPauseAbleTweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = Mathf.Lerp(from, to, factor);
        }
    }

    public static TweenPauseAbleAlpha Begin(GameObject go, float duration, float from, float to, Style style = Style.Once)
    {
        TweenPauseAbleAlpha comp = Begin<TweenPauseAbleAlpha>(go, duration, style);
        comp.from = from;
        comp.to = to;
        comp.OnUpdate(0f);
        return comp;
    }
}
