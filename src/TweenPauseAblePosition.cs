using UnityEngine;

/// <summary>
/// Tweens the local position of its object; stands still while the game is paused.
/// </summary>
public class TweenPauseAblePosition : UIPauseAbleTweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }

    public static TweenPauseAblePosition Begin(GameObject go, float duration, Vector3 from, Vector3 to, Style style = Style.Once)
    {
        TweenPauseAblePosition comp = Begin<TweenPauseAblePosition>(go, duration, style);
        comp.from = from;
        comp.to = to;
        comp.OnUpdate(0f);
        return comp;
    }
}
