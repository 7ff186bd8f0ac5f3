// Stand-in for NGUI's UISprite (NGUI is not available here).

/// <summary>
/// A widget that shows one named sprite of an atlas; fillAmount is the shown part (0..1).
/// </summary>
public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    public float fillAmount = 1f;
}
