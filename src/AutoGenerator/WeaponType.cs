/*
 * Names four weapon kinds, valued zero to three in order.
 */
namespace AutoGenerator
{
    public enum WeaponType
    {
        Rifle,
        Cannon,
        LaserGun,
        GodLaser,
    }
}
