using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the console host does, with a PlayerPrefs file of its own, and drives it
public static class Game
{
    // A new process: no objects, empty statics and a fresh PlayerPrefs file, seeded as given
    public static void Reset(Action seed = null)
    {
        string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tests-playerprefs-" + Environment.ProcessId + ".txt");
        System.IO.File.Delete(file);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
        PlayerLoop.Restart();
        seed?.Invoke();
        PlayerPrefs.Save();
        Utilities.currentGameMode = Utilities.currentGameLetter = Utilities.currentGameNumber = string.Empty;
        Steamworks.SteamUserStats.achievements.Clear();
        AudioSource.started.Clear();
    }

    public static string Start(Action seed = null)
    {
        Reset(seed);
        return Host.Start();
    }

    public static string Run(params string[] commands) { return string.Concat(commands.Select(Host.Run)); }

    // The last screen that the commands printed
    public static string Last(params string[] commands) { return commands.Select(Host.Run).ToArray().Last(); }

    public static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Host.step); i++)
            PlayerLoop.RunFrame(Host.step);
    }

    // Progress string with the given levels set
    public static string Levels(params int[] set) { return new string(Enumerable.Range(0, 192).Select(i => set.Contains(i) ? '1' : '0').ToArray()); }
    public static int[] Range(int from, int count) { return Enumerable.Range(from, count).ToArray(); }

    public static void Progress(string access, string clear)
    {
        PlayerPrefs.SetString("levelAccess", access);
        PlayerPrefs.SetString("levelClear", clear);
    }

    // Loads a scene as Bootstrapper does once its fade-out ends, for the level and result given
    public static T Load<T>(string scene, string mode, string letter, string number, bool won = false) where T : UnityEngine.Object
    {
        Utilities.currentGameMode = mode;
        Utilities.currentGameLetter = letter;
        Utilities.currentGameNumber = number;
        Utilities.gameWon = won;
        Application.LoadLevel(scene);
        PlayerLoop.RunFrame(Host.step);
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public static Vector2[] Path(BoardScene board) { return board.path.Select(p => p.GetComponent<PathObject>().position).ToArray(); }
}
