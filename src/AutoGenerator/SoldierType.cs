/*
 * Names three soldier kinds, valued zero to two in order.
 */
namespace AutoGenerator
{
    public enum SoldierType
    {
        Soldier,
        Vehicle,
        AlienBoss,
    }
}
