// Stand-in for NGUI's UIGrid (NGUI is not available here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out its active children in cells of cellWidth x cellHeight, maxPerLine to a line
/// (0: one line), at the start and on the frame after repositionNow is set.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>
    /// All children, active or not, in order.
    /// </summary>
    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        foreach (Transform child in transform)
        {
            list.Add(child);
        }
        return list;
    }

    public void Reposition()
    {
        int x = 0;
        int y = 0;
        foreach (Transform t in GetChildList())
        {
            if (!t.gameObject.activeSelf)
            {
                continue;
            }
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                y++;
            }
        }
    }
}
