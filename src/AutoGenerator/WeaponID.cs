namespace AutoGenerator
{
    /// <summary>
    /// Weapon row ids: type letter (R rifle, C cannon, L laser) then quality. Stored as ints in the
    /// table, so members keep their order.
    /// </summary>
    public enum WeaponID
    {
        RB,
        RA,
        RS,
        CA,
        CS,
        LA,
        LS,
        LGod,
        FinalGod,
    }
}
