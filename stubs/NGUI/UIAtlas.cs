// Stand-in for NGUI's UIAtlas (NGUI is not available here).
using UnityEngine;

/// <summary>
/// A set of sprites that UISprite names; the sprites' art is not here, so it holds nothing.
/// </summary>
public class UIAtlas : MonoBehaviour
{
}
