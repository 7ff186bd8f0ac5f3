/*
 * Lists achievement kinds, valued from zero in declaration order.
 */
namespace AutoGenerator
{
    public enum AchieveType
    {
        WinBattle,
        KillEnemy,
        KillBoss,
        UnlockWeapon,
        LevelupWeapon,
    }
}
