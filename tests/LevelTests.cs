/*
 * Tests the level select against the running engine through the Game helpers. Each test sets up a
 * player (tutorial nodes, stars per level, coins), opens the menu on the level select, clicks
 * named objects, advances frames, and then checks view fields, shown objects and the loaded scene.
 * AfterBattle is the shared way in. Slide turns a page and waits for it to settle, and Dot reads a
 * page indicator. Every test asserts that Host.Errors is empty, so any error the game logs fails
 * it.
 */
using AutoGenerator;
using UnityEngine;
using Xunit;

/// The level select: pages, level buttons and stars, the locked-chapter dialogue, auto aim, the way into battle.
public class LevelTests
{
    /// The main menu as a won battle leaves a player past the tutorials: the level select on that level;
    /// stars[i] won on level i + 1.
    static ViewLevelSelect AfterBattle(int level, params int[] stars)
    {
        // FirstScene starts a fresh engine on a new save folder. Four tutorial nodes are then
        // marked done so that none of their tutorials covers the level select.
        Game.FirstScene();
        Player.Instance.updateTutorialData(100, 2);
        Player.Instance.updateTutorialData(500, 1);
        Player.Instance.updateTutorialData(200, 1);
        Player.Instance.updateTutorialData(300, 2);
        // stars[i] goes to level i + 1: AfterBattle(2, 3, 1) gives level 1 three stars and level 2
        // one star.
        for (int i = 0; i < stars.Length; i++)
        {
            Player.Instance.SetLevelStars(i + 1, stars[i]);
        }
        // CurrentLevel is set before GotoMainMenu(true) so the menu opens straight on the level
        // select at that level. The two frames let the view appear.
        SceneLoader.Instance.CurrentLevel = level;
        SceneLoader.Instance.GotoMainMenu(true);
        Host.Frames(2);
        return UIMainMenuManager.Instance.GetView(ViewType.LevelSelect) as ViewLevelSelect;
    }

    /// <summary>
    /// Dots are named Dot1, Dot2 and so on, one per page. The tests expect SpriteYellowDot on the
    /// current page and SpriteBlueDot on the others.
    /// </summary>
    static string Dot(int page)
    {
        return GameObject.Find("Dot" + page).GetComponent<UISprite>().spriteName;
    }

    /// <summary>
    /// The 16 frames let the page slide finish, so the titles, dots and buttons read after it
    /// belong to the new page.
    /// </summary>
    static void Slide(string button)
    {
        Game.Click(button);
        Host.Frames(16);
    }

    [Fact]
    public void TheBattleButtonEquipsTheShownWeaponAndOpensTheHighestOpenLevel()
    {
        // Pages hold three levels. Levels 1–4 are cleared, so level 5 becomes the selection: page
        // 2 (levels 4–6), slot 2, hence Select2. LevelTitle shows the name of the page's first
        // level, config 4, not level 5.
        Game.FirstScene();
        Player.Instance.updateTutorialData(100, 2);
        Player.Instance.updateTutorialData(500, 1);
        Player.Instance.showNewbieGiftFinish();
        for (int level = 1; level <= 4; level++)
        {
            Player.Instance.SetLevelStars(level, 2);
        }
        Game.Click("ContinueButton");
        Host.Frames(2);
        Game.Click("BtnBattle");
        var view = UIMainMenuManager.Instance.GetView(ViewType.LevelSelect) as ViewLevelSelect;
        Assert.True(view.IsVisible());
        Assert.False(UIMainMenuManager.Instance.GetView(ViewType.Main).IsVisible());
        Assert.Equal(WeaponID.RB, Player.Instance.LastEquipedWeapon);
        Assert.Equal(5, view.CurrentLevelSelected);
        Assert.Equal(SceneLoader.GetSceneCfgData(4).Name, view.LevelTitle.text);
        Assert.True(Game.Shows("Select2"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StartGoesThroughLoadingWithTheScenesBackgroundTowardsTheLevelsScene()
    {
        // BattleButton switches to the Loading scene at once, with the progress bar at 0 and auto
        // aim off because it was never chosen.
        AfterBattle(1);
        Game.Click("BattleButton");
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.Equal(1, SceneLoader.Instance.CurrentLevel);
        Assert.False(SceneLoader.Instance.IsAutoAim);
        UILoadingManager loading = UILoadingManager.Instance;
        Assert.Equal(0f, loading.LoadingProgress.value);
        Assert.Empty(Host.Errors);
        // The battle scene loads at the end of the Loading scene's first frame.
        Host.Frames(1);
        // After that frame the loading background is level 1's texture and the level's scene M_001
        // has loaded.
        Assert.Equal("Noe", loading.TextureBg.mainTexture.name);
        Assert.Equal("M_001", SceneLoader.Instance.CurrentCfgData.SceneName);
        Assert.Equal("M_001", Application.loadedLevelName);
    }

    [Fact]
    public void AddCoinOpensTheCoinPacksAndBackReturnsToTheMainView()
    {
        ViewLevelSelect view = AfterBattle(1);
        // The ViewLevelSelect/AnimRoot paths pick the level select's own AddCoin and Back buttons
        // rather than same-named ones in other views.
        Game.Click("ViewLevelSelect/AnimRoot/AddCoin");
        Assert.True(UIMainMenuManager.Instance.GetView(ViewType.CoinRecharge).IsVisible());
        Game.Click("ViewLevelSelect/AnimRoot/Back");
        Assert.False(view.IsVisible());
        Assert.True(UIMainMenuManager.Instance.GetView(ViewType.Main).IsVisible());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PagesSlideByThreeLevelsWithTitlesDotsAndButtonsHiddenAtTheEnds()
    {
        // Page p starts at level 3p − 2: page 1 shows config 1, page 2 shows config 4 with config
        // 5 in its second slot, and page 12 starts at 34.
        ViewLevelSelect view = AfterBattle(1);
        Assert.Equal(SceneLoader.GetSceneCfgData(1).Name, view.LevelTitle.text);
        Assert.False(Game.Shows("BtnLeft"));
        Assert.Equal("SpriteYellowDot", Dot(1));

        Slide("BtnRight");
        Assert.Equal(SceneLoader.GetSceneCfgData(4).Name, view.LevelTitle.text);
        Assert.Equal(SceneLoader.GetSceneCfgData(5).Name, GameObject.Find("Name2").GetComponent<UILabel>().text);
        Assert.Equal("SpriteBlueDot", Dot(1));
        Assert.Equal("SpriteYellowDot", Dot(2));
        Assert.True(Game.Shows("BtnLeft"));
        // Ten more slides reach page 12, the last page, where the right button is hidden.
        for (int page = 2; page < 12; page++)
        {
            Slide("BtnRight");
        }
        Assert.Equal(SceneLoader.GetSceneCfgData(34).Name, view.LevelTitle.text);
        Assert.Equal("SpriteYellowDot", Dot(12));
        Assert.False(Game.Shows("BtnRight"));

        Slide("BtnLeft");
        Assert.Equal(SceneLoader.GetSceneCfgData(31).Name, view.LevelTitle.text);
        Assert.True(Game.Shows("BtnRight"));

        // With 35 levels the last page holds two: its dot shows and the right button reaches it.
        var rows = DatabaseExporter.DataBaseManager.Instance.SceneCfgDataRecords;
        // The table normally has 36 levels, so removing the last row leaves 35.
        var last = rows[rows.Count - 1];
        rows.Remove(last);
        try
        {
            // Show(false, 31) reopens the view on level 31 (page 11), so the next slide builds
            // page 12 from the shortened table. The finally puts the row back because the records
            // list outlives this test.
            view.Show(false, 31);
            Slide("BtnRight");
            Assert.Equal("SpriteYellowDot", Dot(12));
            Assert.False(Game.Shows("BtnRight"));
        }
        finally
        {
            rows.Add(last);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LevelsShowStarsAndLocksAndOnlyOpenLevelsCanBeChosen()
    {
        // Star objects are counted across the page, three per level: Star1–Star3 under level 1 and
        // Star4–Star6 under level 2. Three stars plus one star means Star1–Star4 show, while Star5
        // and level 3's Star7 do not.
        ViewLevelSelect view = AfterBattle(2, 3, 1);
        foreach (string star in new[] { "Star1", "Star2", "Star3", "Star4" })
        {
            Assert.True(Game.Shows(star), star);
        }
        Assert.False(Game.Shows("Star5"));
        Assert.False(Game.Shows("Star7"));
        Assert.False(Game.Shows("Lock3"));
        Assert.True(Game.Shows("Select2"));

        // Level 3 is open because level 2 is cleared, so clicking it moves the selection marker
        // there.
        Game.Click("Level3");
        Assert.Equal(3, view.CurrentLevelSelected);
        Assert.True(Game.Shows("Select3"));
        Assert.False(Game.Shows("Select2"));

        // Level 4 is locked in the open chapter: nothing happens.
        Slide("BtnRight");
        Assert.True(Game.Shows("Lock1"));
        Game.Click("Level1");
        Assert.Equal(3, view.CurrentLevelSelected);
        // A locked level inside the open chapter opens no dialogue. This is the contrast with the
        // locked-chapter test below.
        Assert.False(Game.Shows("ViewTrailer(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ALockedChapterTellsThroughTheDialogueWhichChapterToFinish()
    {
        // Level 13 starts page 5 and is selected. Level2 on that page is level 14, which is in a
        // chapter that is not yet open.
        ViewLevelSelect view = AfterBattle(13);
        Game.Click("Level2");
        Assert.Equal(13, view.CurrentLevelSelected);
        Assert.True(Game.Shows("ViewTrailer(Clone)/NpcAnchor/Npc"));
        Assert.False(Game.Shows("Role"));

        // The first tap shows the whole line, the second closes the panel.
        Game.Click("ViewTrailer(Clone)/Skip");
        // The asserted fragment is only part of the full line, so the check holds once the line is
        // complete.
        Assert.Contains("北欧港口", ViewTrailerManager.Instance.DialogText.text);
        Game.Click("ViewTrailer(Clone)/Skip");
        Assert.False(Game.Shows("ViewTrailer(Clone)"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ATableTrailerShowsItsLinesInOrderWithTheSpeakerAndRunsTheCallbackAtTheEnd()
    {
        AfterBattle(1);
        bool finished = false;
        // checkTrailer pauses GameTimer while the level 1 trailer plays. The 400 frames give the
        // first line time to appear in full.
        TrailerManager.Instance.checkTrailer(1, true, () => finished = true);
        Assert.True(GameTimer.Instance.Pause);
        Host.Frames(400);
        Assert.Equal("Commander, enemies are coming up the road!", ViewTrailerManager.Instance.DialogText.text);
        Assert.True(Game.Shows("Npc"));

        // The first tap moves to the second line and the second tap completes it. The speaker
        // switches from the NPC to a role.
        Game.Click("ViewTrailer(Clone)/Skip");
        Game.Click("ViewTrailer(Clone)/Skip");
        Assert.Equal("Hold the line. Nobody gets through.", ViewTrailerManager.Instance.DialogText.text);
        Assert.True(Game.Shows("RoleList/Role"));
        Assert.False(Game.Shows("Npc"));
        // A tap on the last complete line ends the trailer, runs the callback and unpauses the
        // timer.
        Game.Click("ViewTrailer(Clone)/Skip");
        Assert.True(finished);
        Assert.False(GameTimer.Instance.Pause);

        // Without a trailer for the level the callback runs at once.
        finished = false;
        // Level 2 has no trailer, so the callback runs synchronously inside checkTrailer.
        TrailerManager.Instance.checkTrailer(2, true, () => finished = true);
        Assert.True(finished);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AutoAimNeedsAnItemOr239CoinsAndIsRefusedOnBossLevels()
    {
        // Levels 1–3 get three stars each and level 3 is current. With no auto-aim item, auto aim
        // needs 239 coins, so 238 is refused with the money box.
        ViewLevelSelect view = AfterBattle(3, 3, 3, 3);
        Player.Instance.Coin = 238;
        Game.Click("BtnAutoAim");
        Assert.True(Game.Shows("MsgMoney(Clone)"));
        Assert.False(Game.Shows("UseAutoAimOutline"));
        Game.Click("MsgMoney(Clone)/AnimationRoot/Cancel");

        Player.Instance.Coin = 239;
        Game.Click("BtnAutoAim");
        Assert.True(Game.Shows("UseAutoAimOutline"));
        // After the slide, Level1 is level 4, which the test treats as a boss level. Starting it
        // with auto aim shows a yes/no box, stays on MainMenu and charges nothing.
        Slide("BtnRight");
        Game.Click("Level1");
        Game.Click("BattleButton");
        Assert.True(Game.Shows("MsgYesNo(Clone)"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(239, Player.Instance.Coin);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StartingWithAutoAimUsesAnItemFirstThenCoinsAndAsksForCoinsWhenShort()
    {
        AfterBattle(1);
        // One auto-aim item is used before any coins: the item count drops to 0 and the starting
        // 500 coins stay.
        Player.Instance.AutoAim = 1;
        Game.Click("BtnAutoAim");
        Game.Click("BattleButton");
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.True(SceneLoader.Instance.IsAutoAim);
        Assert.Equal(0, (int)Player.Instance.AutoAim);
        Assert.Equal(500, Player.Instance.Coin);

        // AfterBattle restarts the engine on a new save. Coins are checked when battle starts, not
        // when auto aim is toggled.
        AfterBattle(1);
        Game.Click("BtnAutoAim");
        Player.Instance.Coin = 238;
        Game.Click("BattleButton");
        Assert.True(Game.Shows("MsgMoney(Clone)"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Game.Click("MsgMoney(Clone)/AnimationRoot/Cancel");
        Player.Instance.Coin = 300;
        Game.Click("BattleButton");
        // 300 − 239 = 61.
        Assert.Equal(61, Player.Instance.Coin);
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.Empty(Host.Errors);
    }
}
