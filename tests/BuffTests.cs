/*
 * Tests buff boxes and the air strike by starting battles, dropping or taking buffs through
 * BuffController, and checking the buff, weapon timing, player hp and UI roots that follow. The
 * helpers share one path: Take calls BuffDropping and then passes that box's BuffHitter transform
 * to OnDropBuffBeHited, so the buff applies without aiming. Timed effects are checked by letting
 * Host seconds pass, and GameTimer pauses and the buy dialog show that paused time does not count.
 * Every test ends by asserting that Host.Errors is empty.
 */
using System.Linq;
using AutoGenerator;
using UnityEngine;
using Xunit;

/// Buffs dropped by kills, what each does, and the air strike with its buy box.
public class BuffTests
{
    /// A player past the first tutorials in the level's battle, its start trailer skipped, until
    /// the first wave is out.
    static void Battle(int level)
    {
        Game.Battle(level);
        Host.Seconds(4);
    }

    static BuffBase Current
    {
        get { return BuffController.Instance.CurrentBuff; }
    }

    /// The box in the air, if one flies.
    static Transform Box
    {
        // Returns the first flying StaticFlyObject named BuffBox, or null when there is none.
        // After the box is destroyed, Unity's bool conversion of the kept reference is false,
        // which the tests check.
        get { return UnityEngine.Object.FindObjectsOfType<StaticFlyObject>().Select(f => f.transform).FirstOrDefault(t => t.name == "BuffBox"); }
    }

    /// Drops a buff and shoots its box.
    static void Take(BuffGenerator.BuffType type)
    {
        BuffController.Instance.BuffDropping(type);
        // Builds the path from the enum's name, for example "BuffBoxRampage/BuffHitter". First
        // throws if no flying object has that child, so Take depends on BuffDropping having
        // created the box.
        Transform hitter = UnityEngine.Object.FindObjectsOfType<StaticFlyObject>().Select(f => f.transform.Find("BuffBox" + type + "/BuffHitter")).First(h => h != null);
        BuffController.Instance.OnDropBuffBeHited(hitter);
    }

    static void AimAt(Vector3 point)
    {
        // Rotates the view rig so that it looks from the camera's position toward the point.
        OperationController.Instance.RotateTrans.rotation = Quaternion.LookRotation(point - Camera.main.transform.position);
    }

    [Fact]
    public void AKillDropsABoxThatFliesWithItsArrowShootingItAppliesItsBuffAMissedOneGoes()
    {
        Battle(1);
        // With this seed the first of the two kills drops Rampage.
        Random.InitState(60);
        EnemyController.Instance.KillGroundEnemy(Vector3.zero, 1000f, false);
        Transform box = Box;
        // The box starts at (−30, 10, 30) and after 30 frames has moved to x ≈ −22, which is 8
        // units along x.
        Assert.Equal(new Vector3(-30, 10, 30), box.position);
        Assert.Equal("BuffBoxRampage", box.GetChild(0).name);
        Host.Frames(30);
        Assert.Equal(-22f, box.position.x, 1);
        CharacterGuide arrow = CharacterGuideManager.Instance.GetComponentsInChildren<CharacterGuide>(true).Single(g => g.TargetTransform == box);
        Assert.Equal(GuideType.GiftGuide, arrow.Type);
        // Aiming 0.27 to one side of the box's centre still hits it, as the assertion that follows
        // requires.
        AimAt(box.position + new Vector3(0.27f, 0, 0));
        Host.Touch(1200, 100);
        Host.Frames(1);
        Host.Release();
        Assert.Equal(BuffGenerator.BuffType.Rampage, Current.Type);
        Assert.Null(arrow.TargetTransform);
        Host.Frames(1);
        // Taking the box clears the arrow's target at once, and the box itself is gone one frame
        // later.
        Assert.False(box);

        BuffController.Instance.BuffDropping(BuffGenerator.BuffType.Boom);
        box = Box;
        Host.Seconds(7.6f);
        Assert.False(box);
        // A Boom box that is not shot is gone after 7.6 s, and Rampage is still current, so a
        // missed box applies nothing.
        Assert.Equal(BuffGenerator.BuffType.Rampage, Current.Type);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheTutorialLevelNeverDropsBoomAndTheRollFavoursTheKindsThatCameLeast()
    {
        Game.Start();
        // Preparing level 1 directly instead of through Game.Battle leaves NeedLoadTutorialLevel
        // set.
        SceneLoader.Instance.PrepareBattle(1, Difficulties.Normal);
        Host.Frames(6);
        Assert.True(NewbieTutorialManager.Instance.NeedLoadTutorialLevel);
        for (int i = 0; i < 30; i++)
        {
            EnemyController.Instance.CheckBuffGen();
        }
        Host.Frames(1);
        // Thirty CheckBuffGen calls produce thirty flying boxes, and none of them is Boom.
        Assert.Equal(30, UnityEngine.Object.FindObjectsOfType<StaticFlyObject>().Length);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<StaticFlyObject>(), f => f.transform.GetChild(0).name == "BuffBoxBoom");

        int[] counter = { 50, 50, 50, 0, 50, 50 };
        int immune = Enumerable.Range(0, 200).Count(i => { BuffGenerator.BuffType t; BuffGenerator.BuffGenerate(counter, out t); return t == BuffGenerator.BuffType.Immune; });
        // With one kind at 0 and the others at 50, Immune must win 150 to 200 of the 200 rolls, at
        // least 75 %.
        Assert.InRange(immune, 150, 200);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FrostSlowsEveryGroundEnemyAndRampageFiresTenTimesFasterInGoldForTenSeconds()
    {
        Battle(3);
        Take(BuffGenerator.BuffType.Frost);
        // Frost sets the Speed of every ground enemy to 0.5.
        Assert.All(EnemyController.Instance.GroundEnemySet, e => Assert.Equal(0.5f, e.Speed));
        Assert.True(UIBattleManager.Instance.FrostEffRoot.gameObject.activeSelf);
        EnemyController.Instance.KillGroundEnemy(Vector3.zero, 1000f, false);
        Host.Seconds(5.5f);
        // Five and a half seconds after the wave is cleared, the first enemy in GroundEnemySet
        // still moves at 0.5.
        Assert.Equal(0.5f, EnemyController.Instance.GroundEnemySet.First().Speed);
        Host.Seconds(4.5f);
        Assert.Null(Current);
        // Ten seconds in all: no buff is current, speeds are back to 1, the effect is hidden and
        // egg_slow_02 no longer plays.
        Assert.All(EnemyController.Instance.GroundEnemySet, e => Assert.Equal(1f, e.Speed));
        Assert.False(UIBattleManager.Instance.FrostEffRoot.gameObject.activeSelf);
        Assert.DoesNotContain(AudioManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "egg_slow_02");

        float interval = WeaponController.Instance.TriggerInterval;
        Take(BuffGenerator.BuffType.Rampage);
        // Rampage divides TriggerInterval by ten, so for example 0.1 s becomes 0.01 s, compared to
        // five decimals.
        Assert.Equal(interval / 10, WeaponController.Instance.TriggerInterval, 5);
        Assert.True(WeaponController.Instance.CurrWeaponCache.Gold.activeSelf);
        Assert.True(UIBattleManager.Instance.RampageEffRoot.gameObject.activeSelf);
        // Time stands while the game is paused.
        GameTimer.Instance.OnPause();
        Host.Seconds(11);
        GameTimer.Instance.OnResume();
        // The 11 s spent paused do not count: Rampage is still current, and only after 10 s of
        // resumed time is the interval restored.
        Assert.NotNull(Current);
        Host.Seconds(10);
        Assert.Equal(interval, WeaponController.Instance.TriggerInterval, 5);
        Assert.False(WeaponController.Instance.CurrWeaponCache.Gold.activeSelf);
        Assert.False(UIBattleManager.Instance.RampageEffRoot.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BoomCutsHealthToATenthHealingFillsItImmuneShieldsAndTheTrialWeaponIsLentForFifteenSeconds()
    {
        Battle(1);
        Take(BuffGenerator.BuffType.Boom);
        // Boom leaves 10 hp with the bar at 0.1, a tenth of the 100 that Healing then restores.
        Assert.Equal(10f, (float)Player.Instance.Hp, 3);
        Assert.Equal(0.1f, UIBattleManager.Instance.PlayerHpBar.value, 3);
        Host.Frames(1);
        // Boom acts at once: one frame later no buff is current.
        Assert.Null(Current);
        Take(BuffGenerator.BuffType.Healing);
        Assert.Equal(100f, (float)Player.Instance.Hp);
        Assert.True(UIBattleManager.Instance.HealingAnim.gameObject.activeSelf);

        Take(BuffGenerator.BuffType.Immune);
        EnemyBase.HurtPlayer(50);
        // Immune absorbs a hit of 50. About 10.1 s later its effect is hidden, and the next hit of
        // 50 takes 100 down to 50.
        Assert.Equal(100f, (float)Player.Instance.Hp);
        Assert.True(UIBattleManager.Instance.ImmuneEffRoot.gameObject.activeSelf);
        Host.Seconds(10.1f);
        Assert.False(UIBattleManager.Instance.ImmuneEffRoot.gameObject.activeSelf);
        EnemyBase.HurtPlayer(50);
        Assert.Equal(50f, (float)Player.Instance.Hp);

        // A new buff ends the one before.
        Take(BuffGenerator.BuffType.Rampage);
        Take(BuffGenerator.BuffType.ChangeWeapon);
        Assert.Equal(WeaponID.RS, WeaponController.Instance.CurrentWeaponData.ID);
        Assert.Equal("Weapon_RS", WeaponController.Instance.CurrWeaponCache.name);
        // Gold is off because ChangeWeapon ended the Rampage taken just before it.
        Assert.False(WeaponController.Instance.CurrWeaponCache.Gold.activeSelf);
        Assert.True(UIBattleManager.Instance.ChangeWeaponRoot.gameObject.activeSelf);
        Host.Seconds(6);
        // Six of the fifteen seconds gone leaves a cooldown fill of 1 − 6/15 = 0.6, checked to one
        // decimal.
        Assert.Equal(0.6f, UIBattleManager.Instance.ChangeCoolDown.fillAmount, 1);
        Host.Seconds(9.1f);
        // After 15.1 s the lent RS is taken back and RB is current again.
        Assert.Equal(WeaponID.RB, WeaponController.Instance.CurrentWeaponData.ID);
        Assert.Equal("Weapon_RB", WeaponController.Instance.CurrWeaponCache.name);
        Assert.False(UIBattleManager.Instance.ChangeWeaponRoot.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheAirStrikeCoolsDownFiveSecondsWhileItsPlaneBombsTheGroundEnemiesAndBossLevelsForbidIt()
    {
        Battle(1);
        Assert.NotEmpty(EnemyController.Instance.GroundEnemySet);
        Game.Click("AoeButton");
        Assert.Equal(2, (int)Player.Instance.Aoe);
        Assert.True(UIBattleManager.Instance.AoeCoolDown.gameObject.activeSelf);
        Transform plane = GameObject.Find("AoePlane").transform;
        // One frame out from AoePlaneBegin at 30 a second.
        Assert.Equal(new Vector3(0, 30, -19), plane.position);
        Game.Click("AoeButton");
        // A second click while the cooldown is running spends nothing, so the charges stay at 2.
        Assert.Equal(2, (int)Player.Instance.Aoe);
        // Bombs from the first second on, every 0.3 s, on the ground under the plane.
        Host.Seconds(2);
        // By 2 s the bombs have cleared every ground enemy.
        Assert.Empty(EnemyController.Instance.GroundEnemySet);
        Assert.True(OperationController.Instance.RotateTrans.Find("fankui1/EnemyBomb").particleSystem.isPlaying);
        Host.Seconds(2.5f);
        Assert.False(plane);
        Host.Seconds(0.6f);
        Assert.False(UIBattleManager.Instance.AoeCoolDown.gameObject.activeSelf);
        // The plane is gone by 4.5 s and the cooldown is hidden by 5.1 s, just past the five
        // seconds, with the label reading +2.
        Assert.Equal("+2", Game.Text("AoeCount"));

        Battle(4);
        Assert.True(UIBattleManager.Instance.AoeForbidden.gameObject.activeSelf);
        Game.Click("AoeButton");
        // On boss level 4, AoeForbidden is shown and a click neither spends a charge (it stays 3)
        // nor sends a plane.
        Assert.Equal(3, (int)Player.Instance.Aoe);
        Assert.Null(GameObject.Find("AoePlane"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WithNoChargeTheBuyBoxPausesUntilItClosesAndABoughtChargeStrikesAtOnce()
    {
        Battle(1);
        Player.Instance.Aoe = 0;
        Game.Click("AoeButton");
        Assert.True(GameTimer.Instance.Pause);
        Game.Click("MsgBuyAoe(Clone)/AnimationRoot/Buy");
        Game.Click("MsgMoney(Clone)/AnimationRoot/Ok");
        Host.Frames(2);
        Assert.False(Game.Shows("MsgBuyAoe(Clone)"));
        Assert.False(GameTimer.Instance.Pause);
        Assert.Equal(0, (int)Player.Instance.Aoe);
        // With PayAnswer false, the purchase brings no charge. The box closes, GameTimer resumes,
        // Aoe stays 0 and no plane flies.
        Assert.Null(GameObject.Find("AoePlane"));

        Game.Click("AoeButton");
        Game.Click("MsgBuyAoe(Clone)/AnimationRoot/Buy");
        // PayAnswer is set only around the Ok click and reset in finally, so a failed assertion
        // cannot leave it true for later tests.
        Host.PayAnswer = true;
        try
        {
            Game.Click("MsgMoney(Clone)/AnimationRoot/Ok");
            Host.Frames(2);
        }
        finally
        {
            Host.PayAnswer = false;
        }
        Assert.False(GameTimer.Instance.Pause);
        // MsgMoney.AoeCount charges arrive and the strike spends one at once, which leaves
        // AoeCount − 1 and a plane in the air.
        Assert.Equal(MsgMoney.AoeCount - 1, (int)Player.Instance.Aoe);
        Assert.NotNull(GameObject.Find("AoePlane"));
        Assert.Empty(Host.Errors);
    }
}
