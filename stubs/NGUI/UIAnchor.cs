// Stand-in for NGUI's UIAnchor (NGUI is not available here).
using UnityEngine;

/// <summary>
/// Puts its object on one side of the screen seen by uiCamera (found by layer if not set), at the
/// start and on resetAnchor; the distance from the camera is kept.
/// </summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        Left,
        Right,
        Center,
    }

    public Camera uiCamera;
    public Side side = Side.Center;

    void Start()
    {
        resetAnchor();
    }

    public void resetAnchor()
    {
        if (uiCamera == null)
        {
            uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
            if (uiCamera == null)
            {
                return;
            }
        }
        var v = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        if (side == Side.Left)
        {
            v.x = 0f;
        }
        else if (side == Side.Right)
        {
            v.x = Screen.width;
        }
        v.z = uiCamera.WorldToScreenPoint(transform.position).z;
        transform.position = uiCamera.ScreenToWorldPoint(v);
    }
}
