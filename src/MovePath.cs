/// <summary>
/// How a mover along a path is turned.
/// </summary>
public static class MovePath
{
    public enum TowardsControlType
    {
        // Faces the direction it moves in.
        TowardsMoveFront
    }
}
