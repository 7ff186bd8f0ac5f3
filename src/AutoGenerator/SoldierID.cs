namespace AutoGenerator
{
    /// <summary>
    /// Ground enemy row ids, stored as ints in the table (0 means none).
    /// </summary>
    public enum SoldierID
    {
        None,
        Rifleman,
        Grenadier,
        Sniper,
        Jeep,
        Tank,
        AlienBoss,
    }
}
