using System.Collections.Generic;
using AutoGenerator;
using UnityEngine;

/// <summary>
/// The main menu hub: pages through the weapon lines shown by the 3D weapon view, unlocks, levels
/// up and upgrades the shown weapon, and opens the level select, achievements, rank, treasure box
/// and coin screens.
/// </summary>
public class ViewMain : ViewBase
{
    /// <summary>
    /// The values of the level-up panel, in the order of the label arrays below.
    /// </summary>
    private static readonly WeaponValueType[] ValueTypes = { WeaponValueType.Demage, WeaponValueType.Range, WeaponValueType.Speed };

    public UILabel Coin;
    /// <summary>
    /// Shown while an achievement reward waits to be claimed; holds the count.
    /// </summary>
    public Transform AchieveTip;
    public UILabel AchieveCount;

    public UILabel WeaponName;
    public UILabel UnlockPrice;
    public BtnGotoBattle BtnBattle;
    public BtnWeaponUpgrade BtnUpgrade;
    /// <summary>
    /// The values of the shown weapon, in the order of ValueTypes.
    /// </summary>
    public UILabel[] Values;

    /// <summary>
    /// The level-up panel, shown while expanded; its arrays follow ValueTypes.
    /// </summary>
    public Transform ExpandRoot;
    public UILabel[] ValueNames;
    public UILabel[] ValueLevels;
    public UILabel[] LevelUpCosts;
    /// <summary>
    /// The advance to the next quality, offered at full level when the type has one.
    /// </summary>
    public Transform AdvanceRoot;
    public UILabel AdvancePrice;

    /// <summary>
    /// Set by the tutorial that points at the level-up button; the panel then opens.
    /// </summary>
    public bool tutorialOpenLevelUp = false;

    protected int CurrentIdx;
    protected bool Expanded;
    protected bool Exchanging;

    public override ViewType TypeDefine
    {
        get { return ViewType.Main; }
    }

    protected List<WeaponArchiveData> Weapons
    {
        get { return Player.Instance.Weapons; }
    }

    protected WeaponArchiveData CurrentWeapon
    {
        get { return Weapons[CurrentIdx]; }
    }

    protected ViewWeaponDisplay WeaponDisplay
    {
        get { return UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay) as ViewWeaponDisplay; }
    }

    protected override void OnInit()
    {
        base.OnInit();
        CurrentIdx = Mathf.Max(0, Weapons.IndexOf(Player.Instance.GetEquipedWeapon()));
    }

    public void Show()
    {
        ShowView();
        Expanded = false;
        Exchanging = false;
        WeaponDisplay.Show(CurrentWeapon);
        Refresh();
        RefreshCoin();
        RefreshAchieveCount();

        GiftType? gift = Player.Instance.TakeGiftAtMainMenu();
        if (gift.HasValue)
        {
            ShowGift(gift.Value);
        }
        if (NewbieTutorialManager.Instance.needShowMainUI())
        {
            NewbieTutorialManager.Instance.checkTutorial(NodeTriggerCondition.ToMainMenu);
        }
    }

    protected void Update()
    {
        if (tutorialOpenLevelUp)
        {
            tutorialOpenLevelUp = false;
            OnExpandClicked();
        }
    }

    public void RefreshCoin()
    {
        Coin.text = Player.Instance.Coin.ToString();
    }

    public void RefreshAchieveCount()
    {
        int count = Player.Instance.GetUnclamAchieveCount();
        AchieveTip.gameObject.SetActive(count > 0);
        AchieveCount.text = count.ToString();
    }

    /// <summary>
    /// The shown weapon when it is unlocked, else the last equipped one.
    /// </summary>
    public WeaponID GetCurrentSelectedWeapon()
    {
        if (CurrentWeapon.Unlocked)
        {
            return CurrentWeapon.ID;
        }
        return Player.Instance.GetEquipedWeapon().ID;
    }

    /// <summary>
    /// Fills the name, buttons and level-up panel for the shown weapon.
    /// </summary>
    protected void Refresh()
    {
        WeaponArchiveData data = CurrentWeapon;
        WeaponName.text = "[" + StaticData.GetQuantityColor(data.Quality) + "]" + data.PrototypeData.Name + "[-]";
        UnlockPrice.text = data.GetUnlockPrice().ToString();
        BtnBattle.FillData(data);
        BtnUpgrade.FillData(data, Expanded);
        BtnUpgrade.UpgradePrice.text = data.GetLevelUpMaxCost().ToString();

        ExpandRoot.gameObject.SetActive(Expanded);
        for (int i = 0; i < ValueTypes.Length; i++)
        {
            WeaponValueType type = ValueTypes[i];
            Values[i].text = data.GetWeaponValue(type).ToString();
            ValueNames[i].text = StaticData.GetWeaponValueName(type);
            ValueLevels[i].text = data.GetWeaponLevel(type) + "/" + data.GetWeaponMaxLevel(type);
            LevelUpCosts[i].text = data.GetCurrentLevelUpCost(type).ToString();
        }
        bool canUpgrade = data.Unlocked && data.IsFullLevel() && data.Quality < WeaponQuality.God && data.GetNextLevelData() != null;
        AdvanceRoot.gameObject.SetActive(Expanded && canUpgrade);
        AdvancePrice.text = canUpgrade ? data.GetUpgradePrice().ToString() : string.Empty;
    }

    /// <summary>
    /// Pays with coins when they cover the price; otherwise offers a coin pack and returns false.
    /// </summary>
    protected bool Pay(int price)
    {
        if (Player.Instance.Coin < price)
        {
            MessageBoxManager.ShortOfCoin();
            return false;
        }
        Player.Instance.Coin -= price;
        return true;
    }

    public void OnLeftClicked()
    {
        ExchangeWeapon(false);
    }

    public void OnRightClicked()
    {
        ExchangeWeapon(true);
    }

    protected void ExchangeWeapon(bool isRight)
    {
        if (Exchanging)
        {
            return;
        }
        Exchanging = true;
        Expanded = false;
        CurrentIdx = (CurrentIdx + (isRight ? 1 : -1) + Weapons.Count) % Weapons.Count;
        WeaponDisplay.ExchangeWeapon(isRight, CurrentWeapon.PrototypeData.Model, CurrentWeapon);
        Refresh();
    }

    public void WeaponExchangeFinish()
    {
        Exchanging = false;
    }

    public void OnUnlockWeaponClicked()
    {
        WeaponArchiveData data = CurrentWeapon;
        if (data.Unlocked || !Pay(data.GetUnlockPrice()))
        {
            return;
        }
        data.UnlockWeapon();
        Player.Instance.LastEquipedWeapon = data.ID;
        Player.Instance.SaveArchive();
        WeaponDisplay.RefreshWeapon(data);
        Refresh();
    }

    public void OnGotoBattleClicked()
    {
        Player.Instance.LastEquipedWeapon = CurrentWeapon.ID;
        CloseView();
        WeaponDisplay.CloseView();
        ViewLevelSelect levelSelect = UIMainMenuManager.Instance.GetView(ViewType.LevelSelect) as ViewLevelSelect;
        levelSelect.Show(true);
    }

    public void OnExpandClicked()
    {
        Statistical.Instance.statisticalByID(Statistical.StatisticalID.FirstClickLevelUpBtn);
        Expanded = true;
        Refresh();
    }

    public void OnCollapseClicked()
    {
        Expanded = false;
        Refresh();
    }

    public void OnOneToTopClicked()
    {
        WeaponArchiveData data = CurrentWeapon;
        if (!Pay(data.GetLevelUpMaxCost()))
        {
            return;
        }
        data.LevelUpAllToTop();
        Refresh();
    }

    public void OnLevelUpDemageClicked()
    {
        LevelUp(WeaponValueType.Demage);
    }

    public void OnLevelUpRangeClicked()
    {
        LevelUp(WeaponValueType.Range);
    }

    public void OnLevelUpSpeedClicked()
    {
        LevelUp(WeaponValueType.Speed);
    }

    protected void LevelUp(WeaponValueType type)
    {
        WeaponArchiveData data = CurrentWeapon;
        if (!data.Unlocked || data.GetWeaponLevel(type) >= data.GetWeaponMaxLevel(type) || !Pay(data.GetCurrentLevelUpCost(type)))
        {
            return;
        }
        data.LevelUp(type);
        Player.Instance.SaveArchive();
        Refresh();
    }

    /// <summary>
    /// Moves the shown weapon to its next quality; the model changes with it.
    /// </summary>
    public void OnAdvanceClicked()
    {
        WeaponArchiveData data = CurrentWeapon;
        if (!AdvanceRoot.gameObject.activeSelf || !Pay(data.GetUpgradePrice()))
        {
            return;
        }
        data.Upgrade();
        WeaponDisplay.Show(data);
        Refresh();
    }

    public void OnAchievementClicked()
    {
        Statistical.Instance.statisticalByID(Statistical.StatisticalID.ClickAchieveBtn);
        foreach (AchieveSaveData achieve in Player.Instance.Achievements)
        {
            achieve.SetAchievementChecked();
        }
        ViewAchievement view = UIMainMenuManager.Instance.GetView(ViewType.Achievement) as ViewAchievement;
        view.Show();
    }

    public void OnRankClicked()
    {
        ViewRank view = UIMainMenuManager.Instance.GetView(ViewType.Rank) as ViewRank;
        view.Show();
    }

    public void OnTreasureBoxClicked()
    {
        Statistical.Instance.statisticalByID(Statistical.StatisticalID.ClickLotteryBtn);
        CloseView();
        WeaponDisplay.CloseView();
        ViewBuyTreasureBox view = UIMainMenuManager.Instance.GetView(ViewType.BuyTreasureBox) as ViewBuyTreasureBox;
        view.Show();
    }

    public void OnAddCoinClicked()
    {
        Statistical.Instance.statisticalByID(Statistical.StatisticalID.ClickCoinAddBtn);
        ViewCoinRecharge view = UIMainMenuManager.Instance.GetView(ViewType.CoinRecharge) as ViewCoinRecharge;
        view.Show();
    }

    public void OnGiftClicked()
    {
        Statistical.Instance.statisticalByID(Statistical.StatisticalID.ClickVIPBtn);
        ShowGift(Player.Instance.IsVip() ? GiftType.VipShow : GiftType.VipCondition);
    }

    /// <summary>
    /// Shows a gift; the VIP offer lists which of the weapon gifts are bought.
    /// </summary>
    protected void ShowGift(GiftType type)
    {
        ViewGift.Instance.show(type, RefreshAfterGift, null);
        WidgetVipCondition condition = ViewGift.Instance.GetComponentInChildren<WidgetVipCondition>();
        if (condition != null)
        {
            condition.RefreshCondition(true, Player.Instance.IsWeaponUnlock(WeaponID.FinalGod), Player.Instance.IsWeaponUnlock(WeaponID.LGod), false);
        }
    }

    /// <summary>
    /// A bought gift may have unlocked the shown weapon.
    /// </summary>
    protected void RefreshAfterGift()
    {
        WeaponDisplay.RefreshWeapon(CurrentWeapon);
        Refresh();
    }
}
