using System;
using System.Collections.Generic;
using AutoGenerator;
using DatabaseExporter;
using UnityEngine;

/// <summary>
/// The player's archive: coins, items, weapons, levels and stars, achievements, treasure box and
/// exchange counters, tutorial progress, VIP and gifts. It lives in PlayerPrefs; each SerializeAble
/// record is kept under its own key prefix.
/// </summary>
public class Player
{
    private const string Prefix = "Player_";
    private const int NewPlayerAoe = 3;
    private const int NewPlayerCoin = 500;

    /// <summary>
    /// One archive per weapon line, in this order; an upgrade changes the line's ID.
    /// </summary>
    private static readonly WeaponID[] WeaponLines = { WeaponID.RB, WeaponID.CA, WeaponID.LA, WeaponID.LGod, WeaponID.FinalGod };

    /// <summary>
    /// The weapon the newbie free gift unlocks, and the weapon lent by SetTrialWeapons.
    /// </summary>
    private const WeaponID FreeGiftWeapon = WeaponID.CA;
    private const WeaponID TrialWeapon = WeaponID.RS;

    protected static Player _inst = null;
    public static Player Instance
    {
        get { return _inst ?? (_inst = new Player()); }
    }

    private EncryptData<int> coin;
    private EncryptData<int> aoe;
    private EncryptData<int> autoAim;
    private EncryptData<float> hp;
    private bool vip;
    private bool newbieGiftShown;
    private string deviceId = string.Empty;
    private WeaponID lastEquipedWeapon;
    private List<WeaponArchiveData> weapons = new List<WeaponArchiveData>();
    private List<LevelArchiveData> levels = new List<LevelArchiveData>();
    private List<AchieveSaveData> achievements = new List<AchieveSaveData>();
    private TreasureBoxData treasureBox;
    private ExchangeResArchive exchange;
    /// <summary>
    /// Highest finished tutorial node of each event.
    /// </summary>
    private Dictionary<int, int> tutorialProgress = new Dictionary<int, int>();
    private WeaponArchiveData trialWeapon;
    private GiftType? giftAtMainMenu;

    private Player()
    {
        LoadArchive();
    }

    /// <summary>
    /// Start-up: reads the archive again.
    /// </summary>
    public void init()
    {
        LoadArchive();
    }

    #region Archive

    /// <summary>
    /// Starts from a new player's state, then reads whatever the prefs hold.
    /// </summary>
    private void LoadArchive()
    {
        coin = PlayerPrefs.GetInt(Prefix + "Coin", NewPlayerCoin);
        aoe = PlayerPrefs.GetInt(Prefix + "Aoe", NewPlayerAoe);
        autoAim = PlayerPrefs.GetInt(Prefix + "AutoAim", 0);
        vip = PlayerPrefs.GetInt(Prefix + "Vip", 0) == 1;
        newbieGiftShown = PlayerPrefs.GetInt(Prefix + "NewbieGift", 0) == 1;
        deviceId = PlayerPrefs.GetString(Prefix + "DeviceId", string.Empty);
        lastEquipedWeapon = (WeaponID)Enum.Parse(typeof(WeaponID), PlayerPrefs.GetString(Prefix + "LastEquipedWeapon", WeaponID.RB.ToString()));
        trialWeapon = null;

        weapons.Clear();
        for (int i = 0; i < WeaponLines.Length; i++)
        {
            WeaponArchiveData weapon = new WeaponArchiveData();
            weapon.ID = WeaponLines[i];
            weapon.DamageLevel = 1;
            weapon.SpeedLevel = 1;
            weapon.RangeLevel = 1;
            weapon.Unlocked = WeaponLines[i] == WeaponID.RB;
            weapon.Load(Prefix + "Weapon" + i + "_");
            weapons.Add(weapon);
        }

        levels.Clear();
        int levelCount = PlayerPrefs.GetInt(Prefix + "LevelCount", 0);
        for (int i = 0; i < levelCount; i++)
        {
            LevelArchiveData level = new LevelArchiveData();
            level.Load(Prefix + "Level" + i + "_");
            levels.Add(level);
        }
        if (levels.Count == 0)
        {
            LevelArchiveData first = new LevelArchiveData();
            first.Level = 1;
            levels.Add(first);
        }

        achievements.Clear();
        foreach (AchieveType type in Enum.GetValues(typeof(AchieveType)))
        {
            AchieveSaveData achieve = new AchieveSaveData();
            achieve.Type = type;
            achieve.Load(Prefix + "Achieve" + (int)type + "_");
            achievements.Add(achieve);
        }

        treasureBox = new TreasureBoxData();
        treasureBox.Load(Prefix + "TreasureBox_");
        exchange = new ExchangeResArchive();
        exchange.Load(Prefix + "Exchange_");

        tutorialProgress.Clear();
        string tutorial = PlayerPrefs.GetString(Prefix + "Tutorial", string.Empty);
        foreach (string pair in tutorial.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = pair.Split(':');
            tutorialProgress[int.Parse(parts[0])] = int.Parse(parts[1]);
        }
    }

    public void SaveArchive()
    {
        PlayerPrefs.SetInt(Prefix + "Coin", coin);
        PlayerPrefs.SetInt(Prefix + "Aoe", aoe);
        PlayerPrefs.SetInt(Prefix + "AutoAim", autoAim);
        PlayerPrefs.SetInt(Prefix + "Vip", vip ? 1 : 0);
        PlayerPrefs.SetInt(Prefix + "NewbieGift", newbieGiftShown ? 1 : 0);
        PlayerPrefs.SetString(Prefix + "DeviceId", deviceId);
        PlayerPrefs.SetString(Prefix + "LastEquipedWeapon", lastEquipedWeapon.ToString());
        for (int i = 0; i < weapons.Count; i++)
        {
            weapons[i].Save(Prefix + "Weapon" + i + "_");
        }
        PlayerPrefs.SetInt(Prefix + "LevelCount", levels.Count);
        for (int i = 0; i < levels.Count; i++)
        {
            levels[i].Save(Prefix + "Level" + i + "_");
        }
        foreach (AchieveSaveData achieve in achievements)
        {
            achieve.Save(Prefix + "Achieve" + (int)achieve.Type + "_");
        }
        treasureBox.Save(Prefix + "TreasureBox_");
        exchange.Save(Prefix + "Exchange_");
        string tutorial = string.Empty;
        foreach (KeyValuePair<int, int> pair in tutorialProgress)
        {
            tutorial += pair.Key + ":" + pair.Value + ";";
        }
        PlayerPrefs.SetString(Prefix + "Tutorial", tutorial);
        PlayerPrefs.Save();
    }

    public void OnGetDeviceIdCallback(string result)
    {
        deviceId = result;
        SaveArchive();
    }

    #endregion

    #region Items and health

    /// <summary>
    /// A change refreshes the coin displays of the current scene.
    /// </summary>
    public int Coin
    {
        get { return coin; }
        set
        {
            coin = value;
            if (UIManagerBase.CurrentInstance != null)
            {
                UIManagerBase.CurrentInstance.OnCoinAmountChanged();
            }
        }
    }

    public EncryptData<int> Aoe
    {
        get { return aoe; }
        set { aoe = value; }
    }

    public EncryptData<int> AutoAim
    {
        get { return autoAim; }
        set { autoAim = value; }
    }

    public EncryptData<float> Hp
    {
        get { return hp; }
        set { hp = value; }
    }

    public void ResetHp()
    {
        ReviveTimes = 0;
        hp = SceneLoader.PlayerInitHp;
    }

    public bool IsVip()
    {
        return vip;
    }

    public void BuyVip()
    {
        vip = true;
        SaveArchive();
    }

    public TreasureBoxData TreasureBoxArchive
    {
        get { return treasureBox; }
    }

    /// <summary>
    /// Revives in the running battle: ResetHp at its start clears it, and a revive counts itself
    /// after its own ResetHp. A player who revived once fails the mission at the next death.
    /// </summary>
    public int ReviveTimes { get; private set; }

    /// <summary>
    /// Counts a revive.
    /// </summary>
    public void SetIndexOfRoleThr()
    {
        ReviveTimes++;
    }

    #endregion

    #region Weapons

    public WeaponID LastEquipedWeapon
    {
        get { return lastEquipedWeapon; }
        set { lastEquipedWeapon = value; }
    }

    public List<WeaponArchiveData> Weapons
    {
        get { return weapons; }
    }

    /// <summary>
    /// Null when no weapon line holds this ID now.
    /// </summary>
    public WeaponArchiveData GetWeaponData(WeaponID id)
    {
        return weapons.Find(tmp => tmp.ID == id);
    }

    public bool IsWeaponUnlock(WeaponID id)
    {
        WeaponArchiveData data = GetWeaponData(id);
        return data != null && data.Unlocked;
    }

    /// <summary>
    /// The trial weapon while one is lent, else the last equipped weapon if it is still unlocked,
    /// else the free rifle line.
    /// </summary>
    public WeaponArchiveData GetEquipedWeapon()
    {
        if (trialWeapon != null)
        {
            return trialWeapon;
        }
        WeaponArchiveData data = GetWeaponData(lastEquipedWeapon);
        if (data == null || !data.Unlocked)
        {
            data = weapons[0];
        }
        return data;
    }

    /// <summary>
    /// Lends a weapon at full level for the battle, or takes it back.
    /// </summary>
    public void SetTrialWeapons(bool trial)
    {
        if (!trial)
        {
            trialWeapon = null;
            return;
        }
        trialWeapon = new WeaponArchiveData();
        trialWeapon.ID = TrialWeapon;
        trialWeapon.Unlocked = true;
        if (trialWeapon.PrototypeData != null)
        {
            trialWeapon.DamageLevel = trialWeapon.GetWeaponMaxLevel(WeaponValueType.Demage);
            trialWeapon.SpeedLevel = trialWeapon.GetWeaponMaxLevel(WeaponValueType.Speed);
            trialWeapon.RangeLevel = trialWeapon.GetWeaponMaxLevel(WeaponValueType.Range);
        }
    }

    #endregion

    #region Gifts

    /// <summary>
    /// Decides which gift the main menu offers when it opens next: none after a loss or for a VIP,
    /// the VIP offer when coming from the start, else the S weapon gift, then the god weapon, while locked.
    /// </summary>
    public void checkNeedShowGiftAtMainMenu(bool showGift, bool fromStart)
    {
        giftAtMainMenu = null;
        if (!showGift || vip)
        {
            return;
        }
        if (fromStart)
        {
            giftAtMainMenu = GiftType.VipCondition;
        }
        else if (!IsWeaponUnlock(WeaponID.LGod))
        {
            giftAtMainMenu = GiftType.SWeapon;
        }
        else if (!IsWeaponUnlock(WeaponID.FinalGod))
        {
            giftAtMainMenu = GiftType.GodWeapon;
        }
    }

    /// <summary>
    /// The gift the main menu should offer now, once.
    /// </summary>
    public GiftType? TakeGiftAtMainMenu()
    {
        GiftType? gift = giftAtMainMenu;
        giftAtMainMenu = null;
        return gift;
    }

    public bool NeedShowNewbieGift
    {
        get { return !newbieGiftShown; }
    }

    public void showNewbieGiftFinish()
    {
        newbieGiftShown = true;
        SaveArchive();
    }

    public void BuyWeaponFreeGift()
    {
        GetWeaponData(FreeGiftWeapon).UnlockWeapon();
        lastEquipedWeapon = FreeGiftWeapon;
        SaveArchive();
    }

    /// <summary>
    /// Unlocks and equips the final god weapon, paying its unlock price in coins when asked.
    /// </summary>
    public void BuyBiggerGodWeaponGift(bool payWithCoin)
    {
        WeaponArchiveData data = GetWeaponData(WeaponID.FinalGod);
        if (payWithCoin)
        {
            Coin -= data.GetUnlockPrice();
        }
        data.UnlockWeapon();
        lastEquipedWeapon = WeaponID.FinalGod;
        SaveArchive();
    }

    #endregion

    #region Achievements

    public AchieveSaveData this[AchieveType type]
    {
        get { return achievements.Find(tmp => tmp.Type == type); }
    }

    public List<AchieveSaveData> Achievements
    {
        get { return achievements; }
    }

    public int GetUnclamAchieveCount()
    {
        int count = 0;
        foreach (AchieveSaveData achieve in achievements)
        {
            count += achieve.GetUnclamAchieveCount();
        }
        return count;
    }

    #endregion

    #region Levels and rank

    /// <summary>
    /// True when the last SetLevelStars beat the level's best stars.
    /// </summary>
    public bool IsGetMoreStars { get; private set; }

    public LevelArchiveData GetLevelData(int level)
    {
        return levels.Find(tmp => tmp.Level == level);
    }

    /// <summary>
    /// Keeps the best stars of the level and opens the next one. True when a new level opened.
    /// </summary>
    public bool SetLevelStars(int level, int stars)
    {
        LevelArchiveData data = GetLevelData(level);
        if (data == null)
        {
            data = new LevelArchiveData();
            data.Level = level;
            levels.Add(data);
        }
        IsGetMoreStars = stars > data.Stars;
        if (IsGetMoreStars)
        {
            data.Stars = stars;
        }
        if (stars > 0 && level < GetMaxLevelCountByChapter() && GetLevelData(level + 1) == null)
        {
            LevelArchiveData next = new LevelArchiveData();
            next.Level = level + 1;
            levels.Add(next);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The main menu opens on the level select when set (kept by SceneLoader), unless the
    /// tutorial's main-menu node is due.
    /// </summary>
    public bool isShowSelectLevel
    {
        get { return SceneLoader.Instance.KeepLevelSelectShow && !NewbieTutorialManager.Instance.needShowMainUI(); }
        set { SceneLoader.Instance.KeepLevelSelectShow = value; }
    }

    public int GetMaxLevelUnlock()
    {
        int max = 1;
        foreach (LevelArchiveData data in levels)
        {
            max = Mathf.Max(max, data.Level);
        }
        return max;
    }

    /// <summary>
    /// The number of levels in the open chapters (1 to StaticData.MaxChapterNum).
    /// </summary>
    public static int GetMaxLevelCountByChapter()
    {
        return DataBaseManager.Instance.SceneCfgDataRecords.FindAll(tmp => tmp.Chapter <= StaticData.MaxChapterNum).Count;
    }

    public int TotalStars
    {
        get
        {
            int stars = 0;
            foreach (LevelArchiveData data in levels)
            {
                stars += data.Stars;
            }
            return stars;
        }
    }

    /// <summary>
    /// The player's place in the made-up ranking: 1000 with no stars, ten places up for every star.
    /// </summary>
    public RankArchive SelfRank
    {
        get
        {
            RankArchive self = new RankArchive();
            self.Rank = Mathf.Max(1, 1000 - TotalStars * 10);
            self.Name = "我";
            self.Score = TotalStars;
            return self;
        }
    }

    /// <summary>
    /// The 19 made-up players of the 20 places around the player's own (the top 20 while the
    /// player is in the top 10), named from the fake name table.
    /// </summary>
    public List<RankArchive> RankList
    {
        get
        {
            List<RankArchive> list = new List<RankArchive>();
            List<FakeNameData> names = DataBaseManager.Instance.FakeNameDataRecords;
            int selfRank = SelfRank.Rank;
            int first = Mathf.Max(1, selfRank - 10);
            for (int rank = first; rank < first + 20; rank++)
            {
                if (rank == selfRank)
                {
                    continue;
                }
                RankArchive other = new RankArchive();
                other.Rank = rank;
                FakeNameData name = names[rank * 7 % names.Count];
                other.Name = name.SecondName + " " + name.FirstName;
                other.Score = (1000 - rank) / 10;
                list.Add(other);
            }
            return list;
        }
    }

    #endregion

    #region Tutorial

    /// <summary>
    /// The tutorial rows whose node is not finished yet.
    /// </summary>
    public List<TutorialData> InitTutorialDatas()
    {
        return DataBaseManager.Instance.TutorialDataRecords.FindAll(tmp => !tutorialNodeIsFinish(tmp.EventID, tmp.NodeID));
    }

    /// <summary>
    /// An event id of 0 or less means "no node", which counts as finished.
    /// </summary>
    public bool tutorialNodeIsFinish(int eventId, int nodeId)
    {
        if (eventId <= 0)
        {
            return true;
        }
        int finished;
        return tutorialProgress.TryGetValue(eventId, out finished) && finished >= nodeId;
    }

    public void updateTutorialData(int eventId, int nodeId)
    {
        if (!tutorialNodeIsFinish(eventId, nodeId))
        {
            tutorialProgress[eventId] = nodeId;
            SaveArchive();
        }
    }

    #endregion
}
