// Stand-in for NGUI's UICamera (NGUI is not available here).
using UnityEngine;

/// <summary>
/// Sits on the UI camera; tells onScreenResize when the screen size changes.
/// </summary>
public class UICamera : MonoBehaviour
{
    public delegate void OnScreenResize();

    public static OnScreenResize onScreenResize;

    static int lastWidth;
    static int lastHeight;

    void Awake()
    {
        lastWidth = Screen.width;
        lastHeight = Screen.height;
    }

    void Update()
    {
        if (lastWidth != Screen.width || lastHeight != Screen.height)
        {
            lastWidth = Screen.width;
            lastHeight = Screen.height;
            if (onScreenResize != null)
            {
                onScreenResize();
            }
        }
    }
}
