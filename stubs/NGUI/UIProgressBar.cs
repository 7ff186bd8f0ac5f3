// Stand-in for NGUI's UIProgressBar (NGUI is not available here).
using UnityEngine;

/// <summary>
/// A bar filled to value (0..1).
/// </summary>
public class UIProgressBar : MonoBehaviour
{
    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
