/*
 * Drives the main menu's achievement and rank views as a player would. Counters are set straight
 * on Player.Instance, then views are opened and clicked through the Game helpers, and the test
 * reads widget texts in their child order. Two tests use a fresh save folder and then call
 * Game.FirstScene with it, so their last asserts check what survived the restart. The rank test
 * reopens its view after changing stars and reads the same widgets again.
 */
using AutoGenerator;
using UnityEngine;
using Xunit;

/// The achievement list, its counters, and the rank list.
public class AchievementTests
{
    /// <summary>
    /// Widgets come back in hierarchy order, which is the display order the asserts check. The
    /// tests call this again after each click so they see the list as it stands then.
    /// </summary>
    static AchieveWidget[] Widgets()
    {
        return Object.FindObjectOfType<ViewAchievement>().GridRoot.GetComponentsInChildren<AchieveWidget>();
    }

    [Fact]
    public void ClaimableAchievementsComeFirstAndClaimingPaysAndMovesToTheNextTier()
    {
        string save = Game.NewSaveFolder();
        Game.MainMenu(save);
        // These counters leave two achievements claimable. WinBattle stands at 1 of 1 and
        // LevelupWeapon at 7, past its first tier of 5. UnlockWeapon is already claimed at 8 of 8,
        // so it shows as finished in the last row, and KillEnemy is only at 3 of 50.
        Player.Instance[AchieveType.UnlockWeapon].AchieveClamedCount = 8;
        Player.Instance[AchieveType.UnlockWeapon].AchieveCount = 8;
        Player.Instance[AchieveType.KillEnemy].AchieveCount = 3;
        Player.Instance[AchieveType.LevelupWeapon].AchieveCount = 7;
        Player.Instance[AchieveType.WinBattle].AchieveCount = 1;
        Assert.Equal("2", Game.Text("AchieveCount"));
        Game.Click("Achievement");
        AchieveWidget[] widgets = Widgets();
        Assert.Equal("Win 1 battles", widgets[0].Description.text);
        Assert.Equal("1/1", widgets[0].ProgressInfo.text);
        Assert.True(widgets[0].Unclam.gameObject.activeSelf);
        Assert.Equal("Level up weapons 5 times", widgets[1].Description.text);
        Assert.Equal("3/50", widgets[2].ProgressInfo.text);
        Assert.True(widgets[4].Finished.gameObject.activeSelf);

        // Claiming the top row, "Win 1 battles", pays the ×100 shown in the reward dialog,
        // bringing the coins to 600. It then moves WinBattle to its next tier, shown as 1/10,
        // which drops below LevelupWeapon, so the menu counter falls from 2 to 1.
        Game.Click("AchieveWidget(Clone)");
        Assert.Equal(600, Player.Instance.Coin);
        Assert.Equal("×100", Game.Text("MsgReward(Clone)/AnimationRoot/Names/Name1"));
        Game.Click("MsgReward(Clone)/AnimationRoot/Ok");
        Assert.Equal("Level up weapons 5 times", Widgets()[0].Description.text);
        Assert.Equal("1/10", Widgets()[1].ProgressInfo.text);
        Game.Click("ViewAchievement/AnimRoot/Close");
        Assert.Equal("1", Game.Text("AchieveCount"));

        Game.FirstScene(save);
        Assert.Equal(1, Player.Instance[AchieveType.WinBattle].AchieveClamedCount);
        Assert.Equal(600, Player.Instance.Coin);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheCountsOfWinsKillsBossesUnlocksAndLevelUpsSurviveARestart()
    {
        string save = Game.NewSaveFolder();
        Game.MainMenu(save);
        Player.Instance.Coin = 3000;
        Game.Click("Right");
        Game.Click("BtnBattle");
        Game.Click("BtnUpgrade");
        Game.Click("LevelUpRange");
        // As the battle counts them.
        Player.Instance[AchieveType.WinBattle].AchieveCount += 1;
        Player.Instance[AchieveType.KillEnemy].AchieveCount += 1;
        Player.Instance[AchieveType.KillBoss].AchieveCount += 1;
        // These counts are saved before the restart so that FirstScene loads them from the save
        // folder. The clicks above add one weapon unlock and one level-up, which is why all five
        // counters read 1 afterwards.
        Player.Instance.SaveArchive();
        Assert.Equal("3", Game.Text("AchieveCount"));

        Game.FirstScene(save);
        foreach (AchieveType type in new[] { AchieveType.WinBattle, AchieveType.KillEnemy, AchieveType.KillBoss, AchieveType.UnlockWeapon, AchieveType.LevelupWeapon })
        {
            Assert.Equal(1, Player.Instance[type].AchieveCount);
        }
        Assert.Equal(3, Player.Instance.GetUnclamAchieveCount());
    }

    [Fact]
    public void TheRankShowsTwentyRowsAroundThePlayerAndFollowsTheStars()
    {
        Game.MainMenu();
        Game.Click("Rank");
        RankWidget[] rows = Object.FindObjectOfType<ViewRank>().GridRoot.GetComponentsInChildren<RankWidget>();
        Assert.Equal(20, rows.Length);
        // With no stars, the player's own rank, 1000, sits at row index 10, with ranks 990 through
        // 1009 around it and only that row marked.
        Assert.Equal("990", rows[0].Rank.text);
        Assert.Equal("1000", rows[10].Rank.text);
        Assert.True(rows[10].SelfMark.gameObject.activeSelf);
        Assert.False(rows[9].SelfMark.gameObject.activeSelf);
        Assert.Equal("1009", rows[19].Rank.text);
        Assert.False(string.IsNullOrEmpty(rows[0].Name.text));
        float centred = Object.FindObjectOfType<ViewRank>().ClipPanel.transform.localPosition.y;
        Game.Click("ViewRank/AnimRoot/Close");

        // 34 levels at three stars each give a score of 102, which puts the player at rank 1. The
        // list can no longer centre on the player, so it starts at the top with ranks 1 to 20, and
        // the panel's scroll position differs from the centred one.
        for (int level = 1; level <= 34; level++)
        {
            Player.Instance.SetLevelStars(level, 3);
        }
        Game.Click("Rank");
        // These rows were captured before the view was closed, so these asserts hold only if the
        // reopened view reuses the same twenty widgets.
        Assert.Equal("1", rows[0].Rank.text);
        Assert.True(rows[0].SelfMark.gameObject.activeSelf);
        Assert.Equal("102", rows[0].Score.text);
        Assert.Equal("20", rows[19].Rank.text);
        Assert.NotEqual(centred, Object.FindObjectOfType<ViewRank>().ClipPanel.transform.localPosition.y);
        Assert.Empty(Host.Errors);
    }
}
