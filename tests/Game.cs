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
        UIFirstLoadManager.needLoadResource = true;
        UIFirstLoadManager.canExit = false;
    }
}
