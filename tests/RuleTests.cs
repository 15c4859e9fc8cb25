/*
 * Checks the rules behind the play tests, each with the example run as a process. Parking needs a
 * full brake hold with the car fully inside the bay and facing the level's way; a win raises the
 * unlock only from the newest level and never past 24; and the stage screen opens on page two only
 * beyond level 12.
 */
using Xunit;

/// <summary>The rules and branches that play rests on.</summary>
public class RuleTests
{
    // Levels 1, 2 and 11 from the stage screen with every level open; in the example every bay lies
    // at 0, 0.5, 40, and only level 2's and 11's arrows face away from the car's start.
    const string Level = "send UI OnBackToMain\nsend UI OnPlayClick\nsend UI changeStageLevel\nsend UI stageLevel UI/stage/button1/button{0}\nframes 1\n";

    [Fact]
    public void ACarParksOnlyAfterAFullHoldFullyInsideAndFacingTheLevelsWay()
    {
        string park = Game.Park + "show\n";
        // With "level=24" every level is open; the first try releases the brake after 100 frames,
        // and the second holds 155 frames with the car 2.5 past the bay.
        string[] shows = Game.Shows(Game.Run("frames 150\n" + string.Format(Level, "00") + """
            move Car 0 0.5 40
            send UI OnBrakeDown
            frames 100
            send UI OnBrakeUp
            frames 5
            show
            move Car 0 0.5 42.5
            send UI OnBrakeDown
            frames 155
            show
            move Car 0 0.5 40
            frames 2
            show

            """ + string.Format(Level, "01") + park + string.Format(Level, "10") + park, Game.NewPrefs("level=24")));
        Assert.Equal("2", Game.Figure(shows[0], "state"));
        Assert.Equal("2", Game.Figure(shows[1], "state"));
        // The brake is still held, so once the car is put back inside, 2 frames are enough to
        // park.
        Assert.Equal("10", Game.Figure(shows[2], "state"));
        // Level 2's park uses the same placement and hold but does not win, while level 11's below
        // does.
        Assert.Equal("2", Game.Figure(shows[3], "state"));
        Assert.Equal("11", Game.Figure(shows[4], "level"));
        Assert.Equal("10", Game.Figure(shows[4], "state"));
    }

    [Fact]
    public void OnlyTheNewestLevelUnlocksTheNextUpTo24()
    {
        string win = Game.Park + "show\nsend UI Next\nframes 1\nshow\n";
        // Winning level 1 with 3 saved leaves the unlock at 3.
        string[] older = Game.Shows(Game.Run(Game.Level1 + win, Game.NewPrefs("level=3")));
        Assert.Equal("3", Game.Figure(older[0], "unlocked"));
        // button2/button11 is level 13 + 11 = 24, the last; winning it leaves 24, and Next returns
        // to the menu (state 0).
        string[] last = Game.Shows(Game.Run("frames 1\nsend UI OnPlayClick\nsend UI stageLevel UI/stage/button2/button11\nframes 1\n" + win, Game.NewPrefs("level=24")));
        Assert.Equal("10", Game.Figure(last[0], "state"));
        Assert.Equal("24", Game.Figure(last[0], "unlocked"));
        Assert.Equal("0", Game.Figure(last[1], "state"));
    }

    [Fact]
    public void TheStageScreenOpensOnPage2OnlyPast12()
    {
        // Saved 12 opens page one; saved 13 opens page two with 13 green and 14 still black.
        string twelve = Game.Shows(Game.Run("frames 1\nsend UI OnPlayClick\nshow\n", Game.NewPrefs("level=12")))[0];
        Assert.Contains("\nUI/stage/button1\n", twelve);
        Assert.DoesNotContain("\nUI/stage/button2\n", twelve);
        string thirteen = Game.Shows(Game.Run("frames 1\nsend UI OnPlayClick\nshow\n", Game.NewPrefs("level=13")))[0];
        Assert.Contains("/button2/button00/Label \"13\" green", thirteen);
        Assert.Contains("/button2/button01/Label \"14\" black", thirteen);
        Assert.DoesNotContain("\nUI/stage/button1\n", thirteen);
    }
}
