using UnityEngine;

/// <summary>
/// Tweens the colour of the widget on its object; stands still while the game is paused.
/// </summary>
public class TweenPauseAbleColor : UIPauseAbleTweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = Color.Lerp(from, to, factor);
        }
    }

    public static TweenPauseAbleColor Begin(GameObject go, float duration, Color from, Color to, Style style = Style.Once)
    {
        TweenPauseAbleColor comp = Begin<TweenPauseAbleColor>(go, duration, style);
        comp.from = from;
        comp.to = to;
        comp.OnUpdate(0f);
        return comp;
    }
}
