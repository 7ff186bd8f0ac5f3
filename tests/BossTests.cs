/*
 * Tests the bosses by starting a level's battle with Game.Battle, letting Host time pass and
 * checking the singletons the game exposes (BossBase, BossData, UIBattleManager, EnemyController,
 * Player). The shared helpers work together: BossOf clears ground waves until BossBase.Instance is
 * set, ShootAt aims the view rig and taps once, and Bar reads a boss hp bar by reflection. Every
 * test ends by asserting that Host.Errors is empty.
 */
using System.Linq;
using AutoGenerator;
using UnityEngine;
using Xunit;

/// Bosses: boss 1's tornado entrance, the boss fight and its win, the UFO levels' alien boss, and
/// the VIP's police dog.
public class BossTests
{
    /// Clears the waves the air strike's way (the alien boss in two) until the boss is there.
    static BossBase BossOf(int level)
    {
        Game.Battle(level);
        // Runs at most 60 rounds of two seconds and stops as soon as BossBase.Instance is set. If
        // the boss never appears within that bound, BossOf returns null.
        for (int i = 0; i < 60 && BossBase.Instance == null; i++)
        {
            Host.Seconds(2);
            EnemyController.Instance.KillGroundEnemy(Vector3.zero, 1000f, false);
        }
        // One extra frame passes before the boss is handed back.
        Host.Frames(1);
        return BossBase.Instance;
    }

    static void ShootAt(Vector3 point)
    {
        Transform cam = Camera.main.transform;
        // Turns RotateTrans so that it looks from the camera's position toward the point. The
        // touch at (1200, 100) is pressed for one frame, and seven more frames pass before any hp
        // is read.
        OperationController.Instance.RotateTrans.rotation = Quaternion.LookRotation(point - cam.position);
        Host.Touch(1200, 100);
        Host.Frames(1);
        Host.Release();
        Host.Frames(7);
    }

    static UISprite Bar(int i)
    {
        // GetField with only a name finds public fields only. A missing or private BossHpBar1..3
        // gives a null FieldInfo, and the GetValue call then throws.
        return (UISprite)typeof(UIBattleManager).GetField("BossHpBar" + i).GetValue(UIBattleManager.Instance);
    }

    [Fact]
    public void Boss1sTornadoFadesInSwingsAlongItsPathTheCloudHidesTheViewThenTheBossComesInUnhittable()
    {
        BossBase boss = BossOf(9);
        Assert.Equal("Boss", boss.tag);
        Tornado tornado = Object.FindObjectOfType<Tornado>();
        Assert.False(tornado.renderObj.activeSelf);
        Assert.True(BossData.Instance.CantTouch);
        Host.Seconds(2);
        Assert.True(tornado.renderObj.activeSelf);
        // Two seconds in, the hidden tornado is shown at an alpha between 0.1 and 0.3.
        Assert.InRange(tornado.renderObj.renderer.material.color.a, 0.1f, 0.3f);
        // Half way along the first leg it has swung off the straight line from point 1 to 2.
        Host.Seconds(0.5f);
        Vector3 at = tornado.transform.position;
        // The check is an "or": moving more than 3 units away from (-16.5, 39.5) in x alone or in
        // z alone is enough to pass.
        Assert.True(Mathf.Abs(at.x - (-16.5f)) > 3f || Mathf.Abs(at.z - 39.5f) > 3f);
        Assert.False(UIBattleManager.Instance.AimPoint.gameObject.activeSelf);
        Host.Seconds(7.7f);
        // By 10.2 s (2 + 0.5 + 7.7), ZheDang is parented to the main camera and its particles are
        // playing, while the boss still waits at z = 80.
        Assert.Equal(Camera.main.transform, BossData.Instance.ZheDang.transform.parent);
        Assert.True(BossData.Instance.ZheDang.particleSystem.isPlaying);
        Assert.Equal(80f, boss.transform.position.z);
        Host.Seconds(4.5f);
        Assert.False(BossData.Instance.CantTouch);
        // By 14.7 s, CantTouch is cleared and the boss is somewhere between z 30 and 79, meaning
        // it is on its way in.
        Assert.InRange(boss.transform.position.z, 30f, 79f);
        // While it comes in unhittable, nothing is fired without a finger on fire.
        Assert.True(boss.CantHit);
        Assert.False(WeaponController.Instance.CurrWeaponCache.FireAnim.IsPlaying("fire"));
        ShootAt(boss.transform.position);
        // A still full first bar shows that the shot did nothing while CantHit was set.
        Assert.Equal(1f, Bar(1).fillAmount);
        Host.Seconds(7);
        Assert.Null(Object.FindObjectOfType<Tornado>());
        Assert.False(boss.CantHit);
        // About 21.7 s plus ShootAt's frames: the tornado is destroyed, and the boss has stopped
        // at z = 28 and can be hit.
        Assert.Equal(28f, boss.transform.position.z);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ABossTakesHalfDamageShowsItsThirdsAndPercentAndItsDeathWinsTheLevel()
    {
        BossBase boss = BossOf(4);
        Assert.True(UIBattleManager.Instance.BossHpRoot.gameObject.activeSelf);
        Assert.Equal("100 %", Game.Text("EnemyInfo"));
        Host.Seconds(8);
        Assert.False(boss.CantHit);
        // The rifle does 10, the boss takes 5 of its 2000.
        ShootAt(boss.transform.position);
        Assert.Equal("100 %", Game.Text("EnemyInfo"));
        // Each bar holds a third of 2000, which is 666.6667. After 5 damage, bar 1 fills 1 −
        // 5/666.6667 ≈ 0.9925, while the label still reads 100 %.
        Assert.Equal(1f - 5f / 666.6667f, Bar(1).fillAmount, 4);
        boss.BeHit(995f);
        Assert.False(Bar(1).gameObject.activeSelf);
        // BeHit(995) brings the total to 1000 of 2000. Bar 1 is empty and hidden, and bar 2 stands
        // at (1000 − 666.67)/666.67 = 0.5.
        Assert.Equal(0.5f, Bar(2).fillAmount, 4);
        Assert.Equal("50 %", Game.Text("EnemyInfo"));
        Assert.False(EnemyController.Instance.IsBattleEnd);
        boss.BeHit(1000f);
        Assert.True(boss.isDead);
        Assert.Equal(0f, Bar(3).fillAmount);
        // The last 1000 kills the boss. Bar 3 is empty, the battle ends, the label goes back to
        // 100 %, KillBoss counts 1 and level 5 is unlocked.
        Assert.True(EnemyController.Instance.IsBattleEnd);
        Assert.Equal("100 %", Game.Text("EnemyInfo"));
        Assert.Equal(1, Player.Instance[AchieveType.KillBoss].AchieveCount);
        Assert.Equal(5, Player.Instance.GetMaxLevelUnlock());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EveryBossIdLoadsABossThatHurtsThePlayerFromItsPlace()
    {
        Game.Battle(6);
        for (int id = 1; id <= 3; id++)
        {
            GameObject prefab = ResourceRecycler.Instance.ShowBoss(id);
            // Boss ids 1 to 3 each load a prefab whose BossBase is tagged Boss.
            Assert.Equal("Boss", prefab.GetComponentInChildren<BossBase>().tag);
        }
        // Boss 3 as EnemyController makes it, before the first wave reaches its place.
        BossBase boss = Object.Instantiate(ResourceRecycler.Instance.ShowBoss(3)).GetComponent<BossBase>();
        Host.Seconds(9.2f);
        Assert.Equal(boss.StandPos, boss.transform.position);
        float hp = Player.Instance.Hp;
        Host.Seconds(3.1f);
        // Over the 3.1 s after the boss reaches StandPos, the player's hp drops by exactly one
        // Dph.
        Assert.Equal(hp - boss.Dph, (float)Player.Instance.Hp);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheAlienBossJumpsBetweenItsPointsAndLosesSixtyPercentOncePerAirStrike()
    {
        Game.Battle(5);
        AlienBossAI alien = null;
        for (int i = 0; i < 40 && alien == null; i++)
        {
            Host.Seconds(2);
            alien = Object.FindObjectOfType<AlienBossAI>();
            if (alien == null)
            {
                // Enemies are killed only while no AlienBossAI has been found, so the loop never
                // strikes the alien boss itself.
                EnemyController.Instance.KillGroundEnemy(Vector3.zero, 1000f, false);
            }
        }
        // The cast holds only if level 5's RouteWayPoint is a RouteWayUFO; otherwise it throws
        // InvalidCastException.
        var ufo = (RouteWayUFO)RouteWayPoint.Instance;
        Assert.Equal(ufo.AlienBossStartPos, alien.transform.position);
        Host.Seconds(7.5f);
        Assert.NotEqual(ufo.AlienBossStartPos, alien.transform.position);
        // After 7.5 s the boss has left its start and sits exactly on the position of one child of
        // AlienBossRoot.
        Assert.Contains(alien.transform.position, ufo.AlienBossRoot.Cast<Transform>().Select(t => t.position));
        EnemyController.Instance.KillGroundEnemy(alien.transform.position, 1f, false, 7);
        EnemyController.Instance.KillGroundEnemy(alien.transform.position, 1f, false, 7);
        // Both strikes carry id 7, and the hp of 480 shows the cut was applied only once. A strike
        // with the new id 8 then takes the boss out of GroundEnemySet.
        Assert.Equal(480f, alien.Hp, 3);
        EnemyController.Instance.KillGroundEnemy(alien.transform.position, 1f, false, 8);
        Assert.DoesNotContain(alien, EnemyController.Instance.GroundEnemySet);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheVipsDogRunsToAnEnemyInRangeBitesForTheLevelsAttackComesBackAndStopsWhilePaused()
    {
        Game.Battle(2, vip: true);
        PoliceDogAI dog = Object.FindObjectOfType<PoliceDogAI>();
        Vector3 home = RouteWayPoint.Instance.PoliceDogBeginPosition.position;
        Assert.Equal(home, dog.transform.position);
        GroundEnemyAIBase target = null;
        // Waits up to 900 frames for the dog to leave its start position.
        for (int i = 0; i < 900 && dog.transform.position == home; i++)
        {
            Host.Frames(1);
        }
        Game.Click("PauseButton");
        Vector3 at = dog.transform.position;
        Host.Seconds(1);
        // While the game is paused, a second of Host time leaves the dog exactly where it was.
        Assert.Equal(at, dog.transform.position);
        Game.Click("Resume");
        // Each Rifleman (30) dies of one bite (34 on level 2); each death sends it on or home.
        int kills = Player.Instance[AchieveType.KillEnemy].AchieveCount;
        for (int i = 0; i < 300 && Player.Instance[AchieveType.KillEnemy].AchieveCount == kills; i++)
        {
            // Recomputed each frame until the kill count rises, so target ends up as the enemy
            // nearest the dog in the frame before the kill. With 30 hp and a bite of 34, its hp is
            // 30 − 34 = −4, checked to ±0.01.
            target = EnemyController.Instance.GroundEnemySet.OrderBy(e => Vector3.Distance(e.transform.position, dog.transform.position)).FirstOrDefault();
            Host.Frames(1);
        }
        Assert.Equal(34f, SceneLoader.Instance.CurrentCfgData.DogAttack);
        Assert.InRange(target.Hp, -4.01f, -3.99f);
        // Gives the dog up to 300 frames to get back to its start.
        for (int i = 0; i < 300 && dog.transform.position != home; i++)
        {
            Host.Frames(1);
        }
        Assert.Equal(home, dog.transform.position);
        Assert.Empty(Host.Errors);
    }
}
