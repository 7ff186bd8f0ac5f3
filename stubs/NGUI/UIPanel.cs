// Stand-in for NGUI's UIPanel (NGUI is not available here).
using UnityEngine;

/// <summary>
/// Groups the widgets below it. baseClipRegion is the visible area (centre x, y and size z, w;
/// a zero size means the whole screen), clipOffset how far a scroll view has moved it.
/// </summary>
public class UIPanel : MonoBehaviour
{
    public Vector4 baseClipRegion;
    public Vector2 clipOffset;

    /// <summary>
    /// Rebuilds the draw calls in NGUI; nothing is drawn here.
    /// </summary>
    public void Refresh()
    {
    }

    /// <summary>
    /// Marks the widgets for a rebuild in NGUI; nothing is drawn here.
    /// </summary>
    public void SetDirty()
    {
    }
}
