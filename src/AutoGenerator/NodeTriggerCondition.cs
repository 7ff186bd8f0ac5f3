namespace AutoGenerator
{
    /// <summary>
    /// What starts a tutorial node.
    /// </summary>
    public enum NodeTriggerCondition
    {
        ClickButton,
        ToMainMenu,
        ShowSelectLevel,
        UnlockAim,
        TwoLevelFourWave,
        VIPEnterLevel,
    }
}
