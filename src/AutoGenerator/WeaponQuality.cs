namespace AutoGenerator
{
    /// <summary>
    /// Ordered from low to high: an upgrade goes to the next member.
    /// </summary>
    public enum WeaponQuality
    {
        B,
        A,
        S,
        God,
        Final,
    }
}
