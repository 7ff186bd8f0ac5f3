/*
 * Holds one weapon's saved progress (its ID, three upgrade levels and an unlocked flag) and
 * answers stat, price and upgrade questions by pairing it with the weapon's row in
 * DataBaseManager's table. SetParam and GetParam map SerializeType names to fields for saving and
 * loading. The first read of PrototypeData finds the row by ID and parses its Dph, Speed and Range
 * strings into per-level lists, which the level, cost and value methods then index. Upgrade moves
 * ID to the next quality of the same weapon type and clears the cache so those lists are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using AutoGenerator;
using UnityEngine;

[ExecuteInEditMode]
public class WeaponArchiveData : SerializeAble
{
    public WeaponID ID;
    public int SpeedLevel;
    public int DamageLevel;
    public int RangeLevel;
    public bool Unlocked;
    protected WeaponData CachedWeaponData;
    protected int CachedMaxLevel = -1;

    public struct WeaponValueData
    {
        public int Price;
        public float Value;
    }

    /// <summary>
    /// Entry i holds the price of reaching level i + 1 and the stat value at that level. The lists
    /// stay empty until PrototypeData is first read, so max levels, costs and IsFullLevel see zero
    /// entries before then.
    /// </summary>
    protected List<WeaponValueData> DamageList = new List<WeaponValueData>();
    protected List<WeaponValueData> SpeedList = new List<WeaponValueData>();
    protected List<WeaponValueData> RangeList = new List<WeaponValueData>();   

    protected enum SerializeType
    {
        WeaponID=0,
        WeaponSpeedLevel=1,
        WeaponDamageLevel=2,
        WeaponRangeLevel=3,
        Unlocked=4,
    }

    /// <summary>
    /// Enum.GetNames lists names in value order, so indexing with the 0..4 enum values gives the
    /// matching key. The names themselves are the saved keys, so renaming a member changes what is
    /// written and read.
    /// </summary>
    protected static readonly string[] SerializeKeys = Enum.GetNames(typeof(SerializeType));
    public override string[] Keys
    {
        get { return SerializeKeys; }
    }

    public WeaponData PrototypeData
    {
        get
        {
            // Fetched and parsed once per ID; Upgrade clears the cache to force a rebuild. If no
            // row has this ID, the lookup yields null and reading Dph throws.
            if (CachedWeaponData == null)
            {
                CachedWeaponData = GetWeaponProtoData(ID);
                DamageList = ParseValue(CachedWeaponData.Dph);
                SpeedList = ParseValue(CachedWeaponData.Speed);
                RangeList = ParseValue(CachedWeaponData.Range);
            }
            return CachedWeaponData;
        }
    }

    public WeaponType Type
    {
        get { return PrototypeData.Type; }
    }

    public WeaponQuality Quality
    {
        get { return PrototypeData.Quality; }
    }

    public static WeaponData GetWeaponProtoData(WeaponID id)
    {
        // List.Find returns the first row with this ID, or null when none matches.
        return DatabaseExporter.DataBaseManager.Instance.WeaponDataRecords.Find((tmp) => id == tmp.ID);
    }

    public override void SetParam(string key, object value, int version)
    {
        SetParam1(key, value,version);
    }

    /// <summary>
    /// ID is stored as its enum name and parsed back. The level and unlock values are unboxed
    /// directly, so they must arrive as boxed int and bool. Unknown keys throw.
    /// </summary>
    protected void SetParam1(string key, object value,int version)
    {
        if (key == SerializeKeys[(int) SerializeType.WeaponID])
        {
            ID = (WeaponID) Enum.Parse(typeof(WeaponID), (string) value);
            return;
        }
        if (key == SerializeKeys[(int) SerializeType.WeaponSpeedLevel])
        {
            SpeedLevel = (int)value;
            return;
        }
        if (key == SerializeKeys[(int) SerializeType.WeaponDamageLevel])
        {
            DamageLevel = (int)value;
            return;
        }
        if (key == SerializeKeys[(int) SerializeType.WeaponRangeLevel])
        {
            RangeLevel = (int)value;
            return;
        }
        if (key == SerializeKeys[(int) SerializeType.Unlocked])
        {
            Unlocked = (bool)value;
            return;
        }
        throw new NotImplementedException("the serialize key can not be found " + key); 
    }

    /// <summary>
    /// Mirror of SetParam1: ID goes out as its name string, the rest as their boxed values.
    /// </summary>
    protected override object GetParam(string key)
    {
        if (key == SerializeKeys[(int)SerializeType.WeaponID])
        {
            return ID.ToString();
        }
        if (key == SerializeKeys[(int)SerializeType.WeaponSpeedLevel])
        {
            return  SpeedLevel;
        }
        if (key == SerializeKeys[(int)SerializeType.WeaponDamageLevel])
        {
            return  DamageLevel;
        }
        if (key == SerializeKeys[(int)SerializeType.WeaponRangeLevel])
        {
            return RangeLevel;
        }
        if (key == SerializeKeys[(int)SerializeType.Unlocked])
        {
            return Unlocked;
        }
        throw new NotImplementedException("the serialize key can not be found " + key);
    }

    /// <summary>
    /// Example: "(100,1.5);(200,2.5)" splits on ';' and each group loses its brackets, so "100,1.5"
    /// gives Price 100, Value 1.5. Empty groups, such as after a trailing ';', are skipped. Every
    /// other group needs at least two comma-separated parts; extra parts are ignored.
    /// </summary>
    public static List<WeaponValueData> ParseValue(string data)
    {
        List<WeaponValueData> retList = new List<WeaponValueData>();
        string[] oneGroupArr = data.Split(';');
        string tmpStr = string.Empty;
        foreach (var group in oneGroupArr)
        {
            tmpStr = group.TrimStart('(');
            tmpStr = tmpStr.TrimEnd(')');
            if (string.IsNullOrEmpty(tmpStr))
            {
                continue;
            }
            string[] value = tmpStr.Split(',');
            // The cells use a dot for decimals whatever the device's culture.
            retList.Add(new WeaponValueData() {Price = int.Parse(value[0], CultureInfo.InvariantCulture), Value = float.Parse(value[1], CultureInfo.InvariantCulture)});
        }
        return retList;
    }

    /// <summary>
    /// Levels count from 1, so level n reads entry n - 1; e.g. DamageLevel 2 returns
    /// DamageList[1].Value. A level of 0 or above the list count throws.
    /// </summary>
    public float GetWeaponValue(WeaponValueType valueType)
    {
        switch (valueType)
        {
            case WeaponValueType.Demage:
                return DamageList[DamageLevel - 1].Value;
            case WeaponValueType.Speed:
                return SpeedList[SpeedLevel - 1].Value;
            case WeaponValueType.Range:
                return RangeList[RangeLevel - 1].Value;
            default:
                throw new ArgumentOutOfRangeException("valueType");
        }
    }
    
    public int GetWeaponLevel(WeaponValueType valueType)
    {
        switch (valueType)
        {
            case WeaponValueType.Demage:
                return DamageLevel;
            case WeaponValueType.Speed:
                return SpeedLevel;
            case WeaponValueType.Range:
                return RangeLevel;
            default:
                throw new ArgumentOutOfRangeException("valueType");
        }
    }

    /// <summary>
    /// The maximum level equals the number of parsed entries for that stat.
    /// </summary>
    public int GetWeaponMaxLevel(WeaponValueType valueType)
    {
        switch (valueType)
        {
            case WeaponValueType.Demage:
                return DamageList.Count;
            case WeaponValueType.Speed:
                return SpeedList.Count;
            case WeaponValueType.Range:
                return RangeList.Count;
            default:
                throw new ArgumentOutOfRangeException("valueType");
        }
    }

    /// <summary>
    /// 查找下一级武器的Data
    /// </summary>
    /// <returns></returns>
    public WeaponData GetNextLevelData()
    {
        // Finds the first row of the same weapon type whose quality's integer value is one higher;
        // null when no such row exists.
        return DatabaseExporter.DataBaseManager.Instance.WeaponDataRecords.Find((tmp) => (int)tmp.Quality == (int)Quality + 1 && tmp.Type == Type);
    }

    public void UnlockWeapon()
    {
        // Only the first unlock counts toward the achievement; RB is left out of the purchase
        // statistics.
        if (!Unlocked)
        {
            Unlocked = true;
            Player.Instance[AchieveType.UnlockWeapon].AchieveCount++;
			if (ID != WeaponID.RB)
			{ 
				//重新解锁的武器数据不统计
				Statistical.Instance.buyWeapon(ID);
			}
        }
    }
    /// <summary>
    /// 当前武器一键全升的价格
    /// </summary>
    /// <returns></returns>
    public int GetLevelUpMaxCost()
    {
        // Entry i is the price of going from level i to i + 1, so each sum starts at the current
        // level. Example: DamageLevel 2 with damage prices 10, 20, 30, 40 adds 30 + 40 = 70.
        int retVal = 0;
        // Every level still to buy on the three attributes.
        for (int i = DamageLevel; i < DamageList.Count; i++)
        {
            retVal += DamageList[i].Price;
        }
        for (int i = SpeedLevel; i < SpeedList.Count; i++)
        {
            retVal += SpeedList[i].Price;
        }
        for (int i = RangeLevel; i < RangeList.Count; i++)
        {
            retVal += RangeList[i].Price;
        }
        return retVal;
    }

    public void LevelUp(WeaponValueType valueType)
    {
        // Raises one stat by a level if it is below its maximum. The statistics call gets the new
        // level, or 0 when the stat was already at its maximum; the achievement count rises by one
        // in both cases.
        int levelup = 0;
        switch (valueType)
        {
            case WeaponValueType.Demage:
                if (DamageLevel < DamageList.Count)
                {
                    DamageLevel++;
                    levelup = DamageLevel;
                }
                break;
            case WeaponValueType.Speed:
                if (SpeedLevel < SpeedList.Count)
                {
                    SpeedLevel++;
                    levelup = SpeedLevel;
                }
                break;
            case WeaponValueType.Range:
                if (RangeLevel < RangeList.Count)
                {
                    RangeLevel++;
                    levelup = RangeLevel;
                }
                break;
            default:
                throw new ArgumentOutOfRangeException("valueType");
        }
        Statistical.Instance.weaponLevelUp(ID, valueType, levelup);
        Player.Instance[AchieveType.LevelupWeapon].AchieveCount++;
    }

    /// <summary>
    /// 一键全升
    /// </summary>
    public void LevelUpAllToTop()
    {
        // Levels gained are counted before each stat is set to its maximum. With maximum 5 and
        // levels 2, 5, 1 the gain is 3 + 0 + 4 = 7. That total is added to the achievement count
        // before the archive is saved.
        int levelsGained = 0;
        levelsGained += GetWeaponMaxLevel(WeaponValueType.Demage) - DamageLevel;
        DamageLevel = GetWeaponMaxLevel(WeaponValueType.Demage);

        levelsGained += GetWeaponMaxLevel(WeaponValueType.Speed) - SpeedLevel;
        SpeedLevel = GetWeaponMaxLevel(WeaponValueType.Speed);

        levelsGained += GetWeaponMaxLevel(WeaponValueType.Range) - RangeLevel;
        RangeLevel = GetWeaponMaxLevel(WeaponValueType.Range);

        Player.Instance[AchieveType.LevelupWeapon].AchieveCount += levelsGained;
        Player.Instance.SaveArchive();
        Statistical.Instance.weaponOneToTop(ID);
		MsgSuccess msgBox = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Success) as MsgSuccess;
		msgBox.Show(string.Empty);
    }

    /// <summary>
    /// 待升级属性价格
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetCurrentLevelUpCost(WeaponValueType type)
    {
        // Returns the price of the next level, list[level], or 0 once the stat has reached its
        // maximum.
        switch (type)
        {
            case WeaponValueType.Demage:
                if (DamageLevel >= DamageList.Count)
                {
                    return 0;
                }
                else
                {
                    return DamageList[DamageLevel].Price;
                }
            case WeaponValueType.Speed:
                if (SpeedLevel >= SpeedList.Count)
                {
                    return 0;
                }
                else
                {
                    return SpeedList[SpeedLevel].Price;
                }
            case WeaponValueType.Range:
                if (RangeLevel >= RangeList.Count)
                {
                    return 0;
                }
                else
                {
                    return RangeList[RangeLevel].Price;
                }
            default:
                throw new ArgumentOutOfRangeException("type");
        }
    }

    public bool IsFullLevel()
    {
        // Also true while the lists are still empty and the levels are 0 or more.
        return DamageLevel >= DamageList.Count && SpeedLevel >= SpeedList.Count && RangeLevel >= RangeList.Count;
    }

    /// <summary>
    /// 进阶
    /// </summary>
    public void Upgrade()
    {
        // Only when Quality's value is below God: ID moves to the next grade of the same type, all
        // levels restart at 1, and the cache is cleared so the new row is parsed on next access.
        // Unlocked is cleared first so UnlockWeapon counts the new weapon. The archive is saved
        // either way.
        if (Quality < WeaponQuality.God)
        {
            ID = GetNextGrade(Type, Quality);
            DamageLevel = 1;
            SpeedLevel = 1;
            RangeLevel = 1;
            Unlocked = false;
            CachedWeaponData = null;
            UnlockWeapon();
        }
        Player.Instance.SaveArchive();
    }

  

    /// <summary>
    /// 获取相同类型下一级别的武器ID
    /// </summary>
    /// <param name="type"></param>
    /// <param name="quality"></param>
    /// <returns></returns>
    private static WeaponID GetNextGrade(WeaponType type, WeaponQuality quality)
    {
        // Expects a row with the same type and a quality one higher; with none, Find returns null
        // and reading its ID throws.
        var list = DatabaseExporter.DataBaseManager.Instance.WeaponDataRecords;
        var find = list.Find(tmp => tmp.Type == type && (int)tmp.Quality == (int)quality + 1);
            return find.ID;
    }

    /// <summary>
    /// 武器解锁价格
    /// </summary>
    /// <returns></returns>
    public int GetUnlockPrice()
    {
        return PrototypeData.Coin;
    }
    /// <summary>
    /// 武器进阶价格
    /// </summary>
    /// <returns></returns>
    public int GetUpgradePrice()
    {
        // Price of the next quality of this weapon type, found the same way as in GetNextGrade.
        var weaponlist = DatabaseExporter.DataBaseManager.Instance.WeaponDataRecords;
        var nextdata = weaponlist.Find(tmp => tmp.Type == this.Type && (int)tmp.Quality == (int)this.Quality + 1);
        return nextdata.Coin;
    }
}
