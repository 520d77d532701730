using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameShowsWelcomeThenLobbyAndSecondRunSkipsWelcome()
    {
        using (var player = new PlayerRun())
        {
            var output = player.Run("wait 6\nscreen\npress StartGame\nwait 5\nscreen\nquit\n");
            var afterStart = output.Substring(output.IndexOf("> press StartGame"));
            Assert.Contains("window WelcomeMenuWindow", output.Substring(0, output.IndexOf("> press StartGame")));
            Assert.DoesNotContain("WelcomeMenuWindow", afterStart);
            Assert.Contains("Fabric: museum/door_close", afterStart);
            Assert.Contains("mansion room Lobby", afterStart);
            Assert.Contains("hint Drag", afterStart);
            Assert.True(File.Exists(player.SaveFile("GameState.json")));

            output = player.Run("wait 6\nscreen\nquit\n");
            Assert.DoesNotContain("WelcomeMenuWindow", output);
            Assert.Contains("mansion room Lobby", output);
        }
    }
}
