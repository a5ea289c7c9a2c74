using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules that the jobs rest on
public class RuleTests
{
    [Fact]
    public void TryDrawLineRefusesBadStartsGapsTakenTilesAndBringsInTheTeleportTwin()
    {
        Game.Start();
        // B O O O . . / . . . T . . / . . . . . . / . O O O O T
        BoardScene board = Game.Load<BoardScene>("Board", "normal", "A", "4");
        Game.Run("tile 3 1");
        Assert.Empty(board.path);
        Game.Run("tile 1 0", "drag 0 0", "drag 3 0");
        Assert.Equal(new[] { new Vector2(1, 0) }, Game.Path(board));
        Game.Run("drag 2 0", "drag 1 0", "drag 3 0", "drag 3 1");
        Assert.Equal(new[] { new Vector2(1, 0), new Vector2(2, 0), new Vector2(3, 0), new Vector2(3, 1), new Vector2(5, 3) }, Game.Path(board));
        Game.Run("drag 4 3");
        Assert.Equal(new Vector2(4, 3), Game.Path(board).Last());
    }

    [Fact]
    public void TryDrawLineTakesADoubleUseTileTwiceButNeverStraightBack()
    {
        Game.Start();
        // . O O . . . / B D O . . . / . O . . . . / . O O O O .
        BoardScene board = Game.Load<BoardScene>("Board", "normal", "A", "6");
        Game.Run("tile 0 1", "drag 1 1", "drag 2 1", "drag 1 1");
        Assert.Equal(3, board.path.Count);
        Game.Run("drag 2 0", "drag 1 0", "drag 1 1", "drag 1 2", "drag 1 1");
        Assert.Equal(7, board.path.Count);
        Assert.Equal(2, Game.Path(board).Count(p => p == new Vector2(1, 1)));
        Assert.Contains("== BoardResult ==", Game.Last("drag 1 3", "drag 2 3", "drag 3 3", "drag 4 3"));
    }

    [Fact]
    public void GetBoardReadsEachGroupsSizeWithBlanksAndTurnsItInTimeMode()
    {
        Game.Start();
        int[,] sizes = { { 4, 6 }, { 6, 6 }, { 6, 8 }, { 8, 10 }, { 8, 12 }, { 10, 14 }, { 10, 16 }, { 12, 18 } };
        for (int group = 0; group < 8; group++)
        {
            string[,] board = Game.Load<BoardScene>("Board", "normal", ((char)('A' + group)).ToString(), "12").board;
            Assert.Equal(sizes[group, 0], board.GetLength(0));
            Assert.Equal(sizes[group, 1], board.GetLength(1));
        }
        string[,] normal = Game.Load<BoardScene>("Board", "normal", "B", "6").board;
        Assert.Equal("blu", normal[1, 0]);
        Assert.Equal("dou", normal[1, 1]);
        Assert.Equal("   ", normal[0, 0]);
        BoardScene time = Game.Load<BoardScene>("Board", "time", "B", "6");
        Assert.Equal("J-6-time", time.levelTitle.GetComponent<Text>().text);
        for (int j = 0; j < 6; j++)
            for (int i = 0; i < 6; i++)
                Assert.Equal(normal[5 - j, 5 - i], time.board[j, i]);
    }

    [Fact]
    public void ResultOpensTheNextLevelOnAFirstClearOnlyAndNothingPastTheLast()
    {
        Game.Start();
        BoardResultScene result = Game.Load<BoardResultScene>("BoardResult", "normal", "A", "1", true);
        Assert.True(result.newPuzzleText.activeSelf);
        Assert.True(result.newPuzzleButton.GetComponent<Button>().interactable);
        Assert.Equal(Game.Levels(0, 1, 96), PlayerPrefs.GetString("levelAccess"));
        PlayerPrefs.SetString("levelAccess", Game.Levels(0, 96));
        result = Game.Load<BoardResultScene>("BoardResult", "normal", "A", "1", true);
        Assert.False(result.newPuzzleText.activeSelf);
        Assert.Equal(Game.Levels(0, 96), PlayerPrefs.GetString("levelAccess"));
        result = Game.Load<BoardResultScene>("BoardResult", "time", "P", "12", true);
        Assert.True(result.newPuzzleText.activeSelf);
        Assert.False(result.newPuzzleButton.GetComponent<Button>().interactable);
        Assert.Equal(Game.Levels(0, 96), PlayerPrefs.GetString("levelAccess"));
        Assert.Equal(Game.Levels(0, 191), PlayerPrefs.GetString("levelClear"));
    }

    [Fact]
    public void EveryEighthClearOfAModeOpensItsNextLockedGroup()
    {
        Game.Start(() => Game.Progress(Game.Levels(0, 96), Game.Levels(1, 2, 3, 4, 5, 6, 97, 98, 99, 100, 101, 102, 103)));
        BoardResultScene result = Game.Load<BoardResultScene>("BoardResult", "normal", "A", "1", true);
        Assert.False(result.newPuzzleGroupText.activeSelf);
        result = Game.Load<BoardResultScene>("BoardResult", "time", "I", "1", true);
        Assert.True(result.newPuzzleGroupText.activeSelf);
        Assert.True(Utilities.CanAccessLevelGroup(9));
        Assert.False(Utilities.CanAccessLevelGroup(1));
        result = Game.Load<BoardResultScene>("BoardResult", "normal", "A", "8", true);
        Assert.True(result.newPuzzleGroupText.activeSelf);
        Assert.True(Utilities.CanAccessLevelGroup(1));
        Assert.False(Utilities.CanAccessLevelGroup(10));
    }

    [Fact]
    public void ATimeIsKeptOnlyWhenItIsBetter()
    {
        Game.Start();
        float[] remaining = { 6, 5, 7 };
        bool[] shown = { true, false, true };
        float[] kept = { 4, 4, 3 };
        for (int i = 0; i < 3; i++)
        {
            Utilities.levelTime = 10;
            Utilities.levelTimeRemain = remaining[i];
            BoardResultScene result = Game.Load<BoardResultScene>("BoardResult", "time", "I", "1", true);
            Assert.Equal(shown[i], result.newBestTimeText.activeSelf);
            Assert.Equal(kept[i], Utilities.GetLevelTime(96));
        }
    }

    [Fact]
    public void AchievementsCountClearsInEachModeAndTheTotalTime()
    {
        Game.Start();
        var cases = new (int normal, int time, float seconds, string[] ids)[]
        {
            (10, 25, 0, new[] { "NEW_ACHIEVEMENT_1_0", "NEW_ACHIEVEMENT_1_5" }),
            (25, 10, 0, new[] { "NEW_ACHIEVEMENT_1_1", "NEW_ACHIEVEMENT_1_4" }),
            (50, 96, 10, new[] { "NEW_ACHIEVEMENT_1_2", "NEW_ACHIEVEMENT_1_7" }),
            (96, 50, 9, new[] { "NEW_ACHIEVEMENT_1_3", "NEW_ACHIEVEMENT_1_6", "NEW_ACHIEVEMENT_1_8" }),
            (11, 0, 0, new string[0]),
        };
        foreach (var c in cases)
        {
            Steamworks.SteamUserStats.achievements.Clear();
            PlayerPrefs.SetString("levelClear", Game.Levels(Game.Range(0, c.normal).Concat(Game.Range(96, c.time)).ToArray()));
            for (int i = 96; i < 192; i++)
                PlayerPrefs.SetFloat("level-" + i, c.seconds);
            Game.Load<BoardResultScene>("BoardResult", "normal", "A", "1", false);
            Assert.Equal(c.ids, Steamworks.SteamUserStats.achievements);
        }
    }

    [Fact]
    public void NotificationsReachReceiversWithAndWithoutAParameterButNotADestroyedScene()
    {
        Game.Start();
        BoardScene old = Game.Load<BoardScene>("Board", "normal", "A", "1");
        BoardScene board = Game.Load<BoardScene>("Board", "normal", "A", "1");
        NotificationCenter.Default().PostNotification(null, "OnTileClick", board.tiles.First(t => t.GetComponent<TileObject>().position == new Vector2(1, 0)));
        Assert.Single(board.path);
        Assert.Empty(old.path);
        NotificationCenter.Default().PostNotification(board, "OnLoadSettingsScene");
        Game.Frames(0.6f);
        Assert.Equal("Settings", Application.loadedLevelName);
    }

    [Fact]
    public void ChangeSceneLoadsOnlyOnceTheFadeOutIsComplete()
    {
        Game.Start();
        GameObject.Find("ButtonSettings").GetComponent<Button>().onClick.Invoke();
        Game.Frames(0.44f);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.InRange(GameObject.Find("SceneChangePanel").GetComponent<Image>().color.a, 0.8f, 0.95f);
        Game.Frames(0.1f);
        Assert.Equal("Settings", Application.loadedLevelName);
        Game.Run("click ButtonExit", "click ButtonNormalMode");
        GameObject.Find("ButtonA").GetComponent<Button>().onClick.Invoke();
        Game.Frames(0.1f);
        GameObject.Find("ButtonB").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("BoardSelection", Application.loadedLevelName);
        Game.Frames(0.6f);
        Assert.Equal("BoardSelection", Application.loadedLevelName);
        Assert.False(GameObject.Find("ButtonB").GetComponent<Button>().interactable);
    }
}
