/// <summary>
/// Where IconNumber's digits sit around its position.
/// </summary>
public enum NumberAnchor
{
    Left,
    Center,
    Right
}
