/*
 * Tests the main menu's shop screens: treasure boxes, coin packs and gifts. Host.PayAnswer decides
 * whether a real-money payment confirmed with Ok succeeds. Box rewards vary, so CoinsInBoxes reads
 * back what the opened boxes dropped, and the coin checks hold whatever they gave. Gift offers are
 * queued with checkNeedShowGiftAtMainMenu and appear when the MainMenu scene is loaded again.
 */
using AutoGenerator;
using UnityEngine;
using Xunit;

/// Treasure boxes, coin packs and gifts on the main menu.
public class ShopTests
{
    /// Coins the opened boxes gave, read from their widgets.
    static int CoinsInBoxes(out int boxes)
    {
        // Only a widget with the Sth3 icon gives coins. Its Count text has one leading character
        // before the number, which Substring(1) drops. Any other widget counts 0.
        int coins = 0;
        TreasureWidget[] widgets = Object.FindObjectOfType<ViewBuyTreasureBox>().BoxRoot.GetComponentsInChildren<TreasureWidget>();
        boxes = widgets.Length;
        foreach (TreasureWidget widget in widgets)
        {
            coins += widget.Icon.spriteName == "Sth3" ? int.Parse(widget.Count.text.Substring(1)) : 0;
        }
        return coins;
    }

    [Fact]
    public void TreasureBoxesOpenFreeThenForCoinsAndDropTheirRewardsIntoSlots()
    {
        Game.MainMenu();
        Game.Click("TreasureBox");
        Assert.False(Game.Shows("ViewMain"));
        Assert.Equal("今日剩余免费次数：5次（每日5次)", Game.Text("TimeLeft"));
        int items = Player.Instance.Aoe + Player.Instance.AutoAim;
        Game.Click("OpenFree");
        // One free opening gives either coins or one item, which is why the item total grows by 1
        // only when no coins came. After three seconds the box sits in its slot at (0, −80, 0).
        Host.Seconds(3);
        int boxes;
        int coins = CoinsInBoxes(out boxes);
        Assert.Equal(1, boxes);
        Assert.Equal(500 + coins, Player.Instance.Coin);
        Assert.Equal(coins == 0 ? 1 : 0, Player.Instance.Aoe + Player.Instance.AutoAim - items);
        Assert.Equal(new Vector3(0, -80, 0), Object.FindObjectOfType<TreasureWidget>().transform.localPosition);
        // Five free openings a day: one is used, and the countdown to the next free one starts.
        Assert.Equal(4, Player.Instance.TreasureBoxArchive.PrimeFreeTimesleft);
        Assert.Equal("00:09:59后免费", Game.Text("TimeLeft"));

        // BtnOk empties the slots, so the next CoinsInBoxes counts only new boxes.
        Game.Click("BtnOk");
        Assert.Empty(Object.FindObjectOfType<ViewBuyTreasureBox>().BoxRoot.GetComponentsInChildren<TreasureWidget>());
        int before = Player.Instance.Coin;
        Game.Click("BuyOne");
        // One box costs 36 coins and five cost 150. Each sum adds back the coins the boxes
        // dropped.
        Assert.Equal(before - 36 + CoinsInBoxes(out boxes), Player.Instance.Coin);
        Host.Seconds(3);
        Game.Click("BtnOk");
        before = Player.Instance.Coin;
        Game.Click("BuyFive");
        Host.Seconds(4);
        Assert.Equal(before - 150 + CoinsInBoxes(out boxes), Player.Instance.Coin);
        Assert.Equal(5, boxes);
        Assert.Equal(Player.Instance.Coin.ToString(), Game.Text("ViewBuyTreasureBox/Coin"));
        Assert.Empty(Host.Errors);

        Game.Click("BtnOk");
        Player.Instance.Coin = 100;
        // 100 coins cannot cover 150, so the money box opens and nothing is charged.
        Game.Click("BuyFive");
        Assert.True(Game.Shows("MsgMoney(Clone)"));
        Assert.Equal(100, Player.Instance.Coin);
        Game.Click("MsgMoney(Clone)/AnimationRoot/Cancel");
        Game.Click("ViewBuyTreasureBox/Close");
        Assert.True(Game.Shows("ViewMain"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ACoinPackOpensTheMoneyBoxAndOnlyAPaidOneAddsItsCoins()
    {
        Game.MainMenu();
        Game.Click("AddCoin");
        Game.Click("Coin9");
        Assert.Equal("购买1800金币，只需9元", Game.Text("MsgMoney(Clone)/AnimationRoot/Content"));
        // Without a payment answer, Ok adds nothing to the coins.
        Game.Click("MsgMoney(Clone)/AnimationRoot/Ok");
        Host.Frames(3);
        Assert.Equal(500, Player.Instance.Coin);

        Host.PayAnswer = true;
        Game.Click("Coin9");
        Game.Click("MsgMoney(Clone)/AnimationRoot/Ok");
        Host.Frames(3);
        // 500 + 1800 = 2300, shown on both the recharge view and the main view.
        Assert.Equal(2300, Player.Instance.Coin);
        Assert.Equal("2300", Game.Text("ViewCoinRecharge/Coin"));
        Assert.Equal("2300", Game.Text("ViewMain/Coin"));
        Assert.True(Game.Shows("MsgSuccess(Clone)"));

        Game.Click("Service");
        Assert.True(Game.Shows("MsgService(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GiftsShowWhereTheCodeShowsThemAndGrantWhatTheyName()
    {
        string save = Game.NewSaveFolder();
        Game.MainMenu(save);
        Game.Click("Gift");
        Assert.True(Game.Shows("VipCondition/BuyGodWeapon"));
        Host.PayAnswer = true;
        // The VIP purchase succeeds through payment and clears the gift flag.
        Game.Click("BuyVip");
        Game.Click("MsgMoney(Clone)/AnimationRoot/Ok");
        Host.Frames(3);
        Assert.True(Player.Instance.IsVip());
        Assert.False(ViewGift.ShowViewGift);
        Game.Click("MsgSuccess(Clone)/AnimationRoot/Ok");
        Game.Click("Gift");
        Game.Click("OkForVip");
        Assert.False(ViewGift.ShowViewGift);

        // After a battle a non-VIP player is offered the S weapon gift, then the god weapon.
        Player.Instance.checkNeedShowGiftAtMainMenu(true, false);
        Host.LoadScene("MainMenu");
        Host.Frames(2);
        Assert.False(ViewGift.ShowViewGift);

        // Clearing the stored VIP flag and re-running init makes the player non-VIP, so the S
        // weapon gift is offered.
        PlayerPrefs.SetInt("Player_Vip", 0);
        Player.Instance.init();
        Player.Instance.checkNeedShowGiftAtMainMenu(true, false);
        Host.LoadScene("MainMenu");
        Host.Frames(2);
        Game.Click("WidgetGiftSWeapon/Buy");
        Game.Click("MsgMoney(Clone)/AnimationRoot/Ok");
        Host.Frames(3);
        Assert.True(Player.Instance.IsWeaponUnlock(WeaponID.LGod));

        Player.Instance.checkNeedShowGiftAtMainMenu(true, false);
        Host.LoadScene("MainMenu");
        Host.Frames(2);
        Host.PayAnswer = false;
        Game.Click("WidgetGiftGodWeapon/Buy");
        // Without enough coins, the god weapon gift offers a 6666-coin pack.
        Assert.Equal("购买6666金币，只需29元", Game.Text("MsgMoney(Clone)/AnimationRoot/Content"));
        Game.Click("MsgMoney(Clone)/AnimationRoot/Cancel");
        Player.Instance.Coin = 60000;
        Game.Click("WidgetGiftGodWeapon/Buy");
        Assert.True(Player.Instance.IsWeaponUnlock(WeaponID.FinalGod));
        // Paid in coins: 60000 − 6666 = 53334.
        Assert.Equal(53334, Player.Instance.Coin);
        Assert.False(ViewGift.ShowViewGift);

        // Bought with money from 500 coins: the pack's coins pay the gift, and the coins stay.
        Player.Instance.GetWeaponData(WeaponID.FinalGod).Unlocked = false;
        Player.Instance.Coin = 500;
        Player.Instance.LastEquipedWeapon = WeaponID.RB;
        Player.Instance.checkNeedShowGiftAtMainMenu(true, false);
        Host.LoadScene("MainMenu");
        Host.Frames(2);
        Host.PayAnswer = true;
        Game.Click("WidgetGiftGodWeapon/Buy");
        Game.Click("MsgMoney(Clone)/AnimationRoot/Ok");
        Host.Frames(3);
        Assert.True(Player.Instance.IsWeaponUnlock(WeaponID.FinalGod));
        Assert.Equal(WeaponID.FinalGod, Player.Instance.LastEquipedWeapon);
        Assert.Equal(500, Player.Instance.Coin);
        Assert.Empty(Host.Errors);
    }
}
