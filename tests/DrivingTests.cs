// Once let go, the car drives level scene 2 by its own scripts.
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

public class DrivingTests
{
    // After the fly-by, the mouse goes down on the car (the screen's middle), or a finger does.
    const string Press = "mouse 384 512\npress\nframes 2\n", Grab = "seconds 6\n" + Press;
    const string TouchGrab = "seconds 6\ntouch 384 512\nframes 2\ntouch 384 700\nseconds 3\nlift\n";

    // Pull back to a height and let go: 580 winds 1.7 s, 700 4.6 s, 950 (the most the ground allows) 7.4 s.
    static string Pull(int y) => "mouse 384 " + y + "\nseconds 3\nrelease\n";

    static Host Level(string commands, string prefs = "") => Host.Run(commands, prefs, "--scene 2");

    static Host Phone(string commands, string prefs = "") => Host.Run(commands, prefs, "--scene 2 --platform Android");

    static string Times(int n, string commands) => string.Concat(Enumerable.Repeat(commands, n));

    // An object's position in each printing of scene (null where it is absent).
    static float[][] Track(Host host, string path = "Car1") => host.Views("scene").Select(scene => Host.Position(scene, path)).ToArray();

    // Ground speed between successive printings dt seconds apart.
    static float[] Speeds(float[][] track, float dt) => track.Skip(1).Select((p, i) => MathF.Sqrt(MathF.Pow(p[0] - track[i][0], 2) + MathF.Pow(p[2] - track[i][2], 2)) / dt).ToArray();

    // A HUD number: the digits on a row (star points y 108, spring powers 30, time 28).
    static string Digits(string[] screen, int y) => string.Concat(screen.Select(l => Regex.Match(l, @"^texture numbers\[(\d)\] \(\d+, " + y + ",")).Where(m => m.Success).Select(m => m.Groups[1].Value));

    // The spring-o-meter light drawn (-1 for none).
    static int Light(string[] screen) => screen.Where(l => l.StartsWith("texture springLights[")).Select(l => int.Parse(l.Split('[', ']')[1])).DefaultIfEmpty(-1).First();

    static bool Wound(string[] scene) => scene.Any(l => l.StartsWith("WindupDummy(Clone) "));

    [Fact]
    public void Drive_drains_the_wind_up_through_the_accelerator_bands()
    {
        // 7.4 s: 0.9 (first gear up to 2700 rpm, toward 10 a second) until 5 s are left, then 0.8.
        Host far = Level(Grab + Pull(950) + Times(11, "seconds 0.5\nscene\nscreen\n"));
        float[][] track = Track(far);
        float[] speeds = Speeds(track, 0.5f);
        int[] lights = far.Views("screen").Select(Light).ToArray();
        Assert.All(track, p => Assert.Equal(0f, p[0]));
        Assert.InRange(speeds.Max(), 9.5f, 10.3f);
        Assert.All(speeds.Skip(8), v => Assert.InRange(v, 8.6f, 9.2f));
        Assert.Equal(lights.OrderByDescending(l => l), lights);
        Assert.True(lights[0] >= 5 && lights[^1] <= 3);

        // 4.6 s: 0.7 from 2.5 s left (toward 7.8 a second), then none: the car coasts to a stop.
        Host near = Level(Grab + Pull(700) + Times(16, "seconds 0.5\nscene\n"));
        float[] nearSpeeds = Speeds(Track(near), 0.5f);
        Assert.All(nearSpeeds.Skip(4).Take(4), v => Assert.InRange(v, 7.5f, 8.0f));
        Assert.True(nearSpeeds[10] < nearSpeeds[9] && nearSpeeds[11] < nearSpeeds[10]);
        Assert.Equal(0f, nearSpeeds[^1]);
    }

    [Fact]
    public void Steering_follows_the_arrow_keys_a_touch_or_the_tilt()
    {
        Host keys = Level(Grab + Pull(700) + "seconds 1\nhold LeftArrow\nhold RightArrow\nseconds 1\nscene\nlet RightArrow\nseconds 1.5\nscene\n");
        float[][] k = Track(keys);
        Assert.True(k[0][0] > 0.2f, "right wins over left");
        Assert.True(k[1][0] < k[0][0] - 0.3f);

        // Tilt (the default scheme) is level within 0.1, then steers 1.5 times as far, at most
        // fully: as a touch at 0.6 of the half width (tilt 0.4), at the edge (tilt 0.8).
        Host touch = Phone(TouchGrab + "seconds 1\nscene\ntouch 614.4 512\nseconds 1\nscene\ntouch 768 512\nseconds 0.5\nscene\n"
            + "touch 100 512\nseconds 1\nscene\nseconds 1\nscene\nlift\n", "ControlScheme=Touch\n");
        Host tilt = Phone(TouchGrab + "tilt 0.09\nseconds 1\nscene\ntilt 0.4\nseconds 1\nscene\ntilt 0.8\nseconds 0.5\nscene\n"
            + "tilt -0.5\nseconds 1\nscene\nseconds 1\nscene\n");
        float[][] t = Track(touch), a = Track(tilt);
        Assert.Equal(0f, a[0][0]);
        Assert.True(a[1][0] > 0.2f && a[2][0] > a[1][0] + 0.3f);
        Assert.Equal(t.Take(3), a.Take(3));
        Assert.True(t[4][0] < t[3][0] - 0.5f && a[4][0] < a[3][0] - 0.5f);
    }

    [Fact]
    public void Pickups_score_once_each_and_fly_off()
    {
        Host host = Level(Grab + Pull(700) + Times(28, "seconds 0.25\nscene\nscreen\nsounds\n"));
        List<string[]> scenes = host.Views("scene"), screens = host.Views("screen");
        Assert.Equal(new[] { "00", "01", "06", "16" }, screens.Select(s => Digits(s, 108)).Distinct());
        Assert.Equal(new[] { "02", "03" }, screens.Select(s => Digits(s, 30)).Distinct());
        Assert.Equal(5, host.Views("sounds").SelectMany(s => s).Count(s => s.StartsWith("pickup2 ")));
        foreach (string pickup in new[] { "Star_Bronze", "Star_Silver", "Star_Gold", "Present", "Spring" })
        {
            float[][] track = Track(host, pickup);
            Assert.Equal(new[] { 0f, 0.8f }, track[0].Take(2));
            Assert.Contains(track, p => p != null && p[1] > 3f);
            Assert.Null(track[^1]);
            // Its sparkle lights as it flies (the spring has none of its own to light).
            string sparkle = pickup + "/Sparkle Rising/Sparkle1 (";
            Assert.Equal(pickup != "Spring", scenes[0].Single(l => l.StartsWith(sparkle)).Contains(" off"));
            Assert.Contains(scenes, s => s.Any(l => l.StartsWith(sparkle) && !l.Contains(" off")));
        }
    }

    [Fact]
    public void Zones_boost_brake_let_the_car_roll_and_throw_it()
    {
        // Straight through the boost, downhill, brake and trampoline; steering held high in the air.
        Host host = Level(Grab + Pull(950) + "seconds 4.5\n" + Times(39, "frames 6\nscene\nscreen\nsounds\n") + "hold LeftArrow\n"
            + Times(20, "frames 6\nscene\n") + "let LeftArrow\nseconds 6\nscene\n");
        float[][] track = Track(host);
        float[] speeds = Speeds(track, 0.1f);
        int boost = host.Views("sounds").FindIndex(s => s.Any(l => l.StartsWith("boostzone ")));
        Assert.True(boost > 0);
        // Once, though each of the car's three colliders enters the zone.
        Assert.Single(host.Views("sounds").SelectMany(s => s), l => l.StartsWith("boostzone "));
        Assert.True(Light(host.Views("screen")[boost]) > Light(host.Views("screen")[boost - 1]));
        // Above 13 a second on the downhill (11.4 with drag), 5 slower at the brake (once, as the boost),
        // flying with no steering, then steered left on to the finish.
        Assert.Contains(speeds.Where((v, i) => track[i + 1][2] > 34 && track[i + 1][2] < 47), v => v > 13f);
        Assert.InRange(speeds.Where((v, i) => track[i + 1][2] > 46 && track[i + 1][2] < 50 && speeds[i - 1] > 10f).Min(), 6f, 10f);
        Assert.True(track.Max(p => p[1]) > 5f);
        Assert.All(track.Skip(39).Where(p => p[1] > 2.6f), p => Assert.Equal(0f, p[0]));
        Assert.True(track[^1][0] < -0.3f);
        Assert.Contains("analytics: LogEvent Finished level 0\n", host.Output);
        Assert.Contains(host.Views("scene")[0], l => l.StartsWith("PullbackZone (0.00, 1.00, -4.00) off"));
    }

    [Fact]
    public void Stall_in_the_forbidden_area_moves_the_car_to_the_nearest_spawn_point_to_go_on_from()
    {
        // From the menu, runtime bought: aimed left of the zones, then steered into the forbidden area
        // (x -4.5..4.5, z 62..72) to stall there. Its spawn points stand on the ground at z 59 and 75.
        string watch = Times(20, "seconds 0.5\nscene\n");
        Host host = Host.Run(FinishTests.ToLevel0 + Press + "mouse 768 560\nframes 16\n" + Pull(950)
            + "seconds 6.5\nhold RightArrow\nframes 50\nlet RightArrow\n" + watch + Press + Pull(900) + watch, "BlueCarUpgraderuntimeLevel=1\n");
        float[][] car = Track(host, "Car1(Clone)"), dummy = Track(host, "WindupDummy(Clone)");
        float[] stall = car[host.Views("scene").FindIndex(Wound) - 1];
        Assert.True(Math.Abs(stall[0]) < 4.5f && stall[2] > 62f && stall[2] < 72f);
        // Wound up at the nearer point on the ground, facing its way: let go, it drives on to the finish.
        Assert.Equal(0f, dummy[19][0], 0.05f);
        Assert.Equal(0f, dummy[19][1], 0.01f);
        Assert.Equal(75f, dummy[19][2], 0.1f);
        Assert.True(car[20][2] < 70f && car[^1][2] > 79f);
        Assert.All(car.Skip(20), p => Assert.Equal(0f, p[0], 0.2f));
        Assert.Contains("analytics: LogEvent Finished level 0\n", host.Output);
    }

    [Fact]
    public void Bumper_pushes_the_car_off_the_wall_and_steers_it_while_flying()
    {
        Host host = Level(Grab + Pull(950) + "seconds 2\nhold RightArrow\nseconds 1\nlet RightArrow\n" + Times(24, "seconds 0.25\nscene\n"));
        float[][] track = Track(host);
        Assert.Contains("log: COLLISION", host.Output);
        Assert.All(track.Where(p => p[1] < 2f), p => Assert.True(p[0] < 3.55f)); // beside the wall, not above it
        Assert.Contains(track.Skip(2), p => p[0] < track.Max(q => q[0]) - 0.3f);
        // YawBack logs its time on each frame that it steers a flying car.
        int flight = Array.FindIndex(track, p => p[1] > 0.1f);
        Assert.DoesNotMatch(@"log: [\d.]+\n", string.Concat(host.Output.Split("scene:\n").Take(flight + 1)));
        Assert.Matches(@"log: [\d.]+\n", host.Output);
    }

    [Fact]
    public void Stalled_car_is_wound_up_again_until_no_spring_power_is_left()
    {
        string attempt = Press + Pull(580);
        Host host = Level("seconds 6\n" + attempt + Times(40, "frames 6\nscene\nscreen\n") + attempt + "seconds 5\nscene\nscreen\n"
            + attempt + "seconds 5\nscene\nscreen\nseconds 5\nscene\nscreen\n");
        List<string[]> scenes = host.Views("scene"), screens = host.Views("screen");
        float[][] track = Track(host);
        float[] speeds = Speeds(track.Take(40).ToArray(), 0.1f);
        // 3 or less with no wind-up left for a second: wound up again where it stands.
        int start = Array.FindIndex(speeds, v => v > 3f), slow = Array.FindIndex(speeds, start, v => v <= 3f);
        int retry = scenes.FindIndex(Wound);
        Assert.True(retry > start);
        Assert.InRange(retry - 1 - slow, 9, 12);
        Assert.Equal(track[retry - 1][2], track[retry + 5][2], 0.1f);
        Assert.Equal(0.65f, track[retry + 5][1], 0.01f);
        Assert.Equal("02", Digits(screens[39], 30));
        Assert.True(Wound(scenes[40]));
        Assert.Equal("01", Digits(screens[40], 30));
        // No spring power left: the level ends as failed, the car stays and the time stops.
        Assert.False(Wound(scenes[41]) || Wound(scenes[42]));
        Assert.Equal("00", Digits(screens[41], 30));
        Assert.Equal(track[41], track[42]);
        Assert.Equal(Digits(screens[41], 28), Digits(screens[42], 28));
        Assert.Contains(screens[42], l => l.StartsWith("texture scoreboardBackgroundNotFinished"));

        // Swung a quarter turn and let go at the wall: still there with wind-up left, not stopped.
        Host wall = Level(Grab + "mouse 0 600\nframes 108\n" + Pull(800) + Times(40, "seconds 0.25\nscene\nscreen\n"));
        float[] crawl = Speeds(Track(wall), 0.25f);
        int stuck = Array.FindIndex(crawl, Array.FindIndex(crawl, v => v > 3f), v => v < 1f), wound = wall.Views("scene").FindIndex(Wound);
        Assert.True(stuck > 5 && Light(wall.Views("screen")[stuck + 8]) >= 0 && wound > stuck + 12);
    }

    [Fact]
    public void Hud_shows_points_time_spring_powers_meter_and_pause()
    {
        // A runtime and a speed upgrade: the third meter, 14 lights, 12 s of wind-up.
        string upgrades = "BlueCarUpgraderuntimeLevel=1\nBlueCarUpgradespeedLevel=1\n";
        Host host = Level(Grab + "mouse 384 700\nseconds 3\nscreen\nrelease\nseconds 1.5\nscreen\nclick 709 127\nscreen\nseconds 1\nscreen\n", upgrades);
        string[] wound = host.Views("screen")[0], racing = host.Views("screen")[1], paused = host.Views("screen")[3];
        Assert.Contains("texture springOMeters[2] (665, -45, 128, 128)", wound);
        Assert.Equal(5, Light(wound));
        Assert.Equal(("00", "03", "000000"), (Digits(wound, 108), Digits(wound, 30), Digits(wound, 28)));
        Assert.Equal(4, Light(racing));
        Assert.Equal(("00", "02", "000150"), (Digits(racing, 108), Digits(racing, 30), Digits(racing, 28)));
        Assert.Contains("texture pauseButton (645, 63, 128, 128)", racing);
        Assert.Contains("texture pauseButtonDown (645, 63, 128, 128)", paused);
        Assert.Equal(Digits(host.Views("screen")[2], 28), Digits(paused, 28));
    }
}
