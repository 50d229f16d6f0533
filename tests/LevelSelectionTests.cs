using Xunit;

public class LevelSelectionTests
{
    // Level 1 unlocked, level 0's top score 42. From the menu's go button to level selection, then
    // clicks at the default 768x1024: the level buttons 0..2 (one below the other), race, home.
    const string Prefs = "Level 1=1\nScore 0=42\n", Start = "frames 5\nclick 384 929\nframes 3\n";
    const string Level1 = "click 384 453\n", Level2 = "click 384 663\n", Race = "click 384 929\n", Home = "click 100 60\nframes 2\n";
    // Four screens across one swell and shrink of the selected level's button.
    const string Pulse = "frames 10\nscreen\nframes 10\nscreen\nframes 10\nscreen\nframes 10\nscreen\n";

    // The textures drawn with their top between the two heights, in the order drawn.
    static string[] Row(string[] screen, int top, int bottom) =>
        screen.Where(l => l.StartsWith("texture ") && Top(l) >= top && Top(l) < bottom).Select(l => l.Split(' ')[1]).ToArray();

    static int Top(string line) => int.Parse(line.Split(" (").Last().Split(", ")[1]);

    static bool Pulses(IEnumerable<string[]> screens, string level) =>
        screens.Any(s => s.Any(l => l.StartsWith("texture " + level + " (") && !l.EndsWith(", 554, 194)")));

    static int LevelTop(string[] screen, string level) => Top(screen.Single(l => l.StartsWith("texture " + level + " (")));

    [Fact]
    public void List_shows_each_level_locked_or_with_its_top_score_and_the_total()
    {
        Host host = Host.Run(Start + "screen\n", "Level 0=0\n" + Prefs + "Score 1=7\n");
        string[] screen = host.Views("screen").Single();
        Assert.Equal(new[] { "levels[0]", "levels[1]", "levels[2]" }, screen.Select(l => l.Split(' ')[1]).Where(n => n.StartsWith("levels[")));
        string[] total = Row(screen, 0, 130), level0 = Row(screen, 130, 350), level1 = Row(screen, 350, 560), level2 = Row(screen, 560, 770);
        Assert.Equal(new[] { "numbers[4]", "numbers[9]" }, total.Where(n => n.StartsWith("numbers")));
        Assert.Equal(new[] { "numbers[4]", "numbers[2]" }, level0.Where(n => n.StartsWith("numbers")));
        Assert.Equal(new[] { "numbers[0]", "numbers[7]" }, level1.Where(n => n.StartsWith("numbers")));
        Assert.Equal(new[] { "numbers[2]", "numbers[0]" }, level2.Where(n => n.StartsWith("numbers"))); // unlock points 20
        Assert.Contains("cogWheel", level0);                            // level 0 is open whatever its pref says
        Assert.Contains("cogWheel", level1);
        Assert.DoesNotContain("lockTex", level0.Concat(level1));
        Assert.Contains("lockTex", level2);
        Assert.DoesNotContain("cogWheel", level2);
        Assert.Contains("Level 0=1", host.Prefs);
        Assert.Contains("Level 2=0", host.Prefs);
    }

    // At 768x800 the three levels are longer than their view. Drag up 40 pixels, let go (inertia
    // carries the list to its end), drag further up (it stays), drag far down (back to its start).
    const string Drag = "mouse 50 600\npress\nframes 1\nmouse 50 580\nframes 1\nmouse 50 560\nframes 1\nscreen\nrelease\nframes 1\nscreen\nframes 90\nscreen\n"
        + "mouse 50 600\npress\nframes 1\nmouse 50 300\nframes 1\nrelease\nframes 90\nscreen\n"
        + "mouse 50 200\npress\nframes 1\nmouse 50 500\nframes 1\nmouse 50 800\nframes 1\nrelease\nframes 90\nscreen\n";

    [Fact]
    public void Dragging_the_mouse_scrolls_the_list_with_inertia_within_its_ends()
    {
        int[] tops = Host.Run("frames 5\nclick 384 705\nframes 3\nscreen\n" + Drag, "", "--size 768x800").Views("screen").Select(s => LevelTop(s, "levels[2]")).ToArray();
        Assert.Equal(tops[0] - 40, tops[1]);
        Assert.True(tops[3] < tops[2], "the list goes on moving after letting go");
        Assert.Equal(tops[3], tops[4]);                                 // not past its end
        Assert.Equal(tops[0], tops[5]);                                 // nor past its start
    }

    [Fact]
    public void Dragging_a_touch_scrolls_the_list_on_a_handheld()
    {
        const string drag = "touch 50 600\nframes 1\ntouch 50 580\nframes 1\ntouch 50 560\nframes 1\nscreen\nlift\nframes 1\nscreen\nframes 90\nscreen\n";
        int[] tops = Host.Run("frames 5\nclick 384 705\nframes 3\nscreen\n" + drag, "", "--size 768x800 --platform Android").Views("screen").Select(s => LevelTop(s, "levels[2]")).ToArray();
        Assert.Equal(tops[0] - 40, tops[1]);
        Assert.True(tops[3] < tops[2], "the list goes on moving after the touch ends");
    }

    [Fact]
    public void Clicking_an_unlocked_level_selects_it_and_a_locked_one_changes_nothing()
    {
        List<string[]> screens = Host.Run(Start + "frames 40\n" + Level2 + Pulse + Level1 + Pulse, Prefs).Views("screen");
        Assert.True(Pulses(screens.Take(4), "levels[0]") && !Pulses(screens.Take(4), "levels[2]"));
        Assert.True(Pulses(screens.Skip(4), "levels[1]") && !Pulses(screens.Skip(4), "levels[0]"));
    }

    [Fact]
    public void Race_loads_the_selected_level_behind_the_loading_overlay()
    {
        // Back from the level (Escape), level selection opens on the level raced last.
        Host host = Host.Run(Start + Level1 + Race + "screen\nframes 3\nkey Escape\nframes 40\n" + Pulse, Prefs);
        Assert.Contains("analytics: LogEvent Loading level 1", host.Output);
        Assert.Contains("load: 3 Level1", host.Output);
        List<string[]> screens = host.Views("screen");
        Assert.Contains(screens[0], l => l.StartsWith("texture loading_cog ("));
        Assert.True(Pulses(screens.Skip(1), "levels[1]"));
    }

    [Fact]
    public void Home_and_Escape_go_back_to_the_menu()
    {
        // Escape held for several frames steps back once too: it does not go on to quit in the menu.
        Host host = Host.Run(Start + Home + Start + "key Escape\nframes 2\n" + Start + "hold Escape\nframes 4\nlet Escape\nframes 2\n");
        Assert.Equal(new[] { "load: 0 Menu", "load: 1 LevelSelection", "load: 0 Menu", "load: 1 LevelSelection", "load: 0 Menu", "load: 1 LevelSelection", "load: 0 Menu" },
            host.Output.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith("load:")));
        Assert.DoesNotContain("quit", host.Output);
    }
}
