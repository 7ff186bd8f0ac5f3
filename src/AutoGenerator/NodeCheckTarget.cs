namespace AutoGenerator
{
    /// <summary>
    /// The button a tutorial node points at.
    /// </summary>
    public enum NodeCheckTarget
    {
        AoeButton,
        BattleButton,
        LevelIcon,
    }
}
