/// <summary>
/// Rolls treasure boxes: whether a won battle drops one, and what a box holds.
/// </summary>
public static class TreasureBoxAlgorithm
{
    public enum TreasureType
    {
        Aoe,
        AutoAim,
        Coin,
    }

    /// <summary>
    /// The first three wins of a day drop a box.
    /// </summary>
    public static bool DropTreasureBox(int todayWinBattleTimes)
    {
        return todayWinBattleTimes <= 3;
    }

    /// <summary>
    /// One box: an air strike (1 in 5), an auto-aim (1 in 5) or 20 to 100 coins.
    /// </summary>
    public static void OpenTreasureBox(out TreasureType type, out int count)
    {
        int roll = UnityEngine.Random.Range(0, 10);
        if (roll < 2)
        {
            type = TreasureType.Aoe;
            count = 1;
        }
        else if (roll < 4)
        {
            type = TreasureType.AutoAim;
            count = 1;
        }
        else
        {
            type = TreasureType.Coin;
            count = UnityEngine.Random.Range(1, 6) * 20;
        }
    }
}
