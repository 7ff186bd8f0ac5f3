/*
 * Holds saved progress for one achievement type: how many achievements are reached, the tier
 * threshold last claimed, and how many unclaimed tiers existed when the player last checked. The
 * serializer moves these through Keys, SetParam and GetParam, with enum member names as keys. The
 * tier list comes from database records filtered by Type. Most queries compare each tier's Count
 * against the reached and claimed numbers. Claiming pays coins, shows a reward box and saves the
 * player archive.
 */
using UnityEngine;
using System.Collections.Generic;
using AutoGenerator;
using System;
using DatabaseExporter;

public class AchieveSaveData : SerializeAble
{
    /// <summary>
    /// Member names become the saved key strings and their values index SerializeKeys, so renaming
    /// or reordering a member changes what is written and read.
    /// </summary>
    protected enum SerializeType
    {
        Type,
        AchieveClamedCount,
        AchieveCheckedCount,/// 检查过成就按钮后，对应 所有类型成就各自的已解锁且未领取的个数，用来计算已经检查过成就
        AchieveCountSaved
    }
    protected static readonly String[] SerializeKeys = Enum.GetNames(typeof(SerializeType));
    /// <summary>
    /// 对应 所有类型成就，玩家已达成的总共数量
    /// </summary>
    public int AchieveCount
    {
        get { return AchieveCountSaved; }
        set
        {
            AchieveCountSaved = value;
            // Every assignment, including the one made while loading, refreshes the main view's
            // achievement count, but only when that view exists and is visible.
            if (UIMainMenuManager.Instance)
            {
                ViewMain viewMain = UIMainMenuManager.Instance.GetView(ViewType.Main) as ViewMain;
                if (viewMain != null && viewMain.IsVisible())
                    viewMain.RefreshAchieveCount();
            }
        }
    }
    public int GetUnclamAchieveCount()
    {
        int count = 0;
        foreach (AchieveData achieve in AllAchieveData)
        {
            // Counts tiers that are reached but not yet claimed. For example, tiers 10, 20 and 50
            // with 25 reached and 10 claimed leave only the 20 tier, so the result is 1.
            if (achieve.Count <= AchieveCountSaved && AchieveClamedCount < achieve.Count)
            {
                count++;
            }
        }
        return count;
    }
    public bool IsExitUncheckedAchievement()
    {
        // True when more tiers are waiting to be claimed than when SetAchievementChecked last
        // stored the number.
        return GetUnclamAchieveCount() > AchieveCheckedCount;        
    }
    public AchieveType Type;
    public int AchieveClamedCount;/// 对应 所有类型成就中已经领取的数量，用来计算哪些成就等级已经领取
    public int AchieveCountSaved;/// 对应 所有类型成就，玩家已达成的总共数量
    public int AchieveCheckedCount;/// 检查过成就按钮后，对应 所有类型成就各自的已解锁且未领取的个数，用来计算已经检查过成就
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
        // Unknown keys are ignored here, while GetParam throws for them. Type arrives as the enum
        // name string that GetParam writes.
        if (key == SerializeKeys[(int)SerializeType.Type])
            Type = (AchieveType)Enum.Parse(typeof(AchieveType), (string)value);
        if (key == SerializeKeys[(int)SerializeType.AchieveClamedCount])
            AchieveClamedCount = (int)value;
        if (key == SerializeKeys[(int)SerializeType.AchieveCountSaved])
            AchieveCount = (int)value;
        if (key == SerializeKeys[(int)SerializeType.AchieveCheckedCount])
            AchieveCheckedCount = (int)value;
    }
    protected override object GetParam(string key)
    {
        if (key == SerializeKeys[(int)SerializeType.AchieveCountSaved])
            return AchieveCountSaved;
        if (key == SerializeKeys[(int)SerializeType.Type])
            return Type.ToString();
        if (key == SerializeKeys[(int)SerializeType.AchieveClamedCount])
            return AchieveClamedCount;
        if (key == SerializeKeys[(int)SerializeType.AchieveCheckedCount])
            return AchieveCheckedCount;
        throw new Exception("the key has not validate " + key);
    }
    protected List<AchieveData> CachedData;
    public List<AchieveData> AllAchieveData
    {
        get
        {
            // The list is built once, on first access, in database record order. A later change of
            // Type does not rebuild it.
            if (CachedData == null)
            {
                CachedData = new List<AchieveData>();
                foreach (AchieveData data in DataBaseManager.Instance.AchieveDataRecords)
                {
                    if (data.Type == Type)
                    {
                        CachedData.Add(data);
                    }
                }
            }
            return CachedData;
        }
    }
    public string Icon
    {
        get
        {
            return AllAchieveData[0].Icon;
        }
    }
    /// <summary>
    /// 没有返回null
    /// </summary>
    public AchieveData  GetUnclamAchieve()
    {
        foreach (AchieveData data in AllAchieveData)
        {
            if (data.Count > AchieveClamedCount && data.Count <= AchieveCount)
            {
                return data;
            }
        }
        return null;
    }
    public bool IsFinished()
    {
        // Compares against the last record in list order. An empty list throws here and in Icon.
        return AchieveClamedCount >= AllAchieveData[AllAchieveData.Count - 1].Count;
    }
    public AchieveData GetLastAchieve()
    {
        return AllAchieveData[AllAchieveData.Count - 1];
    }
    public AchieveData GetProgressAchieve()
    {
        foreach (AchieveData data in AllAchieveData)
        {
            // Returns the first tier not yet reached, or null once every tier is reached.
            if (data.Count > AchieveClamedCount && data.Count > AchieveCount)
            {
                return data;
            }
        }
        return null;
    }
    public void DoClam(AchieveData achieve)
    {
        // Stores the tier's threshold instead of adding one, so every tier with a Count up to it
        // also counts as claimed. The save runs after the coin change, so it includes both.
        AchieveClamedCount = achieve.Count;
        Player.Instance.Coin += achieve.Coin;

        MsgReward reward = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Reward) as MsgReward;
        reward.Show(new MsgReward.RewardData[] { new MsgReward.RewardData(){ Icon = "Sth3", Name = "×" + achieve.Coin} });
        Player.Instance.SaveArchive();
    }
    public void SetAchievementChecked()
    {
        AchieveCheckedCount = GetUnclamAchieveCount();
    } 
}
