using UnityEngine;

/// <summary>
/// Tweens the local scale of its object; stands still while the game is paused.
/// </summary>
public class TweenPauseAbleScale : UIPauseAbleTweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }

    public static TweenPauseAbleScale Begin(GameObject go, float duration, Vector3 from, Vector3 to, Style style = Style.Once)
    {
        TweenPauseAbleScale comp = Begin<TweenPauseAbleScale>(go, duration, style);
        comp.from = from;
        comp.to = to;
        comp.OnUpdate(0f);
        return comp;
    }
}
