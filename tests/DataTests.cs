/*
 * Checks the data layer in two ways. Rows reads the tab-separated files under Game.Root/tables,
 * and the tests compare them with DataBaseManager's record lists and with the lookups that use
 * them. A Player archive is also written, the game is restarted on the same save folder, and the
 * archive is read back.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using AutoGenerator;
using DatabaseExporter;
using UnityEngine;
using Xunit;

/// The tables in Resources/Data/TableData and the player's archive in PlayerPrefs.
public class DataTests
{
    static string[][] Rows(string table)
    {
        // Empty lines are dropped so that a trailing newline adds no row. Row 0 is the header of
        // field names.
        return File.ReadAllLines(Path.Combine(Game.Root, "tables", table + ".tsv")).Where(l => l.Length > 0).Select(l => l.Split('\t')).ToArray();
    }

    [Fact]
    public void EveryTableLoadsWithTheRowsOfItsFile()
    {
        Game.Start();
        var go = new GameObject("Data");
        go.AddComponent<TestData>();
        Host.Frames(1);
        DataBaseManager db = DataBaseManager.Instance;
        var tables = new (string, IList)[]
        {
            ("WeaponData", db.WeaponDataRecords), ("CommonEnemyData", db.CommonEnemyDataRecords), ("AirEnemyData", db.AirEnemyDataRecords),
            ("SceneCfgData", db.SceneCfgDataRecords), ("TutorialData", db.TutorialDataRecords), ("RoleData", db.RoleDataRecords),
            ("TrailerData", db.TrailerDataRecords), ("AchieveData", db.AchieveDataRecords), ("FakeNameData", db.FakeNameDataRecords),
        };
        foreach (var (name, records) in tables)
        {
            string[][] rows = Rows(name);
            // There is one record for every file row except the header.
            Assert.Equal(rows.Length - 1, records.Count);
            // The last row, field by field as the file names them.
            object record = records[records.Count - 1];
            for (int i = 0; i < rows[0].Length; i++)
            {
                // The header name must match a public field; otherwise GetField returns null and
                // the GetValue call throws.
                object value = record.GetType().GetField(rows[0][i]).GetValue(record);
                // Values are compared as invariant-culture strings, ignoring case, so a bool True
                // matches true and 1.5 is never written as 1,5.
                Assert.Equal(rows[rows.Length - 1][i], Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), ignoreCase: true);
            }
        }
    }

    [Fact]
    public void RowsAreFoundThroughTheirUsers()
    {
        Game.Start();
        string[] rifle = Rows("WeaponData").First(r => r[0] == "RS");
        var weapon = new WeaponArchiveData { ID = WeaponID.RS };
        // The RS row is found by its first column, and its column 3 must equal the Name from the
        // archive's PrototypeData.
        Assert.Equal(rifle[3], weapon.PrototypeData.Name);
        Assert.Equal(WeaponQuality.S, weapon.Quality);

        string[] level = Rows("SceneCfgData").First(r => r[1] == "13");
        Assert.Equal(level[3], SceneLoader.GetSceneCfgData(13).SceneName);
        // Level 13 is the row whose column 1 is 13, and its column 10 holds the player hp.
        Assert.Equal(float.Parse(level[10]), (float)SceneLoader.GetSceneCfgData(13).PlayerHp);
        Assert.ThrowsAny<ArgumentOutOfRangeException>(() => SceneLoader.GetSceneCfgData(37));

        AchieveSaveData wins = Player.Instance[AchieveType.WinBattle];
        // There is one WinBattle entry for every AchieveData row, header skipped, whose column 2
        // is WinBattle.
        Assert.Equal(Rows("AchieveData").Skip(1).Count(r => r[2] == "WinBattle"), wins.AllAchieveData.Count);

        bool called = false;
        TrailerManager.Instance.checkTrailer(2, true, () => called = true);
        // The callback must already have run by the time checkTrailer returns.
        Assert.True(called);
    }

    [Fact]
    public void TheArchiveComesBackAfterARestart()
    {
        string save = Game.NewSaveFolder();
        Game.Start(save);
        Player player = Player.Instance;
        Assert.True(player.IsWeaponUnlock(WeaponID.RB));
        Assert.Equal(1, player.GetMaxLevelUnlock());
        player.Coin = 1234;
        player.Aoe = 7;
        // Three stars on level 1 is what raises the highest unlocked level to 2 after the reload.
        player.SetLevelStars(1, 3);
        player.GetWeaponData(WeaponID.RB).DamageLevel = 4;
        player[AchieveType.KillEnemy].AchieveCount = 12;
        player.updateTutorialData(100, 2);
        player.SaveArchive();

        Game.Start(save);
        Player.Instance.init();
        Player again = Player.Instance;
        // After the restart on the same folder and init, the Player is a different object built
        // from the saved archive.
        Assert.NotSame(player, again);
        Assert.Equal(1234, again.Coin);
        Assert.Equal(7, (int)again.Aoe);
        Assert.Equal(2, again.GetMaxLevelUnlock());
        Assert.Equal(4, again.GetWeaponData(WeaponID.RB).DamageLevel);
        Assert.Equal(12, again[AchieveType.KillEnemy].AchieveCount);
        Assert.True(again.tutorialNodeIsFinish(100, 2));
    }

    [Fact]
    public void ArchivesRejectAnUnknownKey()
    {
        // SetParam with a key that neither archive type knows must throw for both.
        Assert.ThrowsAny<Exception>(() => new LevelArchiveData().SetParam("Nothing", 1, StaticData.Version));
        Assert.ThrowsAny<Exception>(() => new WeaponArchiveData().SetParam("Nothing", 1, StaticData.Version));
    }
}
