/*
 * Persists a time and a count for crystal exchanges and another pair for coin exchanges. It uses
 * the same scheme as the other archive classes, where each value is saved under its enum member
 * name.
 */
using UnityEngine;
using System;

public class ExchangeResArchive : SerializeAble {
    protected enum SerializeType
    {
        LastCrystalTime,
        TodayCrystalTimes,
        LastCoinTime,
        TodayCoinTimes
    }
    protected static readonly String[] SerializeKeys = Enum.GetNames(typeof(SerializeType));
    public long LastCrystalTime;
    public int TodayCrystalTimes;
    public long LastCoinTime;
    public int TodayCoinTimes;
    public override string[] Keys
    {
        get { return SerializeKeys; }
    }

    public override void SetParam(string key, object value,int version)
    {
        SetParam1(key,value,version);
    }
    protected void SetParam1(string key, object value, int version)
    {
        // The time fields unbox with a long cast, so their values must arrive as boxed longs; a
        // boxed int throws InvalidCastException. Unknown keys are silently ignored.
        if (key == SerializeKeys[(int)SerializeType.LastCoinTime])
            LastCoinTime = (long)value;
        if (key == SerializeKeys[(int)SerializeType.TodayCoinTimes])
            TodayCoinTimes = (int)value;
        if (key == SerializeKeys[(int)SerializeType.LastCrystalTime])
            LastCrystalTime = (long)value;
        if (key == SerializeKeys[(int)SerializeType.TodayCrystalTimes])
            TodayCrystalTimes = (int)value;
    }
    protected override object GetParam(string key)
    {
        if (key == SerializeKeys[(int)SerializeType.LastCoinTime])
            return LastCoinTime;
        if (key == SerializeKeys[(int)SerializeType.TodayCoinTimes])
            return TodayCoinTimes;
        if (key == SerializeKeys[(int)SerializeType.LastCrystalTime])
            return LastCrystalTime;
        if (key == SerializeKeys[(int)SerializeType.TodayCrystalTimes])
            return TodayCrystalTimes;
        // Unlike SetParam, reading an unknown key throws.
        throw new Exception("the key has not validate " + key);
    }
}
