// Stand-in for NGUI's UILabel (NGUI is not available here).

/// <summary>
/// A widget that shows text.
/// </summary>
public class UILabel : UIWidget
{
    public string text = "";
    public int spacingY;
}
