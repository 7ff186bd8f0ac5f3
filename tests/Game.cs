using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Starts the game's engine the way the example host does, with a save folder of the test's own.
static class Game
{
    public static string Home
    {
        get { return AppContext.BaseDirectory; }
    }

    /// The first scene, loaded and run until its menu buttons show.
    public static UIFirstLoadManager FirstScene(string saveFolder = null)
    {
        Start(saveFolder);
        Host.LoadScene("FirstLoad");
        Host.Frames(12);
        return UnityEngine.Object.FindObjectOfType<UIFirstLoadManager>();
    }

    /// The main menu of a player past the first tutorials (and, when asked, the main menu's own),
    /// reached through Continue, with the start's VIP offer closed.
    public static ViewMain MainMenu(string saveFolder = null, bool menuTutorialDone = true)
    {
        FirstScene(saveFolder);
        Player.Instance.showNewbieGiftFinish();
        Player.Instance.updateTutorialData(100, 2);
        Player.Instance.updateTutorialData(500, 1);
        if (menuTutorialDone)
        {
            Player.Instance.updateTutorialData(200, 1);
        }
        Click("ContinueButton");
        Host.Frames(3);
        Click("WidgetGiftVip/Back");
        return UIMainMenuManager.Instance.GetView(ViewType.Main) as ViewMain;
    }

    /// A player past the first tutorials (and, when asked, a VIP past the dog's), in the level's
    /// battle, its start trailer skipped.
    public static void Battle(int level, bool vip = false, bool autoAim = false)
    {
        FirstScene();
        Player.Instance.updateTutorialData(100, 2);
        Player.Instance.updateTutorialData(500, 1);
        if (vip)
        {
            Player.Instance.BuyVip();
            Player.Instance.updateTutorialData(400, 1);
        }
        SceneLoader.Instance.PrepareBattle(level, Difficulties.Normal, autoAim);
        Host.Frames(6);
        Assert.Equal(SceneLoader.Instance.CurrentCfgData.SceneName, Application.loadedLevelName);
        SkipTrailer();
    }

    public static void SkipTrailer()
    {
        while (ViewTrailerManager.ShowViewTrailer)
        {
            Click("Skip");
        }
    }

    /// Clicks an active object by name or path; it must be there.
    public static void Click(string name)
    {
        Assert.True(Host.Click(name), name + " is not on the screen");
        Host.Frames(1);
    }

    public static bool Shows(string name)
    {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.name == name || Host.Path(t).EndsWith("/" + name))
            {
                return true;
            }
        }
        return false;
    }

    /// What the game printed (Debug.Log, the Android stand-in) while the action ran.
    public static string Output(Action action)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// The text of an active label, by name or path end.
    public static string Text(string name)
    {
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            if (label.gameObject.activeInHierarchy && (label.name == name || Host.Path(label.transform).EndsWith("/" + name)))
            {
                return label.text;
            }
        }
        return null;
    }

    /// The repository's root, for the table files.
    public static string Root
    {
        get { return Path.GetFullPath(Path.Combine(Home, "..", "..", "..", "..")); }
    }

    public static string NewSaveFolder()
    {
        return Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
    }

    /// A new start of the program: the engine, and what a new process would not remember.
    public static void Start(string saveFolder = null)
    {
        Host.Start(Path.Combine(Home, "Resources"), Path.Combine(Home, "Scenes"), saveFolder ?? NewSaveFolder());
        foreach (Type type in typeof(Player).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition)
            {
                continue;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // The singletons.
                if (!field.IsLiteral && !field.IsInitOnly && field.FieldType.IsAssignableFrom(type) && field.FieldType != typeof(object))
                {
                    field.SetValue(null, null);
                }
            }
        }
        ResourceRecycler.UiPrefabDictionary.Clear();
        UIFirstLoadManager.needLoadResource = true;
        UIFirstLoadManager.canExit = false;
        // A test that ended in a trailer leaves this static flag set.
        typeof(ViewTrailerManager).GetField("showViewTrailer", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
    }
}
