/*
 * Plays a new player through the tutorial's nodes with the test host and checks what each node
 * shows, pauses and records: the tutorial level's swipe hints and air-strike lesson, the menu's
 * level-up and level-select guidance, and the VIP dog range. NewPlayerInTheTutorialLevel takes a
 * fresh save through Continue and past the gift into M_001. Swipe waits out the hint delay before
 * a drag so the drag counts. The last two tests build SpriteAnimation and DummyGuide objects by
 * hand, keeping them inactive until every field is set, then step time to check their timing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// The newbie tutorial: the tutorial level's shooting and air-strike nodes, the menu's level-select
/// nodes, the VIP dog node, and the pause-able sprite animations and the dummy guide.
public class TutorialTests
{
    /// A new player's start: Continue, the newbie gift closed, the tutorial level's start trailer skipped.
    static void NewPlayerInTheTutorialLevel(string save)
    {
        Game.FirstScene(save);
        Game.Click("ContinueButton");
        // Back closes the gift without taking it. Ten frames let the level load before its start
        // trailer is skipped.
        Game.Click("WidgetGiftNewbie/Back");
        Host.Frames(10);
        Game.SkipTrailer();
    }

    static void Swipe(float dx, float dy)
    {
        // Two seconds pass first, because touches before the hint's two seconds are ignored. The
        // drag then starts at screen point 600, 300.
        Host.Seconds(2);
        Host.Touch(600, 300, dx, dy);
        Host.Release();
        Host.Frames(2);
    }

    [Fact]
    public void TheTutorialLevelTeachesAimingThenTheAirStrikeAndIsNotRepeated()
    {
        string save = Game.NewSaveFolder();
        NewPlayerInTheTutorialLevel(save);
        Assert.Equal("M_001", Application.loadedLevelName);
        // The air-strike button stays hidden until its lesson, and the horizontal hint appears
        // after 1.1 s.
        Assert.False(Game.Shows("AoeButton"));
        Host.Seconds(1.1f);
        Assert.True(Game.Shows("HorizontalSlide"));
        // A touch before the hint's two seconds does not count.
        Host.Touch(600, 300);
        Host.Release();
        Assert.True(Game.Shows("HorizontalSlide"));
        // A horizontal drag moves on to the vertical hint. A vertical drag ends it and records
        // node 100 at 2.
        Swipe(40, 0);
        Assert.True(Game.Shows("VerticalSlide"));
        Swipe(0, 40);
        Assert.False(Game.Shows("VerticalSlide"));
        Assert.True(Player.Instance.tutorialNodeIsFinish(100, 2));

        // Three waves cleared; two seconds after the fourth is out the air strike is taught.
        EnemyController enemies = EnemyController.Instance;
        while (!enemies.GroundEnemySet.Any(e => e.Wave == 4))
        {
            // Each pass kills the ground enemies with heavy damage and gives the next wave fifteen
            // frames to spawn. It repeats until a wave-4 enemy exists.
            enemies.KillGroundEnemy(Vector3.zero, 1000f, false);
            Host.Frames(15);
        }
        // Eight seconds on, the lesson has paused the game, shown the button over a black cover,
        // and lifted the first AOE widget to depth 30. Node 500 is recorded as the lesson shows,
        // before any tap.
        Host.Seconds(8f);
        Assert.True(GameTimer.Instance.Pause);
        Assert.True(Game.Shows("AoeButton"));
        Assert.True(Game.Shows("TutorialBlackSprite/Black"));
        Assert.Equal("Air strike", Game.Text("LabelText"));
        Assert.Equal(30, UIBattleManager.Instance.AoeWidgets[0].depth);
        Assert.True(Player.Instance.tutorialNodeIsFinish(500, 1));
        // The finger presses and lifts, and the rings show one, two, three in turn.
        var seen = new HashSet<string>();
        for (int i = 0; i < 60; i++)
        {
            Host.Frames(1);
            // Over sixty frames, each frame adds the finger sprite name and the count of visible
            // rings. The set must end up holding both finger frames and every count from one to
            // three.
            seen.Add(GameObject.Find("TransformClickFinger").GetComponent<UISprite>().spriteName);
            seen.Add("rings " + Enumerable.Range(1, 3).Count(r => Game.Shows("GameObjectRing" + r)));
        }
        Assert.Superset(new HashSet<string> { "Finger1", "Finger2", "rings 1", "rings 2", "rings 3" }, seen);
        // Five seconds later the tip text shows. Tapping the collider unpauses the game, hides the
        // cover, finger and rings, returns the widget to depth 0, and leaves the AOE count reading
        // 2.
        Host.Seconds(5);
        Assert.Equal("Tap here to call an air strike!", Game.Text("LabelTip"));
        Game.Click("tutorialButtonCollider");
        Assert.False(GameTimer.Instance.Pause);
        Assert.False(Game.Shows("TutorialBlackSprite/Black"));
        Assert.False(Game.Shows("TransformClickFinger") || Game.Shows("GameObjectRing1"));
        Assert.Equal(0, UIBattleManager.Instance.AoeWidgets[0].depth);
        Assert.Equal(2, (int)Player.Instance.Aoe);
        Assert.Empty(Host.Errors);

        // The next start goes to the main menu.
        Game.FirstScene(save);
        Game.Click("ContinueButton");
        Host.Frames(3);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void AfterTheTutorialLevelTheMenuOpensLevelUpThenPointsAtTheNextLevelAndTheBattleButton()
    {
        Game.FirstScene();
        // Gift finished, both tutorial-level nodes done, and level 1 at three stars with level 2
        // current: this reproduces the state after the tutorial level.
        Player.Instance.showNewbieGiftFinish();
        Player.Instance.updateTutorialData(100, 2);
        Player.Instance.updateTutorialData(500, 1);
        Player.Instance.SetLevelStars(1, 3);
        SceneLoader.Instance.CurrentLevel = 2;
        SceneLoader.Instance.GotoMainMenu(true);
        Host.Frames(3);
        // The main view, not the level select, for the level-up node.
        Assert.True(Game.Shows("HorizontalSlide"));
        Swipe(40, 0);
        // After the swipe, the ExpandRoot Collapse control shows.
        Assert.True(Game.Shows("ExpandRoot/Collapse"));

        // Battle opens level select under a black cover, with Level2 lifted to depth 30 above it.
        Game.Click("BtnBattle");
        Host.Frames(2);
        Assert.True(Game.Shows("ViewLevelSelect/AnimRoot/TutorialBlackSprite/Black"));
        Assert.Equal(30, GameObject.Find("Level2").GetComponent<UIWidget>().depth);
        Host.Seconds(5);
        Assert.Equal("Pick the next level.", Game.Text("LabelTip"));
        // The first tap returns Level2 to depth 0, changes the label to Go and hides Back. The
        // second tap starts level 2 in M_001 and records node 300 at 2.
        Game.Click("tutorialButtonCollider");
        Assert.Equal(0, GameObject.Find("Level2").GetComponent<UIWidget>().depth);
        Assert.Equal("Go", Game.Text("LabelText"));
        Assert.False(Game.Shows("AnimRoot/Back"));
        Game.Click("tutorialButtonCollider");
        Host.Frames(8);
        Assert.Equal(2, SceneLoader.Instance.CurrentLevel);
        Assert.Equal("M_001", Application.loadedLevelName);
        Assert.True(Player.Instance.tutorialNodeIsFinish(300, 2));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheVipDogNodeShowsTheRangePausedAndEndsFourSecondsAfterItsButton()
    {
        Game.FirstScene();
        // With both tutorial-level nodes done plus VIP, level 2's battle runs the dog node. That
        // node pauses the game and records 400 at 1 as it shows.
        Player.Instance.updateTutorialData(100, 2);
        Player.Instance.updateTutorialData(500, 1);
        Player.Instance.BuyVip();
        SceneLoader.Instance.PrepareBattle(2, Difficulties.Normal, false);
        Host.Frames(8);
        Assert.True(GameTimer.Instance.Pause);
        Assert.True(Player.Instance.tutorialNodeIsFinish(400, 1));
        // The range under the dog point blinks its renderer, so the enabled state differs after
        // 0.55 s.
        GameObject range = RouteWayPoint.Instance.DogTutorailPt.Find("radius(Clone)").gameObject;
        MeshRenderer mesh = range.GetComponent<MeshRenderer>();
        bool shown = mesh.enabled;
        Host.Seconds(0.55f);
        Assert.NotEqual(shown, mesh.enabled);
        // OK resumes the game and hides itself. The range is destroyed between 3.9 s and 4.1 s
        // later, and no tutorial data stays current.
        Game.Click("DogTutorialOk");
        Assert.False(GameTimer.Instance.Pause);
        Assert.False(Game.Shows("DogTutorialOk"));
        Host.Seconds(3.9f);
        // Asserting on the GameObject uses Unity's bool conversion, which turns false once the
        // object is destroyed.
        Assert.True(range);
        Host.Seconds(0.2f);
        Assert.False(range);
        Assert.Null(NewbieTutorialManager.Instance.CurrentData);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SpriteAnimationWaitsPlaysAndHidesInTurnAndStandsStillWhilePausedUnlessItIgnoresTimeScale()
    {
        Game.FirstScene();
        var root = new GameObject("Anim");
        // The root stays inactive until both SpriteInfo entries are in spriteList, so
        // SpriteAnimation starts with them in place.
        root.SetActive(false);
        UISprite game = new GameObject("Game").AddComponent<UISprite>();
        UISprite real = new GameObject("Real").AddComponent<UISprite>();
        game.transform.parent = root.transform;
        real.transform.parent = root.transform;
        var anim = root.AddComponent<SpriteAnimation>();
        foreach (UISprite sprite in new[] { game, real })
        {
            // Each entry waits 0.5 s hidden, ping-pongs a 1 s position clip toward y 10, then
            // waits 0.5 s hidden again. Only Real ignores time scale.
            var info = new SpriteInfo { Target = sprite, style = UIPauseAbleTweener.Style.PingPong, waitTimeForBefore = 0.5f, durationTime = 1f, waitTimeForAfter = 0.5f, hideOnWait = true, isgnoreTimeScale = sprite == real };
            info.clipList[0].type = AnimType.Position;
            info.clipList[0].toV3 = new Vector3(0, 10, 0);
            anim.spriteList.Add(info);
        }
        root.SetActive(true);
        Assert.False(game.gameObject.activeSelf);
        Host.Seconds(0.8f);
        Assert.True(game.gameObject.activeSelf);
        // A quarter of the way there and back: 0.25 s into a 0.5 s leg.
        Assert.InRange(game.transform.localPosition.y, 4f, 6f);
        // Pausing freezes Game's position for a second of host time. Real ignores the pause: at
        // 1.8 s it is past its 0.5 s wait and 1 s play, inside its hidden after-wait.
        GameTimer.Instance.OnPause();
        Vector3 at = game.transform.localPosition;
        Host.Seconds(1f);
        Assert.Equal(at, game.transform.localPosition);
        Assert.False(real.gameObject.activeSelf);
        GameTimer.Instance.OnResume();
        // Game paused 0.3 s into its play, so it needs 0.7 s more. After 0.8 s it is 0.1 s into
        // its hidden after-wait.
        Host.Seconds(0.8f);
        Assert.False(game.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheDummyGuideBobsItsArrowAndBlinksItsModelsForThreeSecondsThenRestoresThem()
    {
        Game.FirstScene();
        var root = new GameObject("Guide");
        root.SetActive(false);
        var arrow = new GameObject("Arrow");
        arrow.transform.parent = root.transform;
        var model = new GameObject("Dummy");
        model.transform.parent = root.transform;
        // The model's own shader and a green colour are kept so the test can check both come back.
        Material material = model.AddComponent<MeshRenderer>().material;
        Shader shader = material.shader;
        material.SetColor("_Color", Color.green);
        PingPongBase blink = model.AddComponent<PingPongBase>();
        var guide = root.AddComponent<DummyGuide>();
        guide.GuideSprit = arrow.transform;
        guide.ModelList = new System.Collections.Generic.List<ModelPaire> { new ModelPaire { MainModel = model, GuideShader = Shader.Find("Guide") } };
        root.SetActive(true);
        // On activation the guide swaps in the Guide shader and sets the colour to red.
        Assert.Equal(Shader.Find("Guide"), material.shader);
        Assert.Equal(Color.red, material.GetColor("_Color"));
        Host.Seconds(0.25f);
        // A quarter second in, the arrow has risen into the checked range and the colour has moved
        // off red.
        Assert.InRange(arrow.transform.localPosition.y, 0.1f, 0.15f);
        Assert.NotEqual(Color.red, material.GetColor("_Color"));
        // Once three more seconds pass, the shader and green return, the blink component is
        // disabled and the arrow is hidden.
        Host.Seconds(3f);
        Assert.Equal(shader, material.shader);
        Assert.Equal(Color.green, material.GetColor("_Color"));
        Assert.False(blink.enabled);
        Assert.False(arrow.activeSelf);
        Assert.Empty(Host.Errors);
    }
}
