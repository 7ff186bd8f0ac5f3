/// <summary>
/// One member per view; a UI manager holds at most one view of each type.
/// </summary>
public enum ViewType
{
    Main,
    Achievement,
    BuyTreasureBox,
    ChallengFailed,
    ChallengSuccess,
    ChapterSelect,
    CoinRecharge,
    LevelSelect,
    MissionFailed,
    PauseGame,
    Payment,
    Rank,
    TreasureBoxBattle,
    WeaponDisplay,
}
