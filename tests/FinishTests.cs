using System.Globalization;
using Xunit;

// The end of a level: finish, scoreboard, upgrades, leaving, failed level. Each run starts
// at scene 0 (the level selection sets Globals.numberOfLevels) and races level 0 unless it says.
public class FinishTests
{
    // Menu: go; level selection: race; the fly-by.
    internal const string ToLevel0 = "frames 5\nclick 384 929\nframes 30\nclick 384 929\nframes 30\nseconds 6\n";
    // Pulled back fully from the car's screen point and let go: the car reaches the finish at z 80.
    const string FullWindUp = "mouse 384 512\npress\nframes 2\nmouse 384 1000\nseconds 3\nrelease\n";
    // A short pull: the car stalls after a few metres.
    const string ShortWindUp = "mouse 384 512\npress\nframes 2\nmouse 384 570\nseconds 3\nrelease\nseconds 8\n";
    // The finish, the scoreboard, its counting done.
    const string Race = ToLevel0 + FullWindUp + "seconds 21\n";
    const string Next = "click 453 844\nseconds 3\n"; // also select track on the upgrade page

    // A new user's first race, then next and replay.
    static readonly Lazy<Host> FirstRace = new(() => Host.Run(Race + "screen\nprefs\n" + Next + "click 316 844\nframes 30\n"));

    // The world position of the object at this path in a `scene` view.
    static int Count(string text, string part) { return text.Split(part).Length - 1; }

    [Fact]
    public void Finish_brakes_the_car_swings_the_camera_round_and_shows_the_scoreboard()
    {
        // With runtime bought the car reaches the finish with wind-up left; it must still stop there.
        Host host = Host.Run(ToLevel0 + FullWindUp + "seconds 11\nscreen\nseconds 3\nscene\nseconds 3\nscene\nscreen\n", "BlueCarUpgraderuntimeLevel=3\n");
        Assert.Equal(1, Count(host.Output, "analytics: LogEvent Finished level 0\n"));
        List<string[]> screens = host.Views("screen"), scenes = host.Views("scene");
        Assert.DoesNotContain(screens[0], l => l.StartsWith("texture scoreboardBackground"));
        float[] car = Host.Position(scenes[0], "Car1(Clone)"), camera = Host.Position(scenes[0], "Main Camera");
        Assert.InRange(car[2], 77.5f, 81f);  // entered the trigger (z 79..81) at 77.5, stopped within it
        Assert.Equal(car, Host.Position(scenes[1], "Car1(Clone)"));
        Assert.Equal(car, Host.Position(scenes[0], "Car1(Clone)/Fireworks(Clone)"));
        Assert.True(camera[2] > car[2] + 1 && camera[0] > car[0] + 1, "camera ahead and to the right: " + string.Join(" ", camera));
        Assert.Contains(screens[1], l => l.StartsWith("texture scoreboardBackground ("));
    }

    [Fact]
    public void Scoreboard_counts_stars_springs_and_time_and_saves_the_top_score_and_unlock()
    {
        Host host = FirstRace.Value;
        string[] board = host.Views("screen")[0];
        foreach (string count in new[] {
            "orangeNumbers[1] (566, 357", "orangeNumbers[6] (598, 357",  // stars 16
            "numbers[3] (260, 457", "orangeNumbers[1] (566, 457", "orangeNumbers[5] (598, 457",  // 3 springs +15
            "numbers[1] (314, 556", "orangeNumbers[1] (566, 556", "orangeNumbers[5] (598, 556",  // 0:1x +15
            "numbers[0] (148, 670", "numbers[4] (220, 670", "numbers[6] (293, 670" })  // total 046
            Assert.Contains(board, l => l.StartsWith("texture " + count));
        string[] prefs = host.Views("prefs")[0];
        Assert.Contains("Score 0=46", prefs);
        Assert.Contains("Level 1=1", prefs);  // 46 reaches levelUnlockPoints[1] = 20
        Assert.DoesNotContain(prefs, l => l.StartsWith("Car2Unlocked"));
    }

    [Fact]
    public void Upgrades_add_the_points_cap_them_at_999_and_a_purchase_takes_effect()
    {
        Host host = Host.Run(Race + Next + "screen\nclick 600 481\nseconds 1\nclick 600 385\nseconds 1\nscreen\n" + Next,
            "Car2UpgradePoints=990\nBlueCarUpgradetractionLevel=3\nBlueCarUpgraderuntimeLevel=0\nBlueCarUpgradespeedLevel=2\n");
        string[] page = host.Views("screen")[0], bought = host.Views("screen")[1];
        // 990 + 51 earned (the speed-2 car is faster), capped at 999; traction fully upgraded,
        // runtime 050, speed 300.
        foreach (string l in new[] { "numbers[9] (148, 670", "numbers[9] (220, 670", "numbers[9] (293, 670", "fullyUpgradedButton (543, 342",
            "numbers[0] (502, 461", "numbers[5] (529, 461", "numbers[3] (502, 557" })
            Assert.Contains(page, s => s.StartsWith("texture " + l));
        // 999 - 50; runtime now costs 150 and shows its token.
        foreach (string l in new[] { "numbers[9] (148, 670", "numbers[4] (220, 670", "numbers[9] (293, 670", "numbers[1] (502, 461", "upgradeToken (215, 455" })
            Assert.Contains(bought, s => s.StartsWith("texture " + l));
        Assert.Equal(1, Count(host.Output, "Upgrade done"));
        Assert.Contains("Car2UpgradePoints=949", host.Prefs);
        Assert.Contains("BlueCarUpgraderuntimeLevel=1", host.Prefs);
        Assert.Contains("BlueCarUpgradetractionLevel=3", host.Prefs);
        Assert.EndsWith("load: 1 LevelSelection\n", host.Output);
    }

    [Fact]
    public void Bought_runtime_gives_the_same_pull_a_longer_run()
    {
        float Stall(string prefs) => Host.Position(Host.Run(ToLevel0 + ShortWindUp + "scene\n", prefs).Views("scene")[0], "Car1(Clone)")[2];
        Assert.True(Stall("BlueCarUpgraderuntimeLevel=1\n") > Stall("") + 1);
    }

    [Fact]
    public void Leaving_replays_the_level_and_after_car_2_is_unlocked_shows_the_popup_before_level_selection()
    {
        Assert.EndsWith("load: 2 Level0\n", FirstRace.Value.Output);
        Assert.Equal(2, Count(FirstRace.Value.Output, "load: 2 Level0"));
        // The top scores add up to exactly 100 with this run's 46.
        Host host = Host.Run(Race + Next + "click 453 844\nseconds 2\nscreen\nclick 384 706\nframes 30\n",
            "Level 1=1\nLevel 2=1\nScore 1=40\nScore 2=14\n");
        Assert.Contains(host.Views("screen")[0], l => l.StartsWith("texture carUnlockedTex ("));
        Assert.Contains("Car2Unlocked=1", host.Prefs);
        Assert.EndsWith("load: 1 LevelSelection\n", host.Output);
    }

    [Fact]
    public void The_last_level_unlocks_nothing_and_ends_with_the_final_celebration()
    {
        Host host = Host.Run("frames 5\nclick 384 929\nframes 30\nclick 394 663\nframes 30\nclick 384 929\nframes 30\nseconds 6\n"
            + FullWindUp + "seconds 21\n" + Next + "click 453 844\nseconds 2\nscreen\nclick 384 712\nframes 30\n",
            "Level 1=1\nLevel 2=1\nCar2Unlocked=1\n");
        Assert.Contains("analytics: LogEvent Finished level 2\n", host.Output);
        Assert.Contains(host.Views("screen")[0], l => l.StartsWith("texture finalCelebrationTex ("));
        Assert.Contains("Score 2=46", host.Prefs);
        Assert.DoesNotContain("Level 3", host.Prefs);
        Assert.EndsWith("load: 1 LevelSelection\n", host.Output);
    }

    [Fact]
    public void Failed_level_circles_the_car_and_shows_the_not_finished_board_whose_home_goes_to_the_menu()
    {
        Host host = Host.Run(ToLevel0 + ShortWindUp + ShortWindUp + ShortWindUp + "seconds 2\nscene\nseconds 1\nscene\nseconds 3\nscreen\nclick 188 256\nframes 30\n");
        List<string[]> scenes = host.Views("scene");
        float[] car = Host.Position(scenes[0], "Car1(Clone)"), a = Host.Position(scenes[0], "Main Camera"), b = Host.Position(scenes[1], "Main Camera");
        float Radius(float[] c) => MathF.Sqrt((c[0] - car[0]) * (c[0] - car[0]) + (c[2] - car[2]) * (c[2] - car[2]));
        Assert.InRange(Radius(b) - Radius(a), -0.5f, 0.5f);
        Assert.True(MathF.Abs(a[0] - b[0]) + MathF.Abs(a[2] - b[2]) > 2, "the camera moves round the car");
        string[] board = host.Views("screen")[0];
        foreach (string art in new[] { "scoreboardBackgroundNotFinishedBlue", "homeButton", "selectTrackButton" })
            Assert.Contains(board, l => l.StartsWith("texture " + art + " ("));
        Assert.Contains("texture scoreboardBackgroundNotFinishedBlue (100, 200, 568, 555)", board); // 1024 x 1000, as its texture
        Assert.DoesNotContain(board, l => l.StartsWith("texture scoreboardBackground ("));
        Assert.DoesNotContain("Score 0", host.Prefs);
        Assert.Equal(2, Count(host.Output, "load: 0 Menu\n"));
    }

    [Fact]
    public void The_next_level_unlocks_when_the_top_score_reaches_its_points()
    {
        // Two stalls, a third run past the spring, then the finish with no springs left and no
        // time bonus: 16 points, under the 20 that level 1 needs; the higher top score is kept.
        string race = ToLevel0 + ShortWindUp + ShortWindUp + ShortWindUp.Replace("570", "650") + FullWindUp + "seconds 21\n";
        Host under = Host.Run(race, "Score 0=19\n"), at = Host.Run(race, "Score 0=20\n");
        Assert.Contains("Finished level 0", under.Output);
        Assert.Contains("Score 0=19", under.Prefs);
        Assert.DoesNotContain("Level 1=1", under.Prefs);
        Assert.Contains("Score 0=20", at.Prefs);
        Assert.Contains("Level 1=1", at.Prefs);
    }
}
