using UnityEngine;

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
    /// Rolls the next buff; counter holds how often each kind dropped so far. A kind's chance is
    /// 1 / (1 + its drops), so the kinds that came least come most.
    /// </summary>
    public static void BuffGenerate(int[] counter, out BuffType type)
    {
        float total = 0f;
        for (int i = 0; i < counter.Length; i++)
        {
            total += 1f / (1 + counter[i]);
        }
        float roll = Random.value * total;
        for (int i = 0; i < counter.Length; i++)
        {
            roll -= 1f / (1 + counter[i]);
            if (roll < 0f)
            {
                type = (BuffType)i;
                return;
            }
        }
        type = (BuffType)(counter.Length - 1);
    }
}
