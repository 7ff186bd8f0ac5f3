// Stand-in for NGUI's TweenRotation (NGUI is not available here).
using UnityEngine;

/// <summary>
/// Tweens the local rotation of its object between the Euler angles from and to.
/// </summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(from * (1f - factor) + to * factor);
    }
}
