// Stand-in for NGUI's UIWidget (NGUI is not available here).
using UnityEngine;

/// <summary>
/// A rectangle of the UI: colour, draw order and size in pixels. Nothing is drawn here.
/// </summary>
public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}
