/*
 * Plays the example as a separate process, one test per player action. Each test builds a command
 * script, often starting from Game.Level1 or Game.Park, and runs it with Game.Run. Game.Shows
 * splits the output into one block per "show", and Figure, Number and Count read the named values
 * back. Each run gets a fresh prefs file unless a test seeds one with Game.NewPrefs("level=N"), so
 * runs share no saved progress.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>One test for each thing a player does, run through the example as a player runs it.</summary>
public class PlayTests
{
    [Fact]
    public void StartsOnTheMainMenu()
    {
        // Only one show is requested, so index 0 is the screen after the first two frames.
        string output = Game.Run("frames 2\nshow\n");
        string show = Game.Shows(output)[0];
        Assert.Contains("\nUI/MainDlg/Play\n", show);
        foreach (string hidden in new[] { "GameUI", "stage", "SuccessForm", "fail" })
            Assert.DoesNotContain("\nUI/" + hidden + "\n", show);
        // The pattern keeps each method name plus at most one digit of its argument, so
        // "showBanner(1" keeps its position and the rest keep only "("; the array fixes both which
        // calls startup makes and their order.
        string[] calls = Regex.Matches(output, @"java: com\.GameSDK\.GameFacade\.(\w+\(\d?)").Select(m => m.Groups[1].Value).ToArray();
        Assert.Equal(new[] { "SetR2R(", "SetUK(", "SetRUK(", "SetAI(", "SetRAI(", "SetR2AI(", "SetNotUsecb(", "OnC(", "showBanner(1", "hideBanner(", "showInterstitial(" }, calls);
    }

    [Fact]
    public void ChoosesALevelOnEitherPage()
    {
        // With "level=2" saved, two levels are open; shows[0] is the first page and shows[1]
        // follows changeStageLevel.
        string[] shows = Game.Shows(Game.Run("frames 1\nsend UI OnPlayClick\nshow\nsend UI changeStageLevel\nshow\n", Game.NewPrefs("level=2")));
        // Green marks an unlocked level and black a locked one: 1 and 2 green, 3 black.
        Assert.Contains("/button1/button00/Label \"1\" green", shows[0]);
        Assert.Contains("/button1/button01/Label \"2\" green", shows[0]);
        Assert.Contains("/button1/button02/Label \"3\" black", shows[0]);
        Assert.DoesNotContain("\nUI/stage/button2\n", shows[0]);
        // Page two numbers from 13, so button2/button00 is level 13.
        Assert.Contains("/button2/button00/Label \"13\" black", shows[1]);
        Assert.DoesNotContain("\nUI/stage/button1\n", shows[1]);
    }

    [Fact]
    public void UnlockedButtonsStartTheirLevelAndLockedOnesDoNothing()
    {
        // With "level=14", button2/button02 is level 15 and still locked, while button2/button01
        // is level 14 and open.
        string[] shows = Game.Shows(Game.Run("""
            frames 1
            send UI OnPlayClick
            send UI stageLevel UI/stage/button2/button02
            show
            send UI stageLevel UI/stage/button2/button01
            frames 1
            send UI OnAccDown
            frames 30
            show
            send UI OnBackToMain
            send UI OnPlayClick
            send UI changeStageLevel
            send UI stageLevel UI/stage/button1/button00
            frames 1
            show

            """, Game.NewPrefs("level=14")));
        // The locked button leaves the screen in state 11, the stage screen.
        Assert.Equal("11", Game.Figure(shows[0], "state"));
        Assert.Equal("14", Game.Figure(shows[1], "level"));
        Assert.Contains("\nUI/GameUI/Life/life3\n", shows[1]);
        // After 30 frames of throttle the car has left the start point that the third show
        // expects, so the last assertions prove that choosing level 1 resets it.
        Assert.NotEqual("(0.00, 0.50, 0.00)", Game.Figure(shows[1], "car"));
        Assert.Equal("1", Game.Figure(shows[2], "level"));
        Assert.Equal("2", Game.Figure(shows[2], "state"));
        Assert.Equal("3", Game.Figure(shows[2], "lives"));
        Assert.Equal("0", Game.Figure(shows[2], "time"));
        Assert.Equal("(0.00, 0.50, 0.00)", Game.Figure(shows[2], "car"));
        // Level 1's guide arrow reads 179.3; TheGuideArrowTurnsByTheLevelsOffset measures the
        // other levels against it.
        Assert.Equal(179.3f, Game.Number(shows[2], "arrow"));
    }

    [Fact]
    public void DrivesForwardSlowsStopsAndReverses()
    {
        string[] shows = Game.Shows(Game.Run(Game.Level1 + """
            send UI OnAccDown
            frames 25
            show
            send UI OnAccUp
            frames 25
            show
            send UI OnBrakeDown
            frames 150
            show
            send UI OnBrakeUp
            send UI/GameUI OnClick UI/GameUI/Ward
            send UI OnAccDown
            frames 100
            show
            send UI/GameUI OnClick UI/GameUI/Ward
            frames 1
            show

            """));
        // Reads the z part of the "car=(x, y, z)" figure: for "(0.00, 0.50, 12.34)" the split
        // gives "12.34)" last, and trimming ")" leaves 12.34.
        float z(int i) => float.Parse(Game.Figure(shows[i], "car").Split(", ")[2].TrimEnd(')'), System.Globalization.CultureInfo.InvariantCulture);
        // Throttle gives forward speed; after release speed falls but z still grows; 150 frames of
        // brake reach zero.
        Assert.True(Game.Number(shows[0], "speed") > 0 && z(0) > 0);
        Assert.True(Game.Number(shows[1], "speed") < Game.Number(shows[0], "speed") && z(1) > z(0));
        Assert.Equal(0, Game.Number(shows[2], "speed"));
        // One Ward click switches to reverse, so the same throttle now lowers z.
        Assert.True(z(3) < z(2));
        // Each Ward click toggles the icon between Back and For.
        Assert.Contains("\nUI/GameUI/Ward/Back\n", shows[3]);
        Assert.DoesNotContain("\nUI/GameUI/Ward/For\n", shows[3]);
        Assert.Contains("\nUI/GameUI/Ward/For\n", shows[4]);
        Assert.DoesNotContain("\nUI/GameUI/Ward/Back\n", shows[4]);
    }

    [Fact]
    public void TheWheelSteersAtMostOneTurnEachWayAndSpringsBack()
    {
        // The touch points lie 100 units around (190, 160); the three "where" lines record the
        // wheel after the first drag, after a drag back and forth, and 40 frames after release.
        string output = Game.Run(Game.Level1 + """
            touch 190 260
            send UI OnTouch UI/GameUI/Action
            frames 1
            touch 290 160
            frames 1
            touch 190 60
            frames 1
            where UI/GameUI/Action
            send UI OnAccDown
            frames 30
            show
            touch 90 160
            frames 1
            touch 190 260
            frames 1
            touch 290 160
            frames 1
            touch 190 260
            frames 1
            where UI/GameUI/Action
            send UI OnWheelOut UI/GameUI/Action
            touch
            frames 40
            where UI/GameUI/Action
            show
            frames 20
            show

            """);
        // Only the z rotation is taken, and the expected 180, 90 and 0 show the wheel turning and
        // springing back to rest.
        string[] wheel = Regex.Matches(output, @"where UI/GameUI/Action .* rotation=\(0\.00, 0\.00, ([\d.]+)\)").Select(m => m.Groups[1].Value).ToArray();
        Assert.Equal(new[] { "180.00", "90.00", "0.00" }, wheel);
        string[] shows = Game.Shows(output);
        Assert.True(Game.Number(shows[0], "yaw") > 0);
        // Once the wheel is back at rest the yaw stays put while the car keeps moving, so steering
        // follows the wheel, not the car's motion.
        Assert.Equal(Game.Figure(shows[1], "yaw"), Game.Figure(shows[2], "yaw"));
        Assert.NotEqual(Game.Figure(shows[1], "car"), Game.Figure(shows[2], "car"));
    }

    [Fact]
    public void TaggedObstaclesCostALifeEachAndTheLastOneFails()
    {
        // Reverse is chosen before the throttle, and the shows fall at frames 230, 300 and 450 of
        // the drive.
        string[] shows = Game.Shows(Game.Run(Game.Level1 + """
            send UI/GameUI OnClick UI/GameUI/Ward
            send UI OnAccDown
            frames 230
            show
            frames 70
            show
            frames 150
            show

            """));
        // One hit leaves 2 lives and removes the life1 icon while life2 stays.
        Assert.Equal("2", Game.Figure(shows[0], "lives"));
        Assert.DoesNotContain("\nUI/GameUI/Life/life1\n", shows[0]);
        Assert.Contains("\nUI/GameUI/Life/life2\n", shows[0]);
        // The next 70 frames cost nothing, so lives fall one per tagged obstacle, not per frame.
        Assert.Equal("2", Game.Figure(shows[1], "lives"));
        Assert.Equal("0", Game.Figure(shows[2], "lives"));
        // State 3 with the fail screen's replay button follows the last life.
        Assert.Equal("3", Game.Figure(shows[2], "state"));
        Assert.Contains("\nUI/fail/replay\n", shows[2]);
    }

    [Fact]
    public void LeavingTheTrackFailsAndEverySecondFailureShowsAnInterstitial()
    {
        // Moving the car below the track needs only one frame to fail the level.
        string output = Game.Run(Game.Level1 + """
            move Car 0 -1 0
            frames 1
            show
            send UI OnRestartClick
            frames 1
            move Car 0 -1 0
            frames 1
            show

            """);
        string[] shows = Game.Shows(output);
        Assert.Contains("\nUI/fail\n", shows[0]);
        Assert.Contains("\nUI/fail\n", shows[1]);
        Assert.Equal("3", Game.Figure(shows[1], "state"));
        // Startup already prints one showInterstitial(), so exactly one before the first "state=3"
        // means the first failure added none and the second added one, giving 2 in total.
        Assert.Equal(1, Game.Count(output.Substring(0, output.IndexOf("state=3")), "showInterstitial()"));
        Assert.Equal(2, Game.Count(output, "showInterstitial()"));
    }

    [Fact]
    public void ParkingInTheBayWinsAndSavesTheNextLevel()
    {
        string prefs = Game.NewPrefs();
        // 145 frames of brake are still short of the hold, so the first show is in play (state 2);
        // 10 more frames reach state 10.
        string[] shows = Game.Shows(Game.Run("frames 150\n" + Game.Level1 + "send UI OnAccDown\nframes 34\nsend UI OnAccUp\nsend UI OnBrakeDown\nframes 145\nshow\nframes 10\nshow\n", prefs));
        Assert.Equal("2", Game.Figure(shows[0], "state"));
        string show = shows[1];
        Assert.Equal("10", Game.Figure(show, "state"));
        Assert.Contains("\nUI/SuccessForm\n", show);
        Assert.Equal("2", Game.Figure(show, "unlocked"));
        // The prefs file holds nothing but "level=2", so the win saved the next level.
        Assert.Equal("level=2", File.ReadAllText(prefs).Trim());
    }

    [Fact]
    public void AfterALevelEachButtonGoesOn()
    {
        // After a win: Next, back to main, restart from a drive, replay from a failure, and a
        // mid-drive exit are each checked by one show.
        string[] shows = Game.Shows(Game.Run(Game.Level1 + Game.Park + """
            send UI Next
            frames 1
            show
            send UI OnBackToMain
            frames 1
            show
            send UI OnPlayClick
            send UI stageLevel UI/stage/button1/button00
            frames 1
            send UI/GameUI OnClick UI/GameUI/Ward
            send UI OnAccDown
            frames 250
            send UI OnRestartClick
            frames 1
            show
            move Car 0 -1 0
            frames 1
            send UI OnReplay
            frames 1
            show
            send UI OnPlayClick
            send UI stageLevel UI/stage/button1/button00
            frames 1
            send UI OnAccDown
            frames 10
            send UI OnReply
            frames 1
            show

            """));
        // Next goes straight to level 2 in play.
        Assert.Equal("2", Game.Figure(shows[0], "level"));
        Assert.Equal("2", Game.Figure(shows[0], "state"));
        Assert.Equal("0", Game.Figure(shows[1], "state"));
        Assert.Contains("\nUI/MainDlg\n", shows[1]);
        // Restart after 250 frames brings back 3 lives and a zero clock.
        Assert.Equal("3", Game.Figure(shows[2], "lives"));
        Assert.Contains("\nUI/GameUI/Time/time \"00:00\"", shows[2]);
        Assert.Equal("0", Game.Figure(shows[3], "state"));
        Assert.DoesNotContain("\nUI/fail\n", shows[3]);
        Assert.Contains("\nUI/MainDlg\n", shows[4]);
        Assert.DoesNotContain("\nUI/GameUI\n", shows[4]);
        // Leaving mid-drive also stops the car.
        Assert.Equal(0, Game.Number(shows[4], "speed"));
    }

    [Fact]
    public void PauseStopsPlayAndResumeGoesOn()
    {
        // Pause, then Resume, Escape and loss of focus, then Menu, each followed by a show.
        string output = Game.Run(Game.Level1 + """
            send UI OnAccDown
            frames 60
            send UI OnPauseClick
            frames 40
            show
            where UI/GameUI/Menu
            where UI/GameUI/Pause
            frames 100
            show
            send UI OnResumeClick
            frames 40
            show
            where UI/GameUI/Menu
            key Escape
            frames 1
            show
            send UI OnResumeClick
            focus false
            frames 1
            show
            send UI OnMenuClick
            frames 1
            show

            """);
        string[] shows = Game.Shows(output);
        Assert.Equal("4", Game.Figure(shows[0], "state"));
        // While paused, the in-play controls and counters are hidden.
        foreach (string hidden in new[] { "Action", "Ward", "Life", "Time" })
            Assert.DoesNotContain("\nUI/GameUI/" + hidden + "\n", shows[0]);
        Assert.Contains("where UI/GameUI/Menu position=(0.00, 0.00, 0.00)", output);
        Assert.Contains("where UI/GameUI/Pause position=(560.00, 900.00, 0.00)", output);
        // Only the figures line is compared, so 100 paused frames must leave every figure
        // unchanged.
        Assert.Equal(shows[0].Substring(shows[0].IndexOf("state=")), shows[1].Substring(shows[1].IndexOf("state=")));
        Assert.Equal("2", Game.Figure(shows[2], "state"));
        Assert.Contains("\nUI/GameUI/Action\n", shows[2]);
        Assert.True(Game.Number(shows[2], "speed") > 0);
        // After Resume the Menu panel stands at -900 on x instead of 0.
        Assert.Contains("where UI/GameUI/Menu position=(-900.00, 0.00, 0.00)", output);
        // Escape and loss of focus in play each pause (state 4) like the button, and Menu returns
        // to state 0.
        Assert.Equal("4", Game.Figure(shows[3], "state"));
        Assert.Equal("4", Game.Figure(shows[4], "state"));
        Assert.Equal("0", Game.Figure(shows[5], "state"));
    }

    [Fact]
    public void TheTimeLabelCountsSecondsAndRestartsAtZero()
    {
        string[] shows = Game.Shows(Game.Run(Game.Level1 + "frames 120\nshow\nsend UI OnRestartClick\nframes 1\nshow\nframes 60\nshow\n"));
        // 120 frames show "00:02" and 60 frames "00:01", so the clock counts one second per 60
        // frames.
        Assert.Contains("/time \"00:02\"", shows[0]);
        Assert.Equal("2", Game.Figure(shows[0], "time"));
        Assert.Contains("/time \"00:00\"", shows[1]);
        Assert.Contains("/time \"00:01\"", shows[2]);
    }

    [Fact]
    public void MusicTurnsOffAndOn()
    {
        // Each press toggles between the Music and closeMusic icons and sets volume to 0 or 1.
        string[] shows = Game.Shows(Game.Run("frames 1\nsend UI Music\nshow\nsend UI Music\nshow\n"));
        Assert.Contains("\nUI/MainDlg/Music/closeMusic\n", shows[0]);
        Assert.DoesNotContain("\nUI/MainDlg/Music/Music\n", shows[0]);
        Assert.Equal("0", Game.Figure(shows[0], "volume"));
        Assert.Contains("\nUI/MainDlg/Music/Music\n", shows[1]);
        Assert.DoesNotContain("\nUI/MainDlg/Music/closeMusic\n", shows[1]);
        Assert.Equal("1", Game.Figure(shows[1], "volume"));
    }

    [Fact]
    public void TheGuideArrowTurnsByTheLevelsOffset()
    {
        // The template returns to the stage screen and picks button0{0}; 1 gives level 2 and 3
        // gives level 4.
        string next = "send UI OnBackToMain\nsend UI OnPlayClick\nsend UI stageLevel UI/stage/button1/button0{0}\nframes 1\nshow\n";
        string[] shows = Game.Shows(Game.Run(Game.Level1 + "show\n" + string.Format(next, 1) + string.Format(next, 3), Game.NewPrefs("level=4")));
        float level1 = Game.Number(shows[0], "arrow"), level2 = Game.Number(shows[1], "arrow"), level4 = Game.Number(shows[2], "arrow");
        // Precision 1 compares to one decimal place. Starting from level 1's 179.3, level 2 reads
        // 89.3 and level 4 reads (89.3 + 270) % 360 = 359.3.
        Assert.Equal(90, level1 - level2, 1);
        Assert.Equal((level2 + 270) % 360, level4, 1);
    }

    [Fact]
    public void EscapeOutsidePlaySavesAndQuits()
    {
        string prefs = Game.NewPrefs();
        // Escape is pressed on the main menu and again on level 1's fail screen.
        string output = Game.Run("frames 1\nkey Escape\nframes 1\nsend UI OnPlayClick\nsend UI stageLevel UI/stage/button1/button00\nframes 1\nmove Car 0 -1 0\nframes 1\nkey Escape\nframes 1\n", prefs);
        Assert.Equal(2, Game.Count(output, "showQuitDialog()"));
        // The interstitial after the banner is hidden comes before the first quit dialog.
        Assert.True(output.IndexOf("showInterstitial()", output.IndexOf("hideBanner()")) < output.IndexOf("showQuitDialog()"));
        // NewPrefs with no argument creates no file, so its existence shows the game saved on
        // quit.
        Assert.True(File.Exists(prefs));
    }

    [Fact]
    public void ProgressIsReadBackOnTheNextRun()
    {
        string prefs = Game.NewPrefs();
        // The first run parks level 1; the second reads the same file back.
        Game.Run(Game.Level1 + Game.Park, prefs);
        string show = Game.Shows(Game.Run("frames 1\nsend UI OnPlayClick\nshow\n", prefs))[0];
        Assert.Equal("2", Game.Figure(show, "unlocked"));
        Assert.Contains("/button01/Label \"2\" green", show);
    }

    [Fact]
    public void HideTargetKeepsOnlyThisLevelsTarget()
    {
        // After HideTarget, the 24 "where" lines report whether each target is active.
        string hide = "send UI HideTarget\n" + string.Concat(Enumerable.Range(1, 24).Select(i => "where target" + i + "\n"));
        string output = Game.Run("frames 1\nsend UI OnPlayClick\nsend UI stageLevel UI/stage/button1/button01\nframes 1\n" + hide
            + "send UI OnBackToMain\nsend UI OnPlayClick\nsend UI stageLevel UI/stage/button1/button00\nframes 1\nshow\n" + hide, Game.NewPrefs("level=2"));
        string[] active = Regex.Matches(output, @"where (target\d+) .*active=True").Select(m => m.Groups[1].Value).ToArray();
        // Level 2 keeps only target2 and level 1 only target1; the other 23 per run, 46 in all,
        // are inactive.
        Assert.Equal(new[] { "target2", "target1" }, active);
        Assert.Equal(46, Game.Count(output, "active=False"));
        Assert.Equal("2", Game.Figure(Game.Shows(output)[0], "state"));
    }
}
