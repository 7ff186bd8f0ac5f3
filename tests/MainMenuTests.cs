/*
 * Tests the main menu's weapon view. Game.MainMenu starts on a fresh save unless a folder is
 * passed; the tests expect 500 starting coins. Passing the same folder to a second MainMenu call
 * restarts the engine over that save, which checks what was stored. Labels read through Game.Text
 * keep their colour markup, such as [00FF00]…[-]. Frame waits after Right and Left let the weapon
 * slide finish.
 */
using AutoGenerator;
using UnityEngine;
using Xunit;

/// The main view: browsing weapons, unlocking, level-ups, one-to-top, advancing, its tutorial node.
public class MainMenuTests
{
    /// <summary>
    /// Reads Weapons[0] afresh on each use, so it follows the weapon when an advance replaces it.
    /// </summary>
    static WeaponArchiveData Shown
    {
        get { return Player.Instance.GetWeaponData(Player.Instance.Weapons[0].ID); }
    }

    [Fact]
    public void NextSlidesInTheNextWeaponAndALockedGodWeaponIsBlack()
    {
        Game.MainMenu();
        // The rifle has the green quality colour. Right steps on to the locked Field Cannon,
        // priced at 2000.
        Assert.Equal("[00FF00]Scout Rifle[-]", Game.Text("WeaponName"));
        Game.Click("Right");
        Assert.Equal("[0000FF]Field Cannon[-]", Game.Text("WeaponName"));
        Assert.Equal("60", Game.Text("Values/Demage"));
        Assert.Equal("2000", Game.Text("UnlockPrice"));
        Host.Frames(20);
        Game.Click("Right");
        Host.Frames(20);
        Game.Click("Right");
        Host.Frames(20);
        Assert.Equal("[FF00FF]God Laser[-]", Game.Text("WeaponName"));
        var display = Object.FindObjectOfType<ViewWeaponDisplay>();
        // The locked god weapon is drawn with a black material.
        Assert.Equal(Color.black, display.RotateTrans.GetComponentInChildren<Renderer>().sharedMaterial.color);

        // A finger dragged across the middle of the screen turns the model.
        float before = display.RotateTrans.eulerAngles.y;
        Host.Touch(640, 360, 40, 0);
        Host.Frames(3);
        Host.Release();
        Host.Frames(1);
        Assert.NotEqual(before, display.RotateTrans.eulerAngles.y);
        Game.Click("Left");
        Assert.Equal("[0000FF]Ray Gun[-]", Game.Text("WeaponName"));

        // Another screen opened and closed while the weapon slides in leaves it shown in the middle.
        Game.Click("TreasureBox");
        Game.Click("ViewBuyTreasureBox/Close");
        Host.Frames(20);
        // After the other view closes, the model ends at its local origin with its own model as
        // the first child.
        Assert.Equal(Vector3.zero, display.RotateTrans.localPosition);
        Assert.Equal("Weapon_LA", display.RotateTrans.GetChild(0).name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void UnlockingPaysCoinsAndTooFewOpensTheMoneyBox()
    {
        Game.MainMenu();
        Game.Click("Right");
        // BtnBattle on a locked weapon unlocks it. At 500 coins against a price of 2000 it opens
        // the money box instead, and Ok without a payment leaves the coins unchanged.
        Game.Click("BtnBattle");
        Assert.True(Game.Shows("MsgMoney(Clone)"));
        Assert.False(Player.Instance.IsWeaponUnlock(WeaponID.CA));
        Game.Click("MsgMoney(Clone)/AnimationRoot/Ok");
        Host.Frames(3);
        Assert.Equal(500, Player.Instance.Coin);
        Assert.Equal("500", Game.Text("ViewMain/Coin"));

        Player.Instance.Coin = 2600;
        Assert.Equal("2600", Game.Text("ViewMain/Coin"));
        Game.Click("BtnBattle");
        // 2600 − 2000 = 600. The button then reads Battle, and one achievement is counted.
        Assert.True(Player.Instance.IsWeaponUnlock(WeaponID.CA));
        Assert.Equal(600, Player.Instance.Coin);
        Assert.Equal("Battle", Game.Text("BattleRoot"));
        Assert.Equal("1", Game.Text("AchieveCount"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LevelUpsChargeTheirPriceUntilTheTopWhereNothingIsCharged()
    {
        string save = Game.NewSaveFolder();
        Game.MainMenu(save);
        Game.Click("BtnUpgrade");
        // Damage costs 100 from level 1 and 200 from level 2, so 500 − 100 = 400.
        Assert.Equal("100", Game.Text("DemageCost"));
        Game.Click("LevelUpDemage");
        Assert.Equal(400, Player.Instance.Coin);
        Assert.Equal("2/6", Game.Text("DemageLevel"));
        Assert.Equal("200", Game.Text("DemageCost"));
        Assert.Equal(1, Player.Instance[AchieveType.LevelupWeapon].AchieveCount);

        // 6 is the top level, as the "/6" label shows. The speed level-up costs 100 (400 → 300).
        // The damage level-up at the top costs "0" and changes nothing.
        Shown.DamageLevel = 6;
        Game.Click("LevelUpSpeed");
        Game.Click("LevelUpDemage");
        Assert.Equal("0", Game.Text("DemageCost"));
        Assert.Equal(300, Player.Instance.Coin);
        Assert.Equal(6, Shown.DamageLevel);
        // A level-up at the top buys nothing and does not count.
        Assert.Equal(2, Player.Instance[AchieveType.LevelupWeapon].AchieveCount);

        // Restarting over the same save shows that the speed level bought above was saved.
        Game.MainMenu(save);
        Assert.Equal(2, Shown.SpeedLevel);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OneToTopThenAdvanceMovesTheWeaponToItsNextQuality()
    {
        Game.MainMenu();
        Player.Instance.Coin = 10000;
        // Every level still to buy: five steps on each of the three lists of the free rifle.
        Assert.Equal("5850", Game.Text("UpgradePrice"));
        // The first click opens the level-up panel, where Advance stays hidden until the weapon is
        // full. The second click buys every remaining level at once.
        Game.Click("BtnUpgrade");
        Assert.False(Game.Shows("Advance"));
        Game.Click("BtnUpgrade");
        Assert.True(Game.Shows("MsgSuccess(Clone)"));
        Assert.True(Shown.IsFullLevel());
        Assert.Equal(10000 - 5850, Player.Instance.Coin);
        Assert.Equal("Back", Game.Text("BackRoot"));
        Assert.Equal("3000", Game.Text("AdvancePrice"));
        Game.Click("MsgSuccess(Clone)/AnimationRoot/Ok");

        // Advancing costs 3000: 4150 − 3000 = 1150. The weapon becomes RA and starts again at
        // level 1.
        Game.Click("Advance");
        Assert.Equal(WeaponID.RA, Player.Instance.Weapons[0].ID);
        Assert.Equal(1, Player.Instance.Weapons[0].DamageLevel);
        Assert.Equal("1150", Game.Text("ViewMain/Coin"));
        Assert.Equal("[0000FF]Assault Rifle[-]", Game.Text("WeaponName"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheMainMenuTutorialSlidesThenOpensTheLevelUpPanelOnce()
    {
        string save = Game.NewSaveFolder();
        // Leaving node 200 open starts the menu tutorial, whose slide hint shows.
        Game.MainMenu(save, false);
        Assert.True(Game.Shows("HorizontalSlide"));
        Assert.False(Game.Shows("ExpandRoot/Collapse"));
        Host.Seconds(2);
        // After two seconds a tap opens the level-up panel and marks node 200 done. The second
        // MainMenu over the same save therefore shows no hint.
        Host.Touch(640, 360);
        Host.Frames(1);
        Host.Release();
        Host.Frames(2);
        Assert.Equal("1/6", Game.Text("DemageLevel"));
        Assert.True(Player.Instance.tutorialNodeIsFinish(200, 1));

        Game.MainMenu(save, false);
        Assert.False(Game.Shows("HorizontalSlide"));
        Assert.Empty(Host.Errors);
    }
}
