/*
 * Plays battle scenes headless. Each test starts a battle, advances the simulated clock with
 * Host.Frames or Host.Seconds, and acts through synthetic touches, keys, UI clicks or direct calls
 * on the game's singletons (enemies, weapons, timer, views). The helpers hold the shared moves:
 * Arrived waits until level 1's first wave has stopped, AimAt points the camera rig, and
 * KillGround clears the ground. Most tests end by requiring that nothing was logged to
 * Host.Errors.
 */
using System.Linq;
using AutoGenerator;
using UnityEngine;
using Xunit;

/// The battle: its start, waves, aiming and fire, hits, the enemies' attack, win, lose, pause,
/// trailers, auto aim and the level statistics.
public class BattleTests
{
    static EnemyController Enemies
    {
        get { return EnemyController.Instance; }
    }

    /// Waits until level 1's first wave (two) stands at its routes' ends, where none is in the way
    /// of a shot at another.
    static GroundEnemyAIBase Arrived()
    {
        // The loop is capped at 1200 frames so that a wave that never settles fails an assert
        // instead of hanging. It waits for exactly two ground enemies, all at z 20 or less. If
        // none has arrived when the cap is reached, First throws.
        for (int i = 0; i < 1200 && !(Enemies.GroundEnemySet.Count == 2 && Enemies.GroundEnemySet.All(e => e.transform.position.z <= 20f)); i++)
        {
            Host.Frames(1);
        }
        return Enemies.GroundEnemySet.First(e => e.transform.position.z <= 20f);
    }

    /// Turns the camera rig so the sight is on the point.
    static void AimAt(Vector3 point)
    {
        // The camera's position is read before the turn. The rig's world rotation is then set to
        // look from that position toward the point.
        Transform cam = Camera.main.transform;
        OperationController.Instance.RotateTrans.rotation = Quaternion.LookRotation(point - cam.position);
    }

    /// The air strike's way of killing: every ground enemy at once.
    static void KillGround()
    {
        Enemies.KillGroundEnemy(Vector3.zero, 1000f, false);
    }

    /// <summary>
    /// The "as" cast gives null when the view of that type is not a T, so a wrong pairing fails the
    /// test at its first member access.
    /// </summary>
    static T View<T>(ViewType type) where T : ViewBase
    {
        return UIBattleManager.Instance.GetView(type) as T;
    }

    [Fact]
    public void TheBattleStartsWithMusicSpawnerAnimalsWeaponFullHealthAndTheStartTrailer()
    {
        Game.Start();
        Player.Instance.updateTutorialData(100, 2);
        Player.Instance.updateTutorialData(500, 1);
        SceneLoader.Instance.PrepareBattle(1, Difficulties.Normal);
        Host.Seconds(1);
        Assert.Equal("M_001", Application.loadedLevelName);
        Assert.Contains(AudioManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "musicfight");
        // Nine common enemies in all for level 1, and two animals (DynamicSceneObj) placed in the
        // scene. The weapon hangs under the main camera with its starting damage of 10.
        Assert.Equal(9, Enemies.TotalCommonEnemy);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<DynamicSceneObj>().Length);
        Assert.Equal(Camera.main.transform, WeaponController.Instance.CurrWeaponCache.transform.parent);
        Assert.Equal(10f, WeaponController.Instance.Demage);
        Assert.Equal(100f, (float)Player.Instance.Hp);
        Assert.Equal(1f, UIBattleManager.Instance.PlayerHpBar.value);
        Assert.True(GameTimer.Instance.Pause);
        Assert.StartsWith("Com", Game.Text("DialogText"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WavesComeInTurnTheVehicleBringsTheSpecialOneAndAirEnemiesFlyOnTime()
    {
        Game.Battle(3);
        Host.Seconds(5);
        // After 5 seconds only the first wave of two is on the field, and the progress reads "0 %"
        // until they are killed.
        Assert.Equal(2, Enemies.GroundEnemySet.Count);
        Assert.All(Enemies.GroundEnemySet, e => Assert.Equal(1, e.Wave));
        Assert.Equal("0 %", Game.Text("EnemyInfo"));
        KillGround();
        Host.Frames(1);
        Assert.Equal("18 %", Game.Text("EnemyInfo"));
        // The second wave, of three, is on the field 6.5 seconds later. Clearing it sets the
        // vehicle playing "come", and 2.1 seconds on the lone third-wave enemy stands where the
        // vehicle set it down.
        Host.Seconds(6.5f);
        Assert.Equal(3, Enemies.GroundEnemySet.Count);
        KillGround();
        Host.Frames(1);
        var route = (RouteWayVehical)RouteWayPoint.Instance;
        Assert.True(route.VehicalAnim.IsPlaying("come"));
        Host.Seconds(2.1f);
        // The special wave starts at the vehicle's points.
        GroundEnemyAIBase special = Assert.Single(Enemies.GroundEnemySet);
        Assert.InRange(special.transform.position.x, -10.3f, -5.7f);
        Assert.Equal(3, special.Wave);
        // This waits until 30.2 seconds from the battle's start, when exactly one air enemy is
        // flying. Ten frames later it has moved, and one guide marker follows it.
        Host.Seconds(30.2f - GameTimer.Instance.TimeFromStart);
        AirEnemyInstance air = Assert.Single(Enemies.AirEnemySet);
        Vector3 before = air.transform.position;
        Host.Frames(10);
        Assert.NotEqual(before, air.transform.position);
        Assert.Single(CharacterGuideManager.Instance.GetComponentsInChildren<CharacterGuide>(true), g => g.TargetTransform == air.transform);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DraggingTurnsTheViewWithinItsLimitsAndTheFireZoneShootsTheEnemyUnderTheSight()
    {
        Game.Battle(1);
        Transform rig = OperationController.Instance.RotateTrans;
        // A finger that starts at (300, 400) and moves 38 pixels right each frame. The rig's yaw
        // is near 10 degrees after two frames and stops at exactly 20 (to three decimals) three
        // frames later, though the finger keeps moving.
        Host.Touch(300, 400, 38, 0);
        Host.Frames(2);
        Assert.InRange(OperationController.NormalizeAngle(rig.localEulerAngles.y), 9f, 11f);
        Host.Frames(3);
        Assert.Equal(20f, OperationController.NormalizeAngle(rig.localEulerAngles.y), 3);
        Host.Release();
        Host.Frames(1);
        GroundEnemyAIBase enemy = Arrived();
        AimAt(enemy.AimCenter.position);
        Host.Frames(1);
        // With the sight on the enemy's aim centre, the aim point turns red and the enemy's
        // AimMark shows.
        Assert.Equal(Color.red, UIBattleManager.Instance.AimPoint.color);
        Assert.True(enemy.transform.Find("Rifleman/AimMark").gameObject.activeSelf);
        // Holding the fire zone takes 10 from the enemy on the first frame, 30 to 20, with the hit
        // effect and muzzle flash showing. Seven frames later a second shot takes it to 10.
        Host.Touch(1200, 100);
        Host.Frames(1);
        Assert.Equal(20f, enemy.Hp);
        Assert.True(WeaponController.Instance.WeaponHitEnemyEff.GameObj.activeSelf);
        Assert.True(WeaponController.Instance.CurrWeaponCache.Muzzle.isPlaying);
        // Rifle B shoots 5 a second.
        Host.Frames(7);
        Assert.Equal(10f, enemy.Hp);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EveryRoutesEndInEachBattleSceneLiesInsideTheAimWindow()
    {
        // The first level of each battle scene.
        foreach (int level in new[] { 1, 3, 5, 13, 25, 26 })
        {
            Game.Battle(level);
            RouteWayPoint route = RouteWayPoint.Instance;
            Vector3 eye = Camera.main.transform.position;
            foreach (Transform root in new[] { route.EndPointRoot1, route.EndPointRoot2 }.Where(r => r != null))
            {
                foreach (Transform end in root)
                {
                    // Each route end is checked as a rotation from the camera toward it. The
                    // message names the scene and the end point when one falls outside.
                    Assert.False(OperationController.Instance.IsOutOfSight(Quaternion.LookRotation(end.position - eye)), Application.loadedLevelName + " " + end.name);
                }
            }
        }
    }

    [Fact]
    public void AHeadshotKillsPaysCountsAndMakesACombo()
    {
        Game.Battle(1);
        // After VIP is bought, the weapon is re-equipped, and the damage then reads 15 instead of
        // the 10 seen at the start.
        Player.Instance.BuyVip();
        WeaponController.Instance.DoChangeWeapon();
        Assert.Equal(15f, WeaponController.Instance.Demage);
        int coin = Player.Instance.Coin;
        GroundEnemyAIBase first = Arrived();
        AimAt(first.transform.Find("Rifleman/Head").position);
        Host.Touch(1200, 100);
        Host.Frames(1);
        Host.Release();
        Host.Frames(1);
        // One shot to the head kills the enemy, counts one headshot and one kill, and pays 5
        // coins. Holding fire on the second enemy for half a second makes a x2 combo, and the
        // coins reach the starting amount plus 10.
        Assert.Equal("1", Game.Text("HeadHitCount"));
        Assert.DoesNotContain(first, Enemies.GroundEnemySet);
        Assert.Equal(coin + 5, Player.Instance.Coin);
        Assert.Equal(1, Player.Instance[AchieveType.KillEnemy].AchieveCount);
        GroundEnemyAIBase second = Assert.Single(Enemies.GroundEnemySet);
        AimAt(second.AimCenter.position);
        Host.Touch(1200, 100);
        Host.Seconds(0.5f);
        Assert.Equal("x2", Game.Text("ComboValue/Count"));
        Assert.Equal(coin + 10, Player.Instance.Coin);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ACannonShotSplashesTheEnemyBesideItsTargetOnce()
    {
        Game.Battle(1);
        Player.Instance.GetWeaponData(WeaponID.CA).UnlockWeapon();
        Player.Instance.LastEquipedWeapon = WeaponID.CA;
        WeaponController.Instance.DoChangeWeapon();
        GroundEnemyAIBase first = Arrived();
        GroundEnemyAIBase second = Enemies.GroundEnemySet.First(e => e != first);
        // Within the cannon's radius (the square root of its range over 12) of the hit, not in the line of fire.
        second.transform.position = first.transform.position + new Vector3(0.9f, 0f, 0f);
        int kills = Player.Instance[AchieveType.KillEnemy].AchieveCount;
        AimAt(first.AimCenter.position);
        Host.Touch(1200, 100);
        Host.Frames(1);
        Host.Release();
        Host.Frames(1);
        Assert.Empty(Enemies.GroundEnemySet);
        Assert.Equal(kills + 2, Player.Instance[AchieveType.KillEnemy].AchieveCount);
        // The kill by splash does not count as a headshot, though both kills count toward
        // KillEnemy.
        Assert.Equal("0", Game.Text("HeadHitCount"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ShotAnimalsChangeStateAndExplodeKillingTheEnemiesInRange()
    {
        Game.Battle(1);
        GroundEnemyAIBase enemy = Arrived();
        DynamicSceneObj animal = UnityEngine.Object.FindObjectsOfType<DynamicSceneObj>().First();
        // The animal is placed 3 units from the enemy. It keeps state 0 on the frame it is hit,
        // shows Hurt in state 1 fourteen frames later, and after 60 more frames it is gone along
        // with the enemy inside its blast.
        animal.transform.position = enemy.transform.position + new Vector3(3, 0, 0);
        AimAt(animal.transform.position);
        Host.Touch(1200, 100);
        Host.Frames(1);
        Assert.Equal(0, animal.State);
        Host.Frames(14);
        Assert.Equal(1, animal.State);
        Assert.True(animal.transform.Find("States/Hurt").gameObject.activeSelf);
        Host.Frames(60);
        Assert.False(animal.gameObject.activeSelf);
        Assert.DoesNotContain(enemy, Enemies.GroundEnemySet);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EnemiesAtTheirRoutesEndShootTheHealthBarDownWithBloodOnScreen()
    {
        Game.Battle(1);
        // Up to 900 frames are waited for the first hit, which must leave the health between 1 and
        // 99 and put blood on screen.
        for (int i = 0; i < 900 && Player.Instance.Hp == 100f; i++)
        {
            Host.Frames(1);
        }
        Assert.InRange((float)Player.Instance.Hp, 1f, 99f);
        Assert.True(UIBattleManager.Instance.PlayerHpBar.value < 1f);
        Assert.True(Game.Shows("ScreenBlood/BloodEffectSprite(Clone)"));
        Assert.True(UIBattleManager.Instance.ScreenEff.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WinningShowsTheEndTrailerTheBoxThenStarsCoinsAndSavesTheNextLevel()
    {
        Game.Battle(1);
        int coin = Player.Instance.Coin;
        // Four waves, each given 9 seconds to come on and then wiped out. Two frames after the
        // last one the battle has ended and the end trailer is up.
        for (int wave = 0; wave < 4; wave++)
        {
            Host.Seconds(9);
            KillGround();
        }
        Host.Frames(2);
        Assert.True(Enemies.IsBattleEnd);
        Assert.True(ViewTrailerManager.ShowViewTrailer);
        Game.SkipTrailer();
        Host.Seconds(2.1f);
        Assert.True(View<ViewTreasureBoxBattle>(ViewType.TreasureBoxBattle).IsVisible());
        Game.Click("BtnOpen");
        Host.Seconds(3);
        Game.Click("Okay");
        Host.Seconds(1.5f);
        Assert.Equal("100 %", Game.Text("HpPercent"));
        Assert.Equal("220", Game.Text("Coin"));
        Assert.Equal(2, Player.Instance.GetMaxLevelUnlock());
        // The coins must have grown by at least the 220 shown on the result screen plus 45.
        Assert.True(Player.Instance.Coin >= coin + 45 + 220);
        Game.Click("Continue");
        Game.Click("MsgRankUp(Clone)/AnimationRoot/Ok");
        Host.Frames(2);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DyingOffersARevivalOnceThenTheMissionFailsAfterSlowMotion()
    {
        Game.Battle(1);
        Host.Seconds(3);
        // 200 damage against 100 health kills at once. The first death pauses the timer and offers
        // a revival with a countdown, which shows 6 after 3.1 seconds.
        EnemyBase.HurtPlayer(200);
        Assert.True(GameTimer.Instance.Pause);
        Assert.True(View<ViewChallengFailed>(ViewType.ChallengFailed).IsVisible());
        Host.Seconds(3.1f);
        Assert.Equal("6", Game.Text("Timeleft"));
        Game.Click("Revive");
        Assert.False(GameTimer.Instance.Pause);
        Assert.Equal(100f, (float)Player.Instance.Hp);
        // The second death gives no revival offer. The failure view waits out about a second of
        // slow motion before it shows and the timer pauses.
        EnemyBase.HurtPlayer(200);
        Assert.True(UIBattleManager.Instance.isMissionFailed);
        Assert.False(Game.Shows("ViewMissionFailed/body"));
        Host.Seconds(1.1f);
        Assert.True(GameTimer.Instance.Pause);
        Assert.True(Game.Shows("ViewMissionFailed/body"));
        Game.Click("ViewMissionFailed/body/Cancel");
        Host.Frames(2);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheFailedCountdownGoesBackToTheMenuAfterTenSeconds()
    {
        Game.Battle(1);
        EnemyBase.HurtPlayer(200);
        // With the revival offer left untouched, the countdown runs out within 10.1 seconds and
        // two frames later the menu scene is loaded.
        Host.Seconds(10.1f);
        Host.Frames(2);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void PauseStopsEnemiesUntilResumeAndBackSavesAndLeaves()
    {
        Game.Battle(1);
        Host.Seconds(4);
        GroundEnemyAIBase enemy = Enemies.GroundEnemySet[0];
        Vector3 at = enemy.transform.position;
        Game.Click("PauseButton");
        Host.Seconds(1);
        // While paused, the enemy has not moved after a full second. It moves again within two
        // frames of Resume.
        Assert.Equal(at, enemy.transform.position);
        Game.Click("Resume");
        Host.Frames(2);
        Assert.NotEqual(at, enemy.transform.position);
        // The application pause pauses the game timer as well.
        Host.Pause(true);
        Assert.True(GameTimer.Instance.Pause);
        Game.Click("Resume");
        // canExit is set so that Escape opens the pause view. Its Back button then returns to the
        // menu.
        UIFirstLoadManager.canExit = true;
        Host.Key(KeyCode.Escape);
        Host.Frames(1);
        Assert.True(View<ViewPauseGame>(ViewType.PauseGame).IsVisible());
        Game.Click("ViewPauseGame/Back");
        Host.Frames(2);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TrailersTypeTheirLinesAndSkipCompletesThenMovesOn()
    {
        Game.Start();
        Player.Instance.updateTutorialData(100, 2);
        Player.Instance.updateTutorialData(500, 1);
        SceneLoader.Instance.PrepareBattle(1, Difficulties.Normal);
        Host.Seconds(1);
        // One second into the trailer, only part of the line has been typed. The first Skip
        // completes the line, the second moves to the next, which starts empty with the timer
        // still paused, and two more end the trailer and release the timer.
        Assert.InRange(Game.Text("DialogText").Length, 1, 8);
        Game.Click("Skip");
        Assert.Equal("Commander, enemies are coming up the road!", Game.Text("DialogText"));
        Game.Click("Skip");
        Assert.Equal("", Game.Text("DialogText"));
        Assert.True(GameTimer.Instance.Pause);
        Game.Click("Skip");
        Game.Click("Skip");
        Assert.False(ViewTrailerManager.ShowViewTrailer);
        Assert.False(GameTimer.Instance.Pause);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AutoAimTurnsToTheNearestEnemyAndFiresUntilAFingerTouches()
    {
        Game.Battle(1, autoAim: true);
        Host.Seconds(4);
        // Within 4 seconds the auto aim has turned the rig and killed one enemy. A touch then
        // switches AutoAim off.
        Assert.Equal(1, Player.Instance[AchieveType.KillEnemy].AchieveCount);
        Assert.NotEqual(0f, OperationController.Instance.RotateTrans.eulerAngles.y);
        Host.Touch(300, 400);
        Host.Frames(1);
        Assert.False(OperationController.Instance.GetComponent<AutoAim>().enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheStartAndFinishOfALevelReachTheAndroidShell()
    {
        // Game.Output captures what the block writes to the console, and the two statistics lines
        // must appear in it exactly as written here.
        string output = Game.Output(() =>
        {
            Game.Battle(1);
            EnemyBase.HurtPlayer(200);
        });
        Assert.Contains("[android] sendStatisticsData(stgB(1,0,0), 35, False)", output);
        Assert.Contains("[android] sendStatisticsData(stgE(1,0), 36, False)", output);
    }
}
