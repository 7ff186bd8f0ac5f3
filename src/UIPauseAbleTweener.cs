using UnityEngine;

/// <summary>
/// Like NGUI's UITweener, but it advances by GameTimer's delta time, so it stands still while the
/// game is paused. A Once tween disables itself at its end.
/// </summary>
public abstract class UIPauseAbleTweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public Style style = Style.Once;
    public float duration = 1f;

    protected float Factor = 0f;
    protected float Direction = 1f;

    void Update()
    {
        float delta = GameTimer.Instance.DeltaTime;
        if (delta == 0f)
        {
            return;
        }
        Factor += duration > 0f ? Direction * delta / duration : Direction;

        if (style == Style.Loop)
        {
            if (Factor > 1f)
            {
                Factor -= Mathf.Floor(Factor);
            }
        }
        else if (style == Style.PingPong)
        {
            // Turns back at either end: 1.2 going forward becomes 0.8 going back.
            if (Factor > 1f)
            {
                Factor = 2f - Factor;
                Direction = -1f;
            }
            else if (Factor < 0f)
            {
                Factor = -Factor;
                Direction = 1f;
            }
            Factor = Mathf.Clamp01(Factor);
        }
        else if (Factor >= 1f)
        {
            OnUpdate(1f);
            enabled = false;
            return;
        }
        OnUpdate(Factor);
    }

    /// <summary>
    /// Sets the tweened value for factor 0 (from) to 1 (to).
    /// </summary>
    protected abstract void OnUpdate(float factor);

    /// <summary>
    /// Reuses the tweener of this type on go or adds one, and starts it from the beginning.
    /// </summary>
    protected static T Begin<T>(GameObject go, float duration, Style style) where T : UIPauseAbleTweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.duration = duration;
        comp.style = style;
        comp.Factor = 0f;
        comp.Direction = 1f;
        comp.enabled = true;
        return comp;
    }
}
