// Stand-in for NGUI's UIScrollView (NGUI is not available here).
using UnityEngine;

/// <summary>
/// Scrolls its content (the widgets below it) under the view of its UIPanel by moving itself.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// Shows the part x (0 left .. 1 right) and y (0 top .. 1 bottom) of the content, along each
    /// axis where the content is larger than the view. There are no scroll bars to update.
    /// </summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        UIPanel panel = GetComponent<UIPanel>();
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0)
        {
            return;
        }
        // Content bounds in this transform's space, from each widget's centred rectangle.
        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
        foreach (UIWidget w in widgets)
        {
            for (int corner = 0; corner < 4; corner++)
            {
                var local = new Vector3((corner % 2 == 0 ? -0.5f : 0.5f) * w.width, (corner < 2 ? -0.5f : 0.5f) * w.height, 0f);
                Vector3 p = transform.InverseTransformPoint(w.transform.TransformPoint(local));
                minX = Mathf.Min(minX, p.x);
                maxX = Mathf.Max(maxX, p.x);
                minY = Mathf.Min(minY, p.y);
                maxY = Mathf.Max(maxY, p.y);
            }
        }
        Vector4 clip = panel.baseClipRegion;
        float sizeX = clip.z > 0f ? clip.z : Screen.width;
        float sizeY = clip.w > 0f ? clip.w : Screen.height;
        float centerX = clip.x + panel.clipOffset.x;
        float centerY = clip.y + panel.clipOffset.y;
        Vector3 pos = transform.localPosition;
        if (maxX - minX > sizeX)
        {
            float ox = Mathf.Lerp(minX + sizeX * 0.5f, maxX - sizeX * 0.5f, x);
            pos.x += centerX - ox;
            centerX = ox;
        }
        if (maxY - minY > sizeY)
        {
            float oy = Mathf.Lerp(maxY - sizeY * 0.5f, minY + sizeY * 0.5f, y);
            pos.y += centerY - oy;
            centerY = oy;
        }
        transform.localPosition = pos;
        panel.clipOffset = new Vector2(centerX - clip.x, centerY - clip.y);
    }
}
