// The console host: does the engine's part for the game and no more. It loads the first scene, runs frames
// at a fixed step, turns typed commands into button presses and mouse presses on tiles, and prints the
// screen as text after each one.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    public const float step = 0.02f;
    private static int achievementsShown;

    public static void Main()
    {
        Console.Write(Start());
        string line;
        while (!Application.quitCalled && (line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0)
                Console.Write(Run(line));
        Application.Quit();
    }

    // Starts the game anew and shows the splash, then the scene it leads to
    public static string Start()
    {
        PlayerLoop.Restart();
        achievementsShown = Steamworks.SteamUserStats.achievements.Count;
        Application.sceneBuilder = Scenes.Build;
        Application.LoadLevel(Scenes.firstScene);
        PlayerLoop.RunFrame(step);
        string splash = Show();
        Settle();
        return splash + Show();
    }

    // Runs one command and shows the screen after it
    public static string Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "click" && words.Length == 2)
        {
            Button button = GameObject.Find(words[1])?.GetComponent<Button>();
            if (button != null && button.interactable)
                button.onClick.Invoke();
            PlayerLoop.RunFrame(step);
        }
        else if (words[0] == "tile" && words.Length == 3)
        {
            Tile(words[1], words[2])?.SendMessage("OnMouseDown");
            PlayerLoop.RunFrame(step);
        }
        else if (words[0] == "drag" && words.Length == 3)
        {
            Input.leftButtonHeld = true;
            Tile(words[1], words[2])?.SendMessage("OnMouseOver");
            PlayerLoop.RunFrame(step);
            Input.leftButtonHeld = false;
        }
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds))
        {
            for (int i = 0; i < Math.Round(seconds / step); i++)
                PlayerLoop.RunFrame(step);
        }
        else
            return "commands: click NAME, tile X Y, drag X Y, wait SECONDS\n";
        Settle();
        return Show();
    }

    // Lets a scene change that has begun run to its end
    private static void Settle()
    {
        for (int i = 0; i < 500 && !Application.quitCalled && (Application.loadedLevelName == Scenes.firstScene || FadeAlpha() > 0); i++)
            PlayerLoop.RunFrame(step);
    }

    private static float FadeAlpha()
    {
        GameObject panel = GameObject.Find("SceneChangePanel");
        return panel == null ? 0 : panel.GetComponent<Image>().color.a;
    }

    // The board tile at column x, row y (row 0 at the top)
    private static TileObject Tile(string x, string y)
    {
        BoardScene board = Object.FindObjectOfType<BoardScene>();
        if (board == null || !int.TryParse(x, out int column) || !int.TryParse(y, out int row))
            return null;
        return TileAt(board, column, row);
    }

    private static TileObject TileAt(BoardScene board, int x, int y)
    {
        return board.tiles.Select(t => t.GetComponent<TileObject>()).FirstOrDefault(t => t.position == new Vector2(x, y));
    }

    // The screen as text
    public static string Show()
    {
        StringBuilder screen = new StringBuilder("== " + Application.loadedLevelName + " ==\n");
        foreach (Transform shown in Object.FindObjectsOfType<Transform>())
        {
            Button button = shown.GetComponent<Button>();
            Text text = shown.GetComponent<Text>();
            Slider slider = shown.GetComponent<Slider>();
            if (button != null)
                screen.Append("[" + shown.name + (button.interactable ? "" : " locked") + "]")
                    .AppendLine(string.Concat(shown.Cast<Transform>().Select(c => c.GetComponent<Text>()).Where(t => t != null && t.gameObject.activeInHierarchy).Select(t => " " + t.text)));
            else if (text != null && shown.parent?.GetComponent<Button>() == null)
                screen.AppendLine(shown.name + ": " + text.text);
            else if (slider != null)
                screen.AppendLine(shown.name + ": " + slider.value.ToString("0.00"));
        }
        BoardScene board = Object.FindObjectOfType<BoardScene>();
        if (board != null && board.board != null)
            for (int y = 0; y < board.board.GetLength(0); y++)
                screen.AppendLine(string.Concat(Enumerable.Range(0, board.board.GetLength(1)).Select(x => Cell(board, x, y))));
        screen.AppendLine("boxes drawn: " + GUI.boxes.Count);
        if (AudioSource.started.Count > 0)
            screen.AppendLine("sounds: " + string.Join(", ", AudioSource.started));
        AudioSource.started.Clear();
        if (Steamworks.SteamUserStats.achievements.Count > achievementsShown)
            screen.AppendLine("achievements: " + string.Join(", ", Steamworks.SteamUserStats.achievements.Skip(achievementsShown)));
        achievementsShown = Steamworks.SteamUserStats.achievements.Count;
        return screen.ToString();
    }

    // What a tile shows: . blank, B blue, O orange, T teleport, D double-use; * marks the path
    private static string Cell(BoardScene board, int x, int y)
    {
        TileObject tile = TileAt(board, x, y);
        if (tile == null)
            return " . ";
        string shows = tile.type == Types.teleport ? "T" : tile.type == Types.doubleUse ? "D" : tile.color == Colors.orange ? "O" : "B";
        return " " + shows + (board.path.Any(p => p.GetComponent<PathObject>().tile == tile.gameObject) ? "*" : " ");
    }
}
