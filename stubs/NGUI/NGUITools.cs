// Stand-in for NGUI's NGUITools (NGUI is not available here).
using UnityEngine;

/// <summary>
/// Helpers to find cameras and components.
/// </summary>
public static class NGUITools
{
    /// <summary>
    /// An enabled camera that draws the layer: one with a UICamera first, then the main camera,
    /// then any; null if none does.
    /// </summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        Camera main = Camera.main;
        Camera found = null;
        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
        {
            if (!cam.enabled || (cam.cullingMask & mask) == 0)
            {
                continue;
            }
            if (cam.GetComponent<UICamera>() != null)
            {
                return cam;
            }
            if (found == null || cam == main)
            {
                found = cam;
            }
        }
        return found;
    }

    /// <summary>
    /// The component T on the object or the nearest of its parents.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }
}
