// Stand-in for NGUI's UITexture (NGUI is not available here).
using UnityEngine;

/// <summary>
/// A widget that shows a whole texture.
/// </summary>
public class UITexture : UIWidget
{
    public Texture mainTexture;
}
