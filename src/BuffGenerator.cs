using System;

/// <summary>
/// Picks the buff a drop carries.
/// </summary>
public static class BuffGenerator
{
    /// <summary>
    /// Six kinds; EnemyController counts the drops of each by its index.
    /// </summary>
    public enum BuffType
    {
        Boom,
        Frost,
        Rampage,
        Immune,
        Healing,
        ChangeWeapon
    }

    /// <summary>
    /// Rolls the next buff; counter holds how often each kind dropped so far.
    /// </summary>
    public static void BuffGenerate(int[] counter, out BuffType type)
    {
        throw new NotImplementedException();
    }
}
