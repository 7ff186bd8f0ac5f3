namespace AutoGenerator
{
    /// <summary>
    /// Air enemy row ids, stored as ints in the table (0 means none).
    /// </summary>
    public enum AirForceType
    {
        None,
        Helicopter,
        Fighter,
        UFO,
    }
}
