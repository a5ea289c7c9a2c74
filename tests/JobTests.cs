/*
 * Each job of the game is checked end to end: a test starts a fresh game with Game.Start,
 * optionally seeding PlayerPrefs first, then sends the same text commands the console host takes
 * ("click", "tile", "drag", "wait"). It asserts on the screen text that Game.Last returns and on
 * PlayerPrefs, Utilities statics, the Steam achievement list and AudioSource.started. Tests run
 * one at a time because they share static state. Within a test the order of commands matters,
 * since each one continues from the scene the previous one left.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each job of the game, played as the console host plays it
public class JobTests
{
    /// <summary>
    /// Clears A-1, whose top row prints as " .  B  O  O  O  . ": start on the blue tile at (1,0)
    /// and drag right over the three oranges at x 2, 3 and 4.
    /// </summary>
    const string WinA1 = "tile 1 0|drag 2 0|drag 3 0|drag 4 0";

    /// <summary>
    /// Splits every argument at '|', so whole plans and single commands can be mixed;
    /// Commands("click ButtonNormalMode|click ButtonA|click ButtonA", WinA1) gives seven commands.
    /// </summary>
    static string[] Commands(params string[] lines) { return lines.SelectMany(l => l.Split('|')).ToArray(); }

    [Fact]
    public void StartSeedsProgressPlaysMusicAndFadesFromTheSplashToTheMenu()
    {
        // Game.Reset alone starts nothing, so the scene builder is set and the first scene is
        // loaded by hand, and the frames below are counted from the splash onward.
        Game.Reset();
        Application.sceneBuilder = Scenes.Build;
        Application.LoadLevel(Scenes.firstScene);
        Game.Frames(1.9f);
        // On a fresh file, after 1.9 s the first level of each mode is open: '1' at indexes 0 and
        // 96 of the 192-character string. Nothing is cleared yet.
        Assert.Equal(Game.Levels(0, 96), PlayerPrefs.GetString("levelAccess"));
        Assert.Equal(Game.Levels(), PlayerPrefs.GetString("levelClear"));
        Assert.StartsWith("soundtrack", AudioSource.started[0]);
        // At 2.4 s the splash is still showing and by 2.6 s the menu is, so the scene change falls
        // between the two.
        Game.Frames(0.5f);
        Assert.Equal("Splash", Application.loadedLevelName);
        Game.Frames(0.2f);
        Assert.Equal("Menu", Application.loadedLevelName);
        Game.Frames(0.5f);
        // Half a second after the menu loads, the fade panel is fully transparent again.
        Assert.Equal(0, GameObject.Find("SceneChangePanel").GetComponent<Image>().color.a);
    }

    [Fact]
    public void MenuOpensEachModeSettingsAndExitsWithClicks()
    {
        Assert.Contains("== Menu ==", Game.Start());
        string normal = Game.Last("click ButtonNormalMode");
        Assert.Contains("[ButtonA] A 0/12", normal);
        Assert.Contains("sounds: changed", normal);
        Game.Run("click ButtonBack");
        Assert.Contains("[ButtonA] I 0/12", Game.Last("click ButtonTimeMode"));
        Game.Run("click ButtonBack");
        Assert.Contains("== Settings ==", Game.Last("click ButtonSettings"));
        // The first Exit leaves Settings for the menu and the second quits the application.
        Game.Run("click ButtonExit", "click ButtonExit");
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void SettingsToggleMusicSoundsAndBackgroundAndKeepThemAfterARestart()
    {
        Game.Start();
        AudioSource music = GameObject.Find("Bootstrapper").GetComponent<AudioSource>();
        string settings = Game.Last("click ButtonSettings");
        Assert.Contains("[ButtonMusic] music: on", settings);
        Assert.Contains("[ButtonSound] sounds: on", settings);
        Assert.Contains("[ButtonBackground] Background: Light", settings);
        Assert.True(music.isPlaying);
        Assert.Contains("music: off", Game.Last("click ButtonMusic"));
        Assert.False(music.isPlaying);
        Game.Run("click ButtonMusic");
        Assert.True(music.isPlaying);
        // Music, sounds and background are switched to off, off and Dark. Host.Start without
        // Game.Reset keeps the PlayerPrefs file, so the checks below see the saved settings as
        // they would after a restart.
        Game.Run("click ButtonMusic", "click ButtonSound", "click ButtonBackground");
        Host.Start();
        settings = Game.Last("click ButtonSettings");
        Assert.Contains("[ButtonMusic] music: off", settings);
        Assert.Contains("[ButtonSound] sounds: off", settings);
        Assert.Contains("[ButtonBackground] Background: Dark", settings);
        Assert.Contains("== Menu ==", Game.Last("click ButtonExit"));
    }

    [Fact]
    public void GroupSelectionShowsEightGroupsWithProgressAndLocks()
    {
        // Open levels are 0 (A-1), 12 (B-1) and 96 (I-1), and clears are 0 to 16. That fills group
        // A (CLEAR!) and gives B 5 of its levels 12 to 23, while H (84 to 95) has nothing open and
        // is locked.
        Game.Start(() => Game.Progress(Game.Levels(0, 12, 96), Game.Levels(Game.Range(0, 17))));
        string groups = Game.Last("click ButtonNormalMode");
        Assert.Contains("[ButtonA] A CLEAR!", groups);
        Assert.Contains("[ButtonB] B 5/12", groups);
        Assert.Contains("[ButtonH locked] H 0/12", groups);
        Assert.DoesNotContain("ButtonI", groups);
        // Clicking a locked group leaves the selection screen where it was.
        Assert.Contains("[ButtonC locked]", Game.Last("click ButtonC"));
        Assert.Contains("== Menu ==", Game.Last("click ButtonBack"));
    }

    [Fact]
    public void LevelSelectionShowsTwelveLevelsClearsAndBestTimes()
    {
        // Best times are stored per level under "level-" plus the level index, here 4.5 s for I-1,
        // the first time level.
        Game.Start(() => { Game.Progress(Game.Levels(0, 1, 96, 97), Game.Levels(0, 96)); PlayerPrefs.SetFloat("level-96", 4.5f); });
        string levels = Game.Last("click ButtonNormalMode", "click ButtonA");
        Assert.Contains("[ButtonA] 1 CLEAR!", levels);
        Assert.Contains("[ButtonB] 2", levels);
        Assert.Contains("[ButtonL locked] 12", levels);
        Assert.Contains("[ButtonC locked]", Game.Last("click ButtonC"));
        Assert.Contains("[ButtonA] A 1/12", Game.Last("click ButtonBack"));
        // In time mode the group buttons are still named ButtonA onward, yet they open group I.
        // Its level 1 shows the best time as seconds followed by "SEC".
        Assert.Contains("[ButtonA] 1 4.5 SEC", Game.Last("click ButtonBack", "click ButtonTimeMode", "click ButtonA"));
        Assert.Contains("LevelTitle: I-2-time", Game.Last("click ButtonB"));
    }

    [Fact]
    public void PlayingABoardDrawsThePathAndWinsWhenNoOrangeIsLeft()
    {
        Game.Start();
        string board = Game.Last("click ButtonNormalMode", "click ButtonA", "click ButtonA");
        Assert.Contains("LevelTitle: A-1-normal", board);
        // Each cell prints as three characters: B blue, O orange, '.' empty. A '*' marks a tile on
        // the drawn path.
        Assert.Contains(" .  B  O  O  O  . ", board);
        board = Game.Last("tile 1 0", "drag 2 0");
        Assert.Contains(" .  B* B* O  O  . ", board);
        Assert.Contains("boxes drawn: 2", board);
        Assert.Contains(" .  B  O  O  O  . ", Game.Last("click ButtonReset"));
        string result = Game.Last(Commands(WinA1));
        Assert.Contains("== BoardResult ==", result);
        Assert.Contains("cleared", result);
        // Utilities.gameWon carries the result from the board to the result scene.
        Assert.True(Utilities.gameWon);
        Assert.Contains("== Menu ==", Game.Last("click ButtonNextPuzzle", "click ButtonBack"));
    }

    [Fact]
    public void TimeModeCountsDownOnTheSliderAndLosesWhenTimeRunsOut()
    {
        Game.Start();
        Game.Run("click ButtonTimeMode", "click ButtonA", "click ButtonA", "wait 2");
        float left = GameObject.Find("TimerSlider").GetComponent<Slider>().value;
        // The slider holds the seconds left. It is checked within a window because time only
        // advances in whole frame steps.
        Assert.InRange(left, 7.3f, 7.6f);
        string result = Game.Last("wait 8");
        Assert.Contains("LosePanel: Time is up!", result);
        Assert.False(Utilities.gameWon);
    }

    [Fact]
    public void ResultMarksTheFirstClearAndOffersNextRetryAndMenu()
    {
        Game.Start();
        string won = Game.Last(Commands("click ButtonNormalMode|click ButtonA|click ButtonA", WinA1));
        Assert.Contains("NewPuzzleText: New puzzle unlocked!", won);
        Assert.Contains("[ButtonNextPuzzle]", won);
        // The first clear of A-1 opens A-2 (index 1) and records index 0 as cleared.
        Assert.Equal(Game.Levels(0, 1, 96), PlayerPrefs.GetString("levelAccess"));
        Assert.Equal(Game.Levels(0), PlayerPrefs.GetString("levelClear"));
        Assert.Contains("LevelTitle: A-1-normal", Game.Last("click ButtonRetryPuzzle"));
        // Winning A-1 again is not a first clear, so no new-puzzle text appears.
        Assert.DoesNotContain("NewPuzzleText", Game.Last(Commands(WinA1)));
        Assert.Contains("LevelTitle: A-2-normal", Game.Last("click ButtonNextPuzzle"));
        Assert.Contains("LosePanel", Game.Last("click ButtonBack", "click ButtonTimeMode", "click ButtonA", "click ButtonA", "wait 11"));
        Assert.Contains("== Menu ==", Game.Last("click ButtonMainMenu"));
    }

    [Fact]
    public void AchievementsAreSetThroughSteamOnAResult()
    {
        // Levels 1 to 9 are preset as cleared, so winning A-1 makes exactly 10 normal clears,
        // which is the count for NEW_ACHIEVEMENT_1_0.
        Game.Start(() => Game.Progress(Game.Levels(0, 96), Game.Levels(Game.Range(1, 9))));
        string result = Game.Last(Commands("click ButtonNormalMode|click ButtonA|click ButtonA", WinA1));
        Assert.Contains("achievements: NEW_ACHIEVEMENT_1_0", result);
    }

    [Fact]
    public void MusicCyclesWhileOnAndSoundsPlayOnlyWhileOn()
    {
        Game.Start();
        // The start-up track is cleared away so that any soundtrack entry seen after 3.1 s of
        // frames is a later start.
        AudioSource.started.Clear();
        Game.Frames(3.1f);
        Assert.Contains(AudioSource.started, s => s.StartsWith("soundtrack"));
        Assert.Contains("changed", Game.Last("click ButtonSettings"));
        Game.Run("click ButtonSound", "click ButtonMusic");
        // With sounds off, a screen change prints no "sounds:" line.
        Assert.DoesNotContain("sounds:", Game.Last("click ButtonExit", "click ButtonNormalMode"));
    }

    [Fact]
    public void ProgressAndBestTimesSurviveARestart()
    {
        Game.Start();
        Game.Run(Commands("click ButtonNormalMode|click ButtonA|click ButtonA", WinA1, "click ButtonMainMenu"));
        // The time board is the normal one turned half a turn. In A's 4-row, 6-column grid, blue
        // (1,0) becomes (6-1-1, 4-1-0) = (4,3), and the row of oranges runs left from there.
        Game.Run("click ButtonTimeMode", "click ButtonA", "click ButtonA", "tile 4 3", "drag 3 3", "drag 2 3", "drag 1 3", "click ButtonMainMenu");
        float best = Utilities.GetLevelTime(96);
        // The commands take almost no game time, so the kept best is well under a second.
        Assert.InRange(best, 0.01f, 1f);
        Host.Start();
        string levels = Game.Last("click ButtonNormalMode", "click ButtonA");
        Assert.Contains("[ButtonA] 1 CLEAR!", levels);
        Assert.Contains("[ButtonB] 2", levels);
        // The best time is printed with the float's default string, so it is built the same way
        // here.
        Assert.Contains("[ButtonA] 1 " + best + " SEC", Game.Last("click ButtonBack", "click ButtonBack", "click ButtonTimeMode", "click ButtonA"));
    }
}
