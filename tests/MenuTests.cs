using Xunit;

public class MenuTests
{
    [Fact]
    public void Menu_starts_and_shows_its_buttons()
    {
        string[] screen = Host.Run("frames 5\nscreen\n").Views("screen").Single();
        foreach (string art in new[] { "menu_background", "logo", "carButton1Idle", "carButton2Locked", "goButton", "helpButton", "optionsButton" })
            Assert.Contains(screen, l => l.StartsWith("texture " + art + " ("));
    }
}
