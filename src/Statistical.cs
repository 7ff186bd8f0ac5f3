/*
 * Sends analytics events through LocalApi, either as a bare StatisticalID or with a key string
 * built for weapon and level events. A lazily created singleton loads first-click flags from
 * PlayerPrefs when it is constructed. statisticalByID checks and sets these flags, so each
 * first-click event is sent only once while its saved flag remains, and updateArchive writes each
 * flag back at once. The weapon and level helpers build keys such as W(3) or stgB(12,3,1) from
 * their arguments.
 */
using UnityEngine;
using AutoGenerator;

/// <summary>
/// 打点统计工具类
/// </summary>
public class Statistical
{

    // 打点ID（可和goodsApi协商更改）
    public enum StatisticalID
    {        
        /// <summary>
        /// Values are sent as ints counting up from 1, so inserting or reordering members changes
        /// numbers already in use.
        /// </summary>
        NewbieGiftRMB = 1,      // 新手礼包(付费档位)购买账号存储完成事件
        NewbieGiftFree,         // 领取新手礼包账号存储完成
        NewbieLevelFinishContinue,  // 战役关卡完成继续游戏(使用超能一击num=1)

        BuyTrailsGiftSuccess,   // 购买试炼真经（角色升级）账号存储完成
        
        FirstClickLevelUpBtn,       // 首次点击升级按钮
        FirstClickBattleBtn,        // 首次点击战役按钮
        FirstClickStartBtn,         // 首次点击开始战斗按钮
        ClickAchieveBtn,            // 点击成就按钮
        FirstClickLotteryBtn,       // 首次点击抽奖按钮
        ClickTreasuresBuyOne,       // 点击单次购买宝箱按钮
        ClickTreasuresBuyFive,      // 点击5次购买宝箱按钮
        ClickLotteryBtn,            // 点击抽奖按钮
        FirstClickCoinAddBtn,       // 首次点击金币增量按钮
        ClickCoinAddBtn,            // 点击金币增量按钮
        ClickAdd2Btn,               // 点击2元增量按钮
        ClickAdd9Btn,               // 点击9元增量按钮
        ClickAdd29Btn,              // 点击29元增量按钮
        ClickGodGiftBtn,            // 点击武侠之王按钮
        BuyClickGodGiftSuccess,     // 购买武侠之王½账号存储完成
        BuyAutoGodGiftSuccess,      // 购买武侠之王无限账号存储完成
        ClickFinalGodGiftBtn,       // 点击武侠至尊按钮
        BuyClickFinalGodGiftSuccess,// 购买武侠至尊½账号存储完成
        BuyAutoFinalGodGiftSuccess, // 购买武侠至尊无限账号存储完成
        ClickVIPBtn,                // 点击武侠VIP按钮
        BuyClickVIPSuccess,         // 购买武侠VIP½账号存储完成
        BuyAutoVIPSuccess,          // 购买武侠VIP无限账号存储完成
        BuyWeaponSuccess,           // 购买武器账号存储完成
        WeaponLevelUp,              // 任意武器升级账号存储完成
        WeaponOneToTop,             // 一键满级账号存储完成
        UseAutoAimSuccess,          // 使用瞄准账号存储完成
        ClickAoeBtn,                // 点击超能一击按钮
        ClickBuyAoeBtn,             // 点击购买超能一击按钮
        ClickReviveBtn,             // 点击复活按钮
        ClickBuyReviveBtn,          // 点击购买复活按钮
        StartLevel,                 // 开始关卡
        FinishLevel,                // 结束关卡
        ClickStartBtn,              // 点击开始按钮
        // 以下为每日免费领取金币 C 仅随机包
        BuyWeaponToBuy4500Success,	// 以上4500金币购买： 购买武器账号存储成功事件
        LevelUpToBuy4500Success,	// 以上4500金币购买： 任意武器升级账号存储完成事件
        UseAutoAimToBuy4500Success,	// 以上4500金币购买： 使用瞄准账号存储完成 Npx 事件
        BuyTreasuresToBuy4500Success, // 以上4500金币购买： 购买宝箱账号存储完成 Npx 事件
    }

    /// <summary>
    /// First-click flags: 0 until the matching first-click event has been sent, then 1, mirrored in
    /// PlayerPrefs.
    /// </summary>
    private int clickLevelUpBtn; 
    private int clickBattleBtn; 
    private int clickStartBtn; 
    private int clickLotteryBtn; 
    private int clickCoinAddBtn; 
    /// <summary>
    /// Saved keys are this prefix plus the ArchiveKey number, e.g. StatisticalKey_2 for StartBtn.
    /// </summary>
    private string keyBase = "StatisticalKey_";

    /// <summary>
    /// These numbers are the saved key suffixes, so changing them loses existing flags.
    /// </summary>
    private enum ArchiveKey
    {
        LevelUpBtn = 0,
        BattleBtn = 1,
        StartBtn = 2,
        LotteryBtn = 3,
        CoinAddBtn = 4,
    }
    
    /// <summary>
    /// Private, so the only instance comes from Instance.
    /// </summary>
    private Statistical()
    {
        initArchive();
    }

    private static Statistical _Instance = null;
    /// <summary>
    /// The first access constructs the instance and reads the saved flags.
    /// </summary>
    public static Statistical Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new Statistical();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// 使用StatisticalID进行打点
    /// </summary>
    /// <param name="statisticalID">StatixticalID</param>
    public void statisticalByID(StatisticalID statisticalID)
    {
        // Two patterns: FirstClick IDs return early, while Click IDs may send their FirstClick
        // counterpart and then also fall through to the regular send.
        switch (statisticalID)
        {
            case StatisticalID.FirstClickLevelUpBtn: // 特殊打点-首次
                if (clickLevelUpBtn == 0)
                {
                    LocalApi.Instance.sendStatisticsData(string.Empty, (int)statisticalID);
                    updateArchive(ArchiveKey.LevelUpBtn, 1);
                }
                // The return skips the regular send, so this ID is sent only on the first call and
                // is ignored afterwards.
                return;
            case StatisticalID.FirstClickBattleBtn: // 特殊打点-首次
                if (clickBattleBtn == 0)
                {
                    LocalApi.Instance.sendStatisticsData(string.Empty, (int)statisticalID);
                    updateArchive(ArchiveKey.BattleBtn, 1);
                }
                return;
            case StatisticalID.ClickStartBtn: // 特殊打点-首次
                if (clickStartBtn == 0)
                {
                    // The break falls through to the regular send: the first call sends
                    // FirstClickStartBtn and ClickStartBtn, and later calls send only
                    // ClickStartBtn.
                    LocalApi.Instance.sendStatisticsData(string.Empty, (int)StatisticalID.FirstClickStartBtn);
                    updateArchive(ArchiveKey.StartBtn, 1);
                }
                break;
            case StatisticalID.ClickLotteryBtn: // 特殊打点-首次
                if (clickLotteryBtn == 0)
                {
                    LocalApi.Instance.sendStatisticsData(string.Empty, (int)StatisticalID.FirstClickLotteryBtn);
                    updateArchive(ArchiveKey.LotteryBtn, 1);
                }
                break;
            case StatisticalID.ClickCoinAddBtn:// 特殊打点-首次
                if (clickCoinAddBtn == 0)
                {
                    LocalApi.Instance.sendStatisticsData(string.Empty, (int)StatisticalID.FirstClickCoinAddBtn);
                    updateArchive(ArchiveKey.CoinAddBtn, 1);
                }
                break;

        }
        // 常规打点
        LocalApi.Instance.sendStatisticsData(string.Empty, (int)statisticalID);
    }


    /// <summary>
    /// 购买武器；
    /// W(x)x为武器ID
    /// </summary>
    public void buyWeapon(AutoGenerator.WeaponID weaponID)
    {
        // e.g. weapon ID 3 gives W(3).
        string key = "W(" + (int)weaponID + ")";
        LocalApi.Instance.sendStatisticsData(key, (int)StatisticalID.BuyWeaponSuccess);
    }

    /// <summary>
    /// 武器升级;
    /// Wup(x,a,b)x为武器ID;a为武器属性(1、伤害2、射速3、弹夹）;b为当前属性等级
    /// </summary>
    public void weaponLevelUp(AutoGenerator.WeaponID weaponID, WeaponValueType type, int level)
    {
        // The value type is shifted to count from 1; e.g. weapon 3, type 0, level 5 gives
        // Wup(3,1,5).
        string key = "Wup(" + (int)weaponID + "," + ((int)type + 1) + "," + level + ")";
        LocalApi.Instance.sendStatisticsData(key, (int)StatisticalID.WeaponLevelUp);
    }

    /// <summary>
    /// 武器一键满级;
    /// Wf(x)x武器ID
    /// </summary>
    public void weaponOneToTop(AutoGenerator.WeaponID weaponID)
    {
        string key = "Wf(" + (int)weaponID + ")";
        LocalApi.Instance.sendStatisticsData(key, (int)StatisticalID.WeaponOneToTop);
    }


    /// <summary>
    /// 开始关卡;
    /// stgB(a,b,c)a为关卡ID;b为武器ID;c为自动瞄准开启状态（1-开启 0-没有开启）
    /// </summary>
    public void startLevel(int levelID, AutoGenerator.WeaponID weaponID, bool isAutoAim)
    {
        // e.g. level 12 with weapon 3 and auto aim on gives stgB(12,3,1).
        string key = "stgB(" + levelID + "," + (int)weaponID + "," + (isAutoAim ? "1" : "0") + ")";
        LocalApi.Instance.sendStatisticsData(key, (int)StatisticalID.StartLevel);
    }

    /// <summary>
    /// 结束关卡
    /// stgE(x,y)x为关卡ID，y为武器ID
    /// </summary>
    public void finishLevel(int levelID, AutoGenerator.WeaponID weaponID, bool passed)
    {
        string key = "stgE(" + levelID + "," + (int)weaponID + ")";
        // The pass result goes to sendStatisticsData as a separate argument, not into the key.
        LocalApi.Instance.sendStatisticsData(key, (int)StatisticalID.FinishLevel, passed);
    }

    private void initArchive()
    {
        // A missing key reads as 0, meaning the first-click event has not been sent.
        clickLevelUpBtn = PlayerPrefs.GetInt(keyBase + (int)ArchiveKey.LevelUpBtn, 0);
        clickBattleBtn = PlayerPrefs.GetInt(keyBase + (int)ArchiveKey.BattleBtn, 0);
        clickStartBtn = PlayerPrefs.GetInt(keyBase + (int)ArchiveKey.StartBtn, 0);
        clickLotteryBtn = PlayerPrefs.GetInt(keyBase + (int)ArchiveKey.LotteryBtn, 0);
        clickCoinAddBtn = PlayerPrefs.GetInt(keyBase + (int)ArchiveKey.CoinAddBtn, 0);
    }

    private void updateArchive(ArchiveKey archiveKey, int value)
    {
        // The switch updates the cached field; the PlayerPrefs write below happens for any key.
        switch (archiveKey)
        {
            case ArchiveKey.LevelUpBtn:
                clickLevelUpBtn = value;
                break;
            case ArchiveKey.BattleBtn:
                clickBattleBtn = value;
                break;
            case ArchiveKey.StartBtn:
                clickStartBtn = value;
                break;
            case ArchiveKey.LotteryBtn:
                clickLotteryBtn = value;
                break;
            case ArchiveKey.CoinAddBtn:
                clickCoinAddBtn = value;
                break;
            default:
                break;
        }

        PlayerPrefs.SetInt(keyBase + (int)archiveKey, value);
        // Save flushes at once, so the flag is stored before the app can be closed or killed.
        PlayerPrefs.Save();
    }
}
