// The level scenes as a race starts (car spawn, intro camera, wind-up, let go, pause, Escape).
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Each test passes Host.Run a script of newline-separated commands, reads the views it asked for
/// by name in the order they were requested, and matches printed lines by their prefix.
/// </summary>
public class LevelStartTests
{
    // From the menu: go, then race on the first level.
    const string FromMenu = "frames 5\nclick 384 929\nframes 30\nclick 384 929\n";
    // The fly-by is over; the car's screen point (scene) is (384, 512).
    const string Intro = "seconds 6\n";
    /// <summary>
    /// Press targets the car's screen point (384, 512), which only holds once Intro has handed the
    /// camera to the car; FullWindUp then drags to y 900 and holds for a second.
    /// </summary>
    const string Press = "mouse 384 512\npress\nframes 2\n";
    const string FullWindUp = Press + "mouse 384 900\nseconds 1\n";
    /// <summary>
    /// Tests pair this rect with numbers[3] before any launch and with numbers[2] after one, so one
    /// real launch costs one spring.
    /// </summary>
    const string SpringDigit = "(660, 30, 33, 46)";

    /// <summary>
    /// Callers add a trailing space, as in "Car1 ", so the prefix does not also catch "Car1(Clone)"
    /// or "Car1/WheelBL".
    /// </summary>
    static string[] Line(string[] view, string start) { return view.Where(l => l.StartsWith(start)).ToArray(); }

    // The world position printed for an object.
    // The timer's eight digit and colon textures at the top left.
    static string Timer(string[] screen) { return string.Join(" ", screen.Where(l => l.EndsWith(", 28, 21, 30)") || l.EndsWith(", 28, 11, 30)"))); }

    [Fact]
    public void Chosen_car_replaces_the_placeholder_and_the_camera_follows_it()
    {
        // The second argument holds key=value preference lines; here car 2 is unlocked and music
        // is stored as -1, which the sounds check below reads as off.
        Host car2 = Host.Run(FromMenu + "scene\nsounds\n" + Intro + "scene\nscreen\n", "Car2Unlocked=1\nRacer_MusicOn=-1\n");
        string[] spawned = car2.Views("scene")[0], later = car2.Views("scene")[1];
        // At spawn the scene still holds the Car1 placeholder at the origin, with the Car2 clone
        // one unit above it; after the intro only the clone is left.
        Assert.StartsWith("Car1 (0.00, 0.00, 0.00)", Line(spawned, "Car1 ").Single());
        Assert.StartsWith("Car2(Clone) (0.00, 1.00, 0.00)", Line(spawned, "Car2(Clone) ").Single());
        Assert.Empty(Line(later, "Car1 "));
        Assert.EndsWith("screen (384, 512)", Line(later, "Car2(Clone) ").Single());
        Assert.Contains("texture numbers[3] " + SpringDigit, car2.Views("screen")[0]);
        Assert.DoesNotContain(car2.Views("sounds")[0], l => l.StartsWith("ingameMusic"));

        // With no preferences, car 1 is spawned as a clone and the level music plays from
        // CarSpawner.
        Host car1 = Host.Run(FromMenu + "scene\nsounds\n");
        Assert.StartsWith("Car1(Clone) (0.00, 0.00, 0.00)", Line(car1.Views("scene")[0], "Car1(Clone) ").Single());
        Assert.Contains("ingameMusic on CarSpawner", car1.Views("sounds")[0]);
    }

    [Theory]
    [InlineData(2, "FlybyCamera")]
    [InlineData(3, "EndCamera")]
    public void Intro_camera_flies_then_hands_over_to_the_follow_camera(int scene, string intro)
    {
        // "--scene" starts in the level without the menu, so the first views fall inside the
        // fly-by and the second fall after Intro's six seconds.
        Host host = Host.Run("frames 5\nscreen\nscene\n" + Intro + "screen\nscene\n", "", "--scene " + scene);
        string[] flying = host.Views("screen")[0], after = host.Views("screen")[1];
        Assert.Contains(flying, l => l.StartsWith("texture skipButton "));
        Assert.DoesNotContain(flying, l => l.StartsWith("texture pointAndTimeCounter "));
        // During the intro Car1's line carries no screen point; after the hand-over it ends with
        // (384, 512).
        Assert.DoesNotContain("screen (", Line(host.Views("scene")[0], "Car1 ").Single());
        Assert.Single(Line(host.Views("scene")[0], intro + " "));
        Assert.DoesNotContain(after, l => l.StartsWith("texture skipButton "));
        Assert.Contains(after, l => l.StartsWith("texture pointAndTimeCounter "));
        Assert.Empty(Line(host.Views("scene")[1], intro + " "));
        Assert.EndsWith("screen (384, 512)", Line(host.Views("scene")[1], "Car1 ").Single());
    }

    [Theory]
    [InlineData("key Space\n")]
    [InlineData("click 690 949\n")]
    public void Space_or_the_skip_button_ends_the_intro_at_once(string skip)
    {
        // Only one frame follows the skip input, so the intro camera must be gone at once rather
        // than after the fly-by's time.
        Host host = Host.Run("seconds 1\n" + skip + "frames 1\nscreen\nscene\n", "", "--scene 2");
        Assert.Empty(Line(host.Views("scene")[0], "FlybyCamera "));
        Assert.Contains(host.Views("screen")[0], l => l.StartsWith("texture pointAndTimeCounter "));
    }

    [Fact]
    public void Dragging_down_from_the_car_winds_it_up_and_aims_it()
    {
        // Three views result: before the press, after a half drag to y 700 for one second, and
        // after a full drag to y 950 for two seconds.
        Host host = Host.Run(Intro + "scene\nscreen\n" + Press + "mouse 384 700\nseconds 1\nscene\nscreen\nsounds\n"
            + "mouse 384 950\nseconds 2\nscene\nscreen\n", "", "--scene 2");
        string[][] scenes = host.Views("scene").ToArray(), screens = host.Views("screen").ToArray();
        Assert.Contains("off", Line(scenes[0], "LineRenderer ").Single());
        Assert.DoesNotContain(screens[0], l => l.StartsWith("texture springLights"));
        Assert.Contains("guitexture Pullback_Sign (230, 79, 307, 273)", screens[0]);

        // Half way: pulled back, lights, the dotted line, a clip, the finger moved, the pullback sign leaving.
        Assert.True(Host.Position(scenes[1], "Car1")[2] < -3);
        Assert.Contains(screens[1], l => l.StartsWith("texture springLights"));
        Assert.DoesNotContain("off", Line(scenes[1], "LineRenderer ").Single());
        Assert.Contains(host.Views("sounds")[0], l => Regex.IsMatch(l, @"^windup\d on Car1/WindUp$"));
        Assert.NotEqual(Line(screens[0], "texture pullbackMouse").Single(), Line(screens[1], "texture pullbackMouse").Single());
        Assert.DoesNotContain("guitexture Pullback_Sign (230, 79, 307, 273)", screens[1]);

        // Fully: the release sign is in, the pullback sign gone, the back wheels still over the ground (back edge z -12).
        Assert.True(int.Parse(Regex.Match(Line(screens[2], "guitexture Release_Sign ").Single(), @"\(230, (\d+),").Groups[1].Value) < 500);
        Assert.Empty(Line(scenes[2], "Pullback_Sign "));
        // The wheel's z minus 0.25 must stay above -12; for example, z -11.5 gives -11.75 and
        // passes.
        Assert.True(Host.Position(scenes[2], "Car1/WheelBL")[2] - 0.25f > -12f);

        // Left of the middle the car swings round its start point.
        Host aimed = Host.Run(Intro + Press + "mouse 384 700\nseconds 1\nmouse 60 700\nseconds 1\nscene\n", "", "--scene 2");
        Assert.True(Host.Position(aimed.Views("scene")[0], "Car1")[0] < -2);
    }

    [Fact]
    public void Letting_go_past_a_tenth_starts_the_race()
    {
        // The scene views are the wound car before release, 20 frames after release, and 1.5
        // seconds later; the screens are taken at the last two of these.
        Host host = Host.Run(Intro + FullWindUp + "scene\nrelease\nframes 20\nscreen\nscene\nseconds 1.5\nscreen\nscene\n", "", "--scene 2");
        string[] first = host.Views("screen")[0], second = host.Views("screen")[1];
        Assert.Contains("texture numbers[2] " + SpringDigit, first);
        Assert.NotEqual(Timer(first), Timer(second));
        // Across the launch the car must gain more than half a unit in z.
        Assert.True(Host.Position(host.Views("scene")[2], "Car1")[2] > Host.Position(host.Views("scene")[0], "Car1")[2] + 0.5f);
        // Twenty frames after release the sign's y is below 0.7; 1.5 seconds later it is gone from
        // the scene.
        Assert.True(Host.Position(host.Views("scene")[1], "Release_Sign")[1] < 0.7f);
        Assert.Empty(Line(host.Views("scene")[2], "Release_Sign "));
    }

    [Fact]
    public void A_wind_up_below_a_tenth_resets_and_spends_nothing()
    {
        // The first drag ends only 13 pixels below the car (525 against 512). After it, a full
        // wind-up and release check that the next launch still costs one spring.
        Host host = Host.Run(Intro + Press + "mouse 384 525\nframes 20\nrelease\nseconds 1.5\nscreen\nscene\n"
            + FullWindUp + "release\nframes 20\nscreen\n", "", "--scene 2");
        string[] reset = host.Views("screen")[0];
        Assert.Contains("texture numbers[3] " + SpringDigit, reset);
        // Once every "numbers[0]" is removed, no "numbers[" remains only if each timer digit is
        // zero, that is, if the clock never started.
        Assert.DoesNotContain("numbers[", Timer(reset).Replace("numbers[0]", ""));
        Assert.DoesNotContain(reset, l => l.StartsWith("texture springLights"));
        Assert.Contains("off", Line(host.Views("scene")[0], "LineRenderer ").Single());
        // The count goes from 3 to 2 only on the full launch, so the short try spent nothing.
        Assert.Contains("texture numbers[2] " + SpringDigit, host.Views("screen")[1]);
    }

    [Fact]
    public void Pause_button_stops_time_and_resume_goes_on()
    {
        // The screens are taken right after the pause click, one second later, and 20 frames after
        // the resume click; the two scene views bracket the paused second.
        Host host = Host.Run(Intro + FullWindUp + "release\nframes 20\nclick 709 127\nframes 1\nscreen\nscene\nseconds 1\nscreen\nscene\n"
            + "click 384 416\nframes 20\nscreen\n", "", "--scene 2");
        string[][] screens = host.Views("screen").ToArray();
        foreach (string art in new[] { "box (0, 0, 768, 1024)", "texture background ", "texture resume ", "texture restart ", "texture home ", "texture pauseButtonDown " })
            Assert.Contains(screens[0], l => l.StartsWith(art));
        Assert.Equal(Timer(screens[0]), Timer(screens[1]));
        // Position arrays are compared element by element, so any movement while paused fails the
        // test.
        Assert.Equal(Host.Position(host.Views("scene")[0], "Car1"), Host.Position(host.Views("scene")[1], "Car1"));
        Assert.DoesNotContain(screens[2], l => l.StartsWith("box "));
        Assert.NotEqual(Timer(screens[1]), Timer(screens[2]));
    }

    [Theory]
    [InlineData("click 384 519\n", "load: 2 Level0")]
    [InlineData("click 384 621\n", "load: 0 Menu")]
    [InlineData("key Escape\n", "load: 1 LevelSelection")]
    public void Restart_home_and_Escape_leave_the_level(string action, string load)
    {
        // Restart and home are clicks inside the pause menu, so those cases open it first with the
        // pause click; Escape needs no pause.
        string pause = action.StartsWith("click") ? "click 709 127\n" : "";
        Host host = Host.Run(Intro + pause + action + "frames 2\n", "", "--scene 2");
        // The first load comes from the "--scene 2" start itself, so each case expects exactly two
        // loads: Level0 and then its own target.
        string[] loads = host.Output.Split('\n').Where(l => l.StartsWith("load: ")).ToArray();
        Assert.Equal(new[] { "load: 2 Level0", load }, loads);
    }
}
