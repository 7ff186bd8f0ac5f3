/*
 * Drives the first scene through the test host and checks what a player sees and gets there: load
 * progress, the buttons shown once loading ends, where Continue leads, the newbie gift, the money
 * box's billing outcomes and grants, the smaller message boxes, and the back key. Each test starts
 * from Game.Start or Game.FirstScene. Tests that pass one save folder to FirstScene twice rely on
 * the second pass seeing what the first saved. Host.PayAnswer is left unset for the
 * refused-payment steps and set to true before the steps meant to pay.
 */
using AutoGenerator;
using UnityEngine;
using Xunit;

/// The first scene: loading, its buttons, the newbie gift, the money box and billing, the back key.
public class StartTests
{
    [Fact]
    public void TheSliderFillsWhileTheMenuPrefabsLoadThenTheButtonsShow()
    {
        Game.Start();
        Host.LoadScene("FirstLoad");
        // Three frames in, loading is only partway: the slider sits inside the bounds, exit is
        // still blocked and Continue is hidden.
        Host.Frames(3);
        var first = Object.FindObjectOfType<UIFirstLoadManager>();
        Assert.InRange(first.ProgressSlider.value, 0.1f, 0.9f);
        Assert.False(UIFirstLoadManager.canExit);
        Assert.False(Game.Shows("ContinueButton"));
        // Nine more frames finish loading. The prefab cache then holds one entry per
        // UIConst.allBase name, and the progress label gives way to the five buttons.
        Host.Frames(9);
        Assert.Equal(1f, first.ProgressSlider.value);
        Assert.Equal(UIConst.allBase.Length, ResourceRecycler.UiPrefabDictionary.Count);
        foreach (string button in new[] { "QuitGameButton", "MoreGameButton", "SettingButton", "GMButton", "ContinueButton" })
        {
            Assert.True(Game.Shows(button), button);
        }
        Assert.False(Game.Shows("loadingProgress"));
        // More game asks the phone's shell to show its page.
        Assert.Contains("[android] showMoreGame()", Game.Output(() => Game.Click("MoreGameButton")));
        // The whole sequence must log no error.
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ContinueGoesToTheTutorialLevelOnlyWhileItIsNeeded()
    {
        string save = Game.NewSaveFolder();
        // On a fresh save with the gift marked finished, Continue loads level 1 through the
        // Loading scene.
        Game.FirstScene(save);
        Player.Instance.showNewbieGiftFinish();
        Game.Click("ContinueButton");
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.Equal(1, SceneLoader.Instance.CurrentLevel);

        // The same save with nodes 100 and 500 marked at the values the tutorial level reaches
        // sends Continue straight to the main menu.
        Game.FirstScene(save);
        Player.Instance.updateTutorialData(100, 2);
        Player.Instance.updateTutorialData(500, 1);
        Game.Click("ContinueButton");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheFreeNewbieGiftGrantsItsWeaponAndGoesOnOnce()
    {
        string save = Game.NewSaveFolder();
        Game.FirstScene(save);
        Game.Click("ContinueButton");
        // A new save's Continue opens the newbie gift instead of loading a level.
        Assert.True(ViewGift.ShowViewGift);
        Game.Click("WidgetGiftNewbie/Free");
        Assert.True(Player.Instance.IsWeaponUnlock(WeaponID.CA));
        Assert.Equal("Loading", Application.loadedLevelName);

        // On the same save the free gift has already been taken, so Continue no longer shows it.
        Game.FirstScene(save);
        Game.Click("ContinueButton");
        Assert.False(ViewGift.ShowViewGift);
    }

    [Fact]
    public void ThePaidNewbieGiftGrantsNothingUnpaidAndTheGodWeaponWhenPaid()
    {
        Game.FirstScene();
        Game.Click("ContinueButton");
        // PayAnswer is still unset, so confirming the charge is refused. No god weapon is granted,
        // the box closes and the gift stays open.
        Game.Click("WidgetGiftNewbie/Buy");
        Game.Click("MsgMoney(Clone)/AnimationRoot/Ok");
        Host.Frames(1);
        Assert.False(Player.Instance.IsWeaponUnlock(WeaponID.LGod));
        Assert.False(Game.Shows("MsgMoney(Clone)"));
        Assert.True(ViewGift.ShowViewGift);

        // With payment accepted, the weapon is granted and equipped. The scene stays FirstLoad
        // until about a second has passed.
        Host.PayAnswer = true;
        Game.Click("WidgetGiftNewbie/Buy");
        Game.Click("MsgMoney(Clone)/AnimationRoot/Ok");
        Host.Frames(1);
        Assert.True(Player.Instance.IsWeaponUnlock(WeaponID.LGod));
        Assert.Equal(WeaponID.LGod, Player.Instance.LastEquipedWeapon);
        Assert.Equal("FirstLoad", Application.loadedLevelName);
        Host.Seconds(1.1f);
        Assert.NotEqual("FirstLoad", Application.loadedLevelName);
    }

    [Fact]
    public void TheMoneyBoxAsksBillingRunsTheCallbacksAndGrantsEachCharge()
    {
        Game.FirstScene();
        var box = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Money) as MsgMoney;
        string outcome = null;
        box.Show(MsgMoney.ChargeType.BuyCoin9, () => outcome = "ok", () => outcome = "cancel", false, false, true);
        // Ok does not settle at once. The outcome stays null and Waiting shows until the next
        // frame, when the refused payment runs the cancel callback.
        Assert.True(Host.Click("MsgMoney(Clone)/AnimationRoot/Ok"));
        Assert.Null(outcome);
        Assert.True(Game.Shows("MsgMoney(Clone)/AnimationRoot/Waiting"));
        Host.Frames(1);
        Assert.Equal("cancel", outcome);

        box.Show(MsgMoney.ChargeType.BuyCoin2, () => outcome = "ok", () => outcome = "cancel", false, false, true);
        // Cancel needs no frame: it runs the cancel callback and closes the box.
        Game.Click("MsgMoney(Clone)/AnimationRoot/Cancel");
        Assert.Equal("cancel", outcome);
        Assert.False(Game.Shows("MsgMoney(Clone)"));

        Host.PayAnswer = true;
        int coins = Player.Instance.Coin;
        box.Show(MsgMoney.ChargeType.BuyCoin9, () => outcome = "ok", () => outcome = "cancel", false, false, true);
        Game.Click("MsgMoney(Clone)/AnimationRoot/Ok");
        Host.Frames(1);
        Assert.Equal("ok", outcome);
        // A paid BuyCoin9 adds exactly the Coin9 recharge count and raises the success box.
        Assert.Equal(coins + CoinRechargeWidget.GetCoinCount(CoinRechargeWidget.RechargeIndex.Coin9), Player.Instance.Coin);
        Assert.True(Game.Shows("MsgSuccess(Clone)"));

        int aoe = Player.Instance.Aoe;
        // DoCharge grants a charge without the dialog: AOE by MsgMoney.AoeCount, VIP status, and
        // the god weapon.
        box.DoCharge(MsgMoney.ChargeType.BuyAoe);
        Assert.Equal(aoe + MsgMoney.AoeCount, (int)Player.Instance.Aoe);
        box.DoCharge(MsgMoney.ChargeType.BuyVip);
        Assert.True(Player.Instance.IsVip());
        box.DoCharge(MsgMoney.ChargeType.BuyGodWeaponGifts);
        Assert.True(Player.Instance.IsWeaponUnlock(WeaponID.LGod));
    }

    [Fact]
    public void TheStartButtonsReachTheShellAndTheirBoxes()
    {
        Game.FirstScene();
        Game.Click("SettingButton");
        var settings = Object.FindObjectOfType<MsgSystemSettingBattle>();
        // One click on Music leaves music off and switches the state label to its off wording.
        // Sound behaves the same way.
        Game.Click("MsgSystemSettingBattle(Clone)/AnimationRoot/Music");
        Assert.False(AudioManager.Instance.MusicOn);
        Assert.Equal("音乐：关", settings.MusicState.text);
        Game.Click("MsgSystemSettingBattle(Clone)/AnimationRoot/Sound");
        Assert.False(AudioManager.Instance.SoundOn);
        Game.Click("MsgSystemSettingBattle(Clone)/AnimationRoot/Ok");
        Assert.False(Game.Shows("MsgSystemSettingBattle(Clone)"));

        // GM opens the service box, whose content includes the getGMInfo text.
        Game.Click("GMButton");
        Assert.Contains("getGMInfo", Object.FindObjectOfType<MsgService>().Content.text);

        var yesNo = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.YesNo) as MsgYesNo;
        yesNo.Show("Sure?");
        Assert.Equal("Sure?", yesNo.Content.text);
        Game.Click("MsgYesNo(Clone)/AnimationRoot/Ok");
        Assert.False(yesNo.gameObject.activeSelf);
        var reward = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Reward) as MsgReward;
        // A reward list with one entry shows only the first name slot.
        reward.Show(new[] { new MsgReward.RewardData { Icon = "coin", Name = "100" } });
        Assert.True(reward.Names[0].gameObject.activeSelf);
        Assert.False(reward.Names[1].gameObject.activeSelf);

        Game.Click("QuitGameButton");
        Assert.True(Host.Exited);
    }

    [Fact]
    public void TheBackKeyQuitsOnlyOnceLoadingIsDone()
    {
        Game.Start();
        Host.LoadScene("FirstLoad");
        // Two frames in, loading is not done, so Escape is ignored. After ten more frames the same
        // key exits.
        Host.Frames(2);
        Host.Key(KeyCode.Escape);
        Host.Frames(1);
        Assert.False(Host.Exited);
        Host.Frames(10);
        Host.Key(KeyCode.Escape);
        Host.Frames(1);
        Assert.True(Host.Exited);
    }
}
