using System;

/// <summary>
/// Treasure box counters: free openings left today (5 a day, one per 10 minutes) and today's won
/// battles. A new day resets both.
/// </summary>
public class TreasureBoxData : SerializeAble
{
    public const int FreeTimesPerDay = 5;

    protected enum SerializeType
    {
        PrimeFreeTimesleft,
        LastPrimeFreeTimestamp,
        FreeTimesDay,
        TodayWinBattleTimes,
        WinBattleDay,
    }
    protected static readonly String[] SerializeKeys = Enum.GetNames(typeof(SerializeType));

    public int PrimeFreeTimesleft = FreeTimesPerDay;
    /// <summary>
    /// DateTime ticks of the last free opening.
    /// </summary>
    public long LastPrimeFreeTimestamp;
    public int TodayWinBattleTimes;
    /// <summary>
    /// Ticks of the dates the two counters belong to.
    /// </summary>
    protected long FreeTimesDay = DateTime.Now.Date.Ticks;
    protected long WinBattleDay = DateTime.Now.Date.Ticks;

    public override string[] Keys
    {
        get { return SerializeKeys; }
    }

    /// <summary>
    /// Gives the day's free openings back when the date has changed.
    /// </summary>
    public void CheckFreeLeftInfo()
    {
        long today = DateTime.Now.Date.Ticks;
        if (FreeTimesDay != today)
        {
            FreeTimesDay = today;
            PrimeFreeTimesleft = FreeTimesPerDay;
        }
    }

    /// <summary>
    /// Starts the win count again when the date has changed.
    /// </summary>
    public void CheckTodayWinBattle()
    {
        long today = DateTime.Now.Date.Ticks;
        if (WinBattleDay != today)
        {
            WinBattleDay = today;
            TodayWinBattleTimes = 0;
        }
    }

    public override void SetParam(string key, object value, int version)
    {
        if (key == SerializeKeys[(int)SerializeType.PrimeFreeTimesleft])
            PrimeFreeTimesleft = (int)value;
        if (key == SerializeKeys[(int)SerializeType.LastPrimeFreeTimestamp])
            LastPrimeFreeTimestamp = (long)value;
        if (key == SerializeKeys[(int)SerializeType.FreeTimesDay])
            FreeTimesDay = (long)value;
        if (key == SerializeKeys[(int)SerializeType.TodayWinBattleTimes])
            TodayWinBattleTimes = (int)value;
        if (key == SerializeKeys[(int)SerializeType.WinBattleDay])
            WinBattleDay = (long)value;
    }

    protected override object GetParam(string key)
    {
        if (key == SerializeKeys[(int)SerializeType.PrimeFreeTimesleft])
            return PrimeFreeTimesleft;
        if (key == SerializeKeys[(int)SerializeType.LastPrimeFreeTimestamp])
            return LastPrimeFreeTimestamp;
        if (key == SerializeKeys[(int)SerializeType.FreeTimesDay])
            return FreeTimesDay;
        if (key == SerializeKeys[(int)SerializeType.TodayWinBattleTimes])
            return TodayWinBattleTimes;
        if (key == SerializeKeys[(int)SerializeType.WinBattleDay])
            return WinBattleDay;
        throw new Exception("the key has not validate " + key);
    }
}
