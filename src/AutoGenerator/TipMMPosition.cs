namespace AutoGenerator
{
    /// <summary>
    /// Where a tutorial tip sits on the screen.
    /// </summary>
    public enum TipMMPosition
    {
        LeftTop,
        LeftCenter,
        LeftBottom,
        RightTop,
        RightCenter,
        RightBottom,
    }
}
