// The example host: starts the game at its first scene and turns commands on standard input into what the
// phone and the Unity player would do (see README).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Entry point&lt;br&gt;
/// </summary>
static class Program
{
    /// <summary>
    /// Main runs until a quit command, the end of standard input, or Host.Exited turning true. Each
    /// nonblank line is echoed after "&gt; " and then dispatched on its first word.
    /// </summary>
    static void Main(string[] args)
    {
        string home = AppContext.BaseDirectory;
        // The first argument, if given, becomes the save path. Otherwise the path is a "save"
        // entry beside the executable.
        string save = args.Length > 0 ? args[0] : Path.Combine(home, "save");
        Host.Start(Path.Combine(home, "Resources"), Path.Combine(home, "Scenes"), save);
        Host.LoadScene("FirstLoad");
        // One frame runs after loading, before any command is read.
        Host.Frames(1);
        string line;
        while (!Host.Exited && (line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so runs of spaces act as one. A blank line gives no words
            // and is skipped.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "frames":
                    Host.Frames(int.Parse(words[1]));
                    break;
                case "wait":
                    // The invariant culture makes "0.5" parse with a dot whatever the system
                    // locale is.
                    Host.Seconds(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    // Substring(6) skips "click " in the trimmed line, so the name keeps inner
                    // spaces: "click Start Button" gives "Start Button".
                    if (!Host.Click(line.Trim().Substring(6)))
                    {
                        Console.WriteLine("nothing active named " + line.Trim().Substring(6));
                    }
                    Host.Frames(1);
                    break;
                case "touch":
                    // Every word after "touch" is parsed. Two numbers pass only x and y. Four pass
                    // all four, as in "touch 10 20 3 4". With exactly three numbers, the third is
                    // ignored because of the v.Length > 3 test.
                    float[] v = Array.ConvertAll(words[1..], w => float.Parse(w, CultureInfo.InvariantCulture));
                    Host.Touch(v[0], v[1], v.Length > 3 ? v[2] : 0f, v.Length > 3 ? v[3] : 0f);
                    Host.Frames(1);
                    break;
                case "release":
                    Host.Release();
                    Host.Frames(1);
                    break;
                case "key":
                    // The word must match a KeyCode member name exactly, for example "Space".
                    Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    Host.Frames(1);
                    break;
                case "pause":
                    Host.Pause(true);
                    break;
                case "resume":
                    Host.Pause(false);
                    break;
                case "screen":
                    Console.Write(Host.Screen());
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("unknown command " + words[0]);
                    break;
            }
        }
    }
}
