// Each time the car is let go, the previous attempt is replayed by a ghost car beside it.
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

public class GhostTests
{
    // The fly-by waited out, the car grabbed, pulled back (about 2.6 s of wind-up) and let go.
    const string Go = "mouse 384 512\npress\nframes 2\nmouse 384 620\nseconds 3\nrelease\n";
    const string Watch = "frames 30\nscene\n";

    [Fact]
    public void Second_attempt_replays_the_first_step_by_step_then_drops_the_ghost()
    {
        // The first attempt stalls with spring powers left and is wound up again; then the second.
        string watch16 = string.Concat(Enumerable.Repeat(Watch, 16));
        Host host = Host.Run("seconds 6\n" + Go + watch16 + Go + watch16 + watch16, "", "--scene 2");
        List<string[]> scenes = host.Views("scene");
        float[][] first = scenes.Take(16).Select(s => Host.Position(s, "Car1")).ToArray();
        float[][] ghost = scenes.Skip(16).Select(s => Host.Position(s, "GhostCar(Clone)")).ToArray();

        Assert.All(scenes.Take(16), s => Assert.Null(Host.Position(s, "GhostCar(Clone)")));
        int replayed = Array.IndexOf(ghost, null);
        Assert.True(replayed >= 8 && replayed < 16, "the ghost lasts as long as the first attempt raced");
        Assert.All(ghost.Skip(replayed), Assert.Null);
        for (int i = 0; i < replayed; i++)
            for (int axis = 0; axis < 3; axis++)
                Assert.Equal(first[i][axis], ghost[i][axis], 0.02f);
        Assert.True(ghost[replayed - 1][2] - ghost[0][2] > 10f);
    }
}
