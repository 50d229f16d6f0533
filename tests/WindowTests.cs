// Window changes, app pause, the 3D HUD, the blob shadow and the sound effects.
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// ToLevel and HalfWindUp reach the level and the half wind-up through the menu; tests using
/// "--scene 2" skip straight to the level.
/// </summary>
public class WindowTests
{
    // From the menu: go, then race on the first level; the fly-by is over after 6 seconds.
    const string ToLevel = "frames 5\nclick 384 929\nframes 30\nclick 384 929\nseconds 6\n";
    // Press on the car's screen point and drag half way down.
    const string HalfWindUp = "mouse 384 512\npress\nframes 2\nmouse 384 700\nseconds 1\n";

    /// <summary>
    /// Unlike the prefix filter in LevelStartTests, this version returns the one matching line and
    /// throws if none or several lines match.
    /// </summary>
    static string Line(string[] view, string start) { return view.Single(l => l.StartsWith(start)); }

    // The vector printed after a label ("(", "projects (", "top (", "screen (").
    static float[] Vec(string line, string label)
    {
        // With the label "(", the line "Car1 (1.50, 0.00, -3.25)" gives [1.5, 0, -3.25]. The
        // optional third group also reads two-number points, so "screen (384, 512)" gives [384,
        // 512]. InvariantCulture parses the '.' decimal point on any machine culture.
        Match m = Regex.Match(line, Regex.Escape(label) + @"(-?[\d.]+), (-?[\d.]+)(?:, (-?[\d.]+))?\)");
        // Only the groups that matched are kept, so the result has two or three entries.
        return new[] { 1, 2, 3 }.Where(i => m.Groups[i].Success).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
    }

    [Fact]
    public void Full_screen_change_lays_out_the_menu_level_selection_and_level_again()
    {
        const string Wide = "fullscreen 1024x768\nframes 2\n", Tall = "fullscreen 768x1024\nframes 2\n";
        // The screens are: the tall menu, the wide menu, tall and wide level selection, the tall
        // pause menu, and the wide pause menu. The last is reopened with a click at the pause
        // button's wide position, (977, 101).
        Host host = Host.Run("frames 5\nscreen\n" + Wide + "screen\n" + Tall + "click 384 929\nframes 30\nscreen\n" + Wide + "screen\n"
            + Tall + "click 384 929\nseconds 6\nclick 709 127\nframes 1\nscreen\nclick 709 127\nframes 1\n" + Wide + "click 977 101\nframes 1\nscreen\n");
        string[][] s = host.Views("screen").ToArray();
        Assert.Contains("texture logo (320, 50, 128, 134)", s[0]);
        // In the wide layout sizes are scaled by 768/1024 = 0.75: the logo goes from 128 to 96
        // wide, 134 × 0.75 = 100.5 becomes 101, and the race button goes from 90 to 67.
        Assert.Contains("texture logo (464, 38, 96, 101)", s[1]);
        Assert.Contains("texture raceButton (339, 884, 90, 90)", s[2]);
        Assert.Contains("texture raceButton (478, 663, 67, 67)", s[3]);
        // In the level: the HUD, the pause menu and WindUp's help.
        Assert.Contains("texture pauseButtonDown (645, 63, 128, 128)", s[4]);
        Assert.Contains("texture background (128, 256, 512, 512)", s[4]);
        // The pullback help is 512 square in the tall layout and 384 square in the wide one, again
        // 0.75 of the tall size.
        Assert.EndsWith(", 512, 512)", Line(s[4], "texture pullbackMouse"));
        Assert.Contains("texture pauseButtonDown (926, 50, 102, 102)", s[5]);
        Assert.Contains("texture background (256, 128, 512, 512)", s[5]);
        Assert.EndsWith(", 384, 384)", Line(s[5], "texture pullbackMouse"));
    }

    [Fact]
    public void App_pause_ends_the_session_and_resume_starts_it_again()
    {
        string output = Host.Run(ToLevel + "pause\nresume\n").Output;
        string[] analytics = output.Split('\n').Where(l => l.StartsWith("analytics: ") && l.Contains("Session")).ToArray();
        // On app pause the session ends under id session-1, and on resume a new session starts
        // with that same id.
        Assert.Equal(new[] { "analytics: StartSession ANALYTICS_API_KEY_PLACEHOLDER", "analytics: EndSession session-1", "analytics: StartSession session-1" }, analytics);
    }

    [Fact]
    public void Hud_3d_places_itself_and_its_lights_follow_the_wind_up()
    {
        Host host = Host.Run(ToLevel + "scene\n" + HalfWindUp + "scene\n");
        string[] before = host.Views("scene")[0], winding = host.Views("scene")[1];
        const string Hud = "Main Camera/ScreenSpaceAligner/";
        float[] springs = Vec(Line(before, Hud + "SpringCounter "), "screen ("), time = Vec(Line(before, Hud + "TimeCounter "), "screen (");
        // The spring counter sits right of the middle (384) and the time counter left of it, both
        // within the top 100 pixels.
        Assert.True(springs[0] > 384 && springs[1] < 100 && time[0] < 384 && time[1] < 100);
        // The trailing space keeps each light's prefix from also matching longer child names.
        string[] lights = Enumerable.Range(0, 10).Select(i => Hud + "SpringCounter/SpringOmeter/Light" + i + " ").ToArray();
        Assert.All(lights, l => Assert.Contains(" off", Line(before, l)));
        int lit = lights.Count(l => !Line(winding, l).Contains(" off"));
        // A half wind-up lights between 2 and 8 of the ten lights, and the lit ones must be the
        // lowest-numbered ones, with no gaps.
        Assert.InRange(lit, 2, 8);
        Assert.All(lights.Take(lit), l => Assert.DoesNotContain(" off", Line(winding, l)));
    }

    [Fact]
    public void Blob_shadow_stays_above_the_car_pointing_down_and_turns_with_it()
    {
        // Starting in scene 2, the half wind-up is followed by a move to x 60, so the car is
        // turned when the scene is printed.
        Host host = Host.Run("seconds 6\n" + HalfWindUp + "mouse 60 700\nseconds 1\nscene\n", "", "--scene 2");
        string[] scene = host.Views("scene")[0];
        string shadow = Line(scene, "Car1/Blob Shadow Projector ");
        float[] car = Vec(Line(scene, "Car1 "), "("), at = Vec(shadow, "("), front = Vec(Line(scene, "Car1/WheelFL "), "("), back = Vec(Line(scene, "Car1/WheelBL "), "(");
        // The projector must sit 8.25 above the car at the same x and z, to within 0.02.
        Assert.Equal(new[] { car[0], car[1] + 8.25f, car[2] }, at, (a, b) => Math.Abs(a - b) < 0.02f);
        Assert.Equal(new[] { 0f, -1f, 0f }, Vec(shadow, "projects ("), (a, b) => Math.Abs(a - b) < 0.01f);
        // The car's heading is the xz vector from the back-left to the front-left wheel. For
        // example, a difference of (3, 4) gives a length of 5 and an expected top of (0.6, 0,
        // 0.8).
        float length = MathF.Sqrt(MathF.Pow(front[0] - back[0], 2) + MathF.Pow(front[2] - back[2], 2));
        float[] top = Vec(shadow, "top (");
        // Requiring an x above 0.3 makes sure the car really turned, so the heading check is not
        // passed by a car still pointing along z.
        Assert.True(Math.Abs(top[0]) > 0.3f);
        Assert.Equal(new[] { (front[0] - back[0]) / length, 0f, (front[2] - back[2]) / length }, top, (a, b) => Math.Abs(a - b) < 0.02f);
    }

    [Fact]
    public void Sound_effects_play_round_ten_sources_under_the_camera_and_not_while_off()
    {
        string clicks = string.Concat(Enumerable.Repeat("click 384 447\n", 11));
        Host host = Host.Run("frames 5\n" + clicks + "sounds\nscene\n");
        // Eleven clicks should use sources 0 to 9 and then source 0 again, because the eleventh
        // sound wraps back to the first of the ten sources.
        string[] sources = Enumerable.Range(0, 10).Append(0).Select(i => "uiselectcar on Main Camera/AudioSource " + i).ToArray();
        Assert.Equal(sources, host.Views("sounds")[0].Where(l => l.StartsWith("uiselectcar")));
        Assert.Equal(10, host.Views("scene")[0].Count(l => l.StartsWith("Main Camera/AudioSource ")));

        // With Racer_FxOn set to -1, the same clicks play no select sound.
        Host off = Host.Run("frames 5\n" + clicks + "sounds\n", "Racer_FxOn=-1\n");
        Assert.DoesNotContain(off.Views("sounds")[0], l => l.StartsWith("uiselectcar"));
    }
}
