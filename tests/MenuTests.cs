/*
 * Runs the main menu through Host.Run scripts of clicks, key presses, frame or second waits and
 * view requests, then checks the printed screen, sound, scene and preference views. The click
 * constants assume the default 768x1024 window, and most carry the frame waits the following step
 * relies on. Preferences are seeded through the second argument of Host.Run and the platform
 * through the third. Rects turns texture lines into rectangles, and Pulses uses them to find the
 * chosen car's button swelling wider than 600 pixels.
 */
using Xunit;

public class MenuTests
{
    // Clicks at the default 768x1024. Menu: the cars, go, options, help. Settings window: music, fx,
    // terms, privacy, cookie, touch steering. Help window: next, previous. Both windows' close
    // button. Level selection: race (level 0 is selected).
    const string Car1 = "click 384 400\n", Car2 = "click 384 800\n", Go = "click 384 929\nframes 2\n";
    /// <summary>
    /// Opening or closing a window waits 40 frames; Privacy and Cookie add no wait of their own.
    /// </summary>
    const string Options = "click 295 929\nframes 40\n", Help = "click 474 929\nframes 40\n", Close = "click 700 50\nframes 40\n";
    const string Music = "click 384 510\nframes 2\n", Fx = "click 384 625\nframes 2\n", Terms = "click 384 730\nframes 2\n";
    const string Privacy = "click 384 825\n", Cookie = "click 384 920\n", Touch = "click 550 300\nframes 2\n";
    const string Next = "click 564 722\nframes 2\n", Prev = "click 200 722\nframes 2\n", Race = "click 384 929\nframes 3\n";
    // Four screens across one swell and shrink of the chosen car's button.
    const string Pulse = "frames 10\nscreen\nframes 10\nscreen\nframes 10\nscreen\nframes 10\nscreen\n";

    // The rects (x, y, width, height) the texture is drawn at on a screen.
    static int[][] Rects(string[] screen, string texture) =>
        screen.Where(l => l.StartsWith("texture " + texture + " ("))
            .Select(l => l.Substring(l.IndexOf('(') + 1).TrimEnd(')').Split(", ").Select(int.Parse).ToArray()).ToArray();

    /// <summary>
    /// Rects turns "texture goButton (339, 884, 90, 90)" into [339, 884, 90, 90], so r[2] is the
    /// width. Pulse samples four screens 10 frames apart.
    /// </summary>
    static bool Pulses(List<string[]> screens, string texture) => screens.Any(s => Rects(s, texture).Any(r => r[2] > 600));

    [Fact]
    public void Menu_starts_and_shows_its_buttons()
    {
        // Single requires exactly one screen view, which fails if the script produced none or
        // several.
        string[] screen = Host.Run("frames 5\nscreen\n").Views("screen").Single();
        foreach (string art in new[] { "menu_background", "logo", "carButton1Idle", "carButton2Locked", "goButton", "helpButton", "optionsButton" })
            Assert.Contains(screen, l => l.StartsWith("texture " + art + " ("));
    }

    [Fact]
    public void Unlocked_car_2_is_chosen_drawn_larger_and_spawned()
    {
        // With car 2 unlocked it is already chosen at start, so the first Pulse should show it
        // swelling. Clicking car 1 moves the pulse there, and clicking car 2 again selects it for
        // the race.
        Host host = Host.Run("frames 60\n" + Pulse + Car1 + Pulse + Car2 + "sounds\n" + Go + Race + "scene\n", "Car2Unlocked=1\n");
        List<string[]> screens = host.Views("screen");
        // With car 2 unlocked no price digits are drawn.
        Assert.DoesNotContain(screens[0], l => l.Contains("numbers["));
        Assert.True(Pulses(screens.GetRange(0, 4), "carButton2Idle") && !Pulses(screens.GetRange(0, 4), "carButton1Idle"));
        Assert.True(Pulses(screens.GetRange(4, 4), "carButton1Idle") && !Pulses(screens.GetRange(4, 4), "carButton2Idle"));
        // One select sound plays for each of the two car clicks.
        Assert.Equal(2, host.Views("sounds").Single().Count(l => l.StartsWith("uiselectcar ")));
        Assert.Contains("analytics: LogEvent Selecting red car", host.Output);
        string[] level = host.Views("scene").Single();
        Assert.Contains(level, l => l.StartsWith("Car2(Clone) "));
        Assert.DoesNotContain(level, l => l.StartsWith("Car1(Clone) "));
    }

    [Fact]
    public void Locked_car_2_shows_its_price_and_a_click_on_it_changes_nothing()
    {
        // With no unlock preference, the click on car 2 comes before the Pulse, and car 1 must
        // stay selected and spawned.
        Host host = Host.Run("frames 60\n" + Car2 + Pulse + "sounds\n" + Go + Race + "scene\n");
        List<string[]> screens = host.Views("screen");
        int[] car2 = Rects(screens[0], "carButton2Locked").Single();
        string[] digits = screens[0].Where(l => l.StartsWith("texture numbers[")).ToArray();
        // The digit textures must appear in this order, and each must have a y inside the locked
        // button's vertical span.
        Assert.Equal(new[] { "numbers[1]", "numbers[0]", "numbers[0]" }, digits.Select(l => l.Split(' ')[1]));
        Assert.All(digits, d => Assert.InRange(Rects(new[] { d }, d.Split(' ')[1])[0][1], car2[1], car2[1] + car2[3]));
        Assert.True(Pulses(screens, "carButton1Idle") && !Pulses(screens, "carButton2Locked"));
        Assert.DoesNotContain(host.Views("sounds").Single(), l => l.StartsWith("uiselectcar"));
        Assert.DoesNotContain("Selecting red car", host.Output);
        Assert.Contains(host.Views("scene").Single(), l => l.StartsWith("Car1(Clone) "));
    }

    [Fact]
    public void Settings_switch_music_sound_effects_and_steering()
    {
        // The prefs start with music off. The Music button is pressed three times, giving on, off
        // and on again. Fx and Touch are then switched, and the window is closed.
        Host host = Host.Run("frames 10\nsounds\n" + Options + Music + "sounds\nprefs\n" + Music + "prefs\nscreen\n"
            + Music + "sounds\n" + Fx + Touch + "sounds\nscreen\n" + Close + "screen\n", "Racer_MusicOn=-1\nShowSteeringHelp=0\n");
        List<string[]> sounds = host.Views("sounds"), prefs = host.Views("prefs"), screens = host.Views("screen");
        Assert.Empty(sounds[0]);                                        // music off from the start
        // Turning music on plays the click on the first camera audio source and then starts
        // menuMusic.
        Assert.Equal(new[] { "uiselectcar on Main Camera/AudioSource 0", "menuMusic on MenuMusic" }, sounds[1]);
        Assert.Contains("Racer_MusicOn=1", prefs[0]);
        Assert.Contains("Racer_MusicOn=-1", prefs[1]);
        int[] music = Rects(screens[0], "settingsMusic").Single();
        // The "off" label's y must fall inside the music button's rows.
        Assert.InRange(Rects(screens[0], "settingsOff").Single()[1], music[1], music[1] + music[3]);
        Assert.Contains("menuMusic on MenuMusic", sounds[2]);          // stopped, so started again
        Assert.Empty(sounds[3]);                                        // sound effects off
        Assert.Contains(Rects(screens[1], "settingsOn"), r => r[0] > 384 && r[1] < 300); // on the touch button
        // After closing, the go button is back at its normal rect.
        Assert.Contains("texture goButton (339, 884, 90, 90)", screens[2]);
        // Host.Prefs holds the final stored values: music ends on after its three presses, while
        // effects, touch steering and steering help have each been switched once.
        foreach (string pref in new[] { "Racer_MusicOn=1", "Racer_FxOn=-1", "ControlScheme=Touch", "ShowSteeringHelp=1" })
            Assert.Contains(pref, host.Prefs);
    }

    [Fact]
    public void Settings_show_the_terms_in_a_scroll_view_and_open_the_links()
    {
        // Pressing at y 600 and moving to 500 and then 400 drags the view up by 200 pixels in
        // total.
        const string drag = "mouse 384 600\npress\nframes 1\nmouse 384 500\nframes 1\nmouse 384 400\nframes 1\nrelease\nframes 1\nscreen\n";
        Host host = Host.Run("frames 10\n" + Options + Terms + "screen\n" + drag + Close + "screen\n" + Privacy + Cookie + Close + "screen\n");
        List<string[]> screens = host.Views("screen");
        // The terms label's top, before and after dragging it up by 200 pixels.
        int[] top = screens.Take(2).Select(s => int.Parse(s.Single(l => l.StartsWith("label \"Terms of Use")).Split(" (").Last().Split(", ")[1])).ToArray();
        // The y is the second number after the label's last " (", and it must fall by exactly the
        // 200 dragged pixels.
        Assert.Equal(top[0] - 200, top[1]);
        Assert.Contains(screens[2], l => l.StartsWith("texture settingsMusic ("));
        // Privacy and Cookie each print one "open:" line, in click order; TrimEnd drops any
        // carriage return left by splitting on '\n'.
        Assert.Equal(new[] { "open: http://www.toys.example/en-us/go/7/privacy", "open: http://www.toys.example/en-us/go/7/cookie" },
            host.Output.Split('\n').Where(l => l.StartsWith("open:")).Select(l => l.TrimEnd('\r')));
        Assert.Contains(screens[3], l => l.StartsWith("texture goButton ("));
    }

    [Fact]
    public void Help_pages_through_the_browser_pages_and_closes()
    {
        // Next and Prev move from page 1 to 2 and back; Close removes the help window and shows
        // the menu again.
        List<string[]> screens = Host.Run("frames 10\n" + Help + "screen\n" + Next + "screen\n" + Prev + "screen\n" + Close + "screen\n").Views("screen");
        Assert.Contains(screens[0], l => l.StartsWith("texture howToPlayBrowser1 ("));
        Assert.Contains(screens[1], l => l.StartsWith("texture howToPlayBrowser2 ("));
        Assert.Contains(screens[2], l => l.StartsWith("texture howToPlayBrowser1 ("));
        Assert.DoesNotContain(screens[3], l => l.StartsWith("texture howToPlayWindow ("));
        Assert.Contains(screens[3], l => l.StartsWith("texture goButton ("));
    }

    [Fact]
    public void Help_on_a_handheld_shows_page_2_for_the_chosen_steering()
    {
        // On Android, touch steering is chosen in settings before help opens, and help page 2 must
        // then show the touch variant.
        List<string[]> screens = Host.Run("frames 10\n" + Options + Touch + Close + Help + "screen\n" + Next + "screen\n", "", "--platform Android").Views("screen");
        Assert.Contains(screens[0], l => l.StartsWith("texture howToPlay_tablet_Page1 ("));
        Assert.Contains(screens[1], l => l.StartsWith("texture howtoplay_tablet_touch_page2 ("));
    }

    [Fact]
    public void Go_shows_the_loading_overlay_then_level_selection()
    {
        // The first screen is taken in the same step as the go click; two frames later level
        // selection is drawn.
        Host host = Host.Run("frames 10\nclick 384 929\nscreen\nframes 2\nscreen\n");
        List<string[]> screens = host.Views("screen");
        Assert.Contains("texture  (0, 0, 768, 1024)", screens[0]);     // the grey screen
        Assert.Contains(screens[0], l => l.StartsWith("texture loading_cog ("));
        Assert.Contains("load: 1 LevelSelection", host.Output);
        Assert.Contains(screens[1], l => l.StartsWith("texture raceButton ("));
    }

    [Fact]
    public void Escape_in_the_menu_quits()
    {
        Host host = Host.Run("frames 5\nkey Escape\nscreen\n");
        // Output lines are compared after trimming '\r', so a "quit" line matches whatever the
        // line ending.
        Assert.Contains("quit", host.Output.Split('\n').Select(l => l.TrimEnd('\r')));
        Assert.Empty(host.Views("screen"));                             // nothing is run after it
    }

    [Fact]
    public void One_menu_music_lives_through_level_selection_and_is_gone_in_a_level()
    {
        // Coming from the menu, exactly one MenuMusic object is present in level selection, and
        // none remains once the race scene loads.
        List<string[]> scenes = Host.Run("frames 5\n" + Go + "scene\n" + Race + "scene\n").Views("scene");
        Assert.Single(scenes[0], l => l.StartsWith("MenuMusic "));
        Assert.DoesNotContain(scenes[1], l => l.StartsWith("MenuMusic "));
    }
}
