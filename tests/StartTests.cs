/*
 * Runs a new game with no save written, starts it from the welcome window and checks that the
 * lobby appears with the sound on and that the save records it; a second run loading that save
 * goes straight to the lobby.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameShowsWelcomeThenLobbyAndSecondRunSkipsWelcome()
    {
        using (var player = new PlayerRun())
        {
            var output = player.Run("wait 6\nscreen\npress StartGame\nwait 5\nscreen\nquit\n");
            var afterStart = PlayerRun.After(output, "> press StartGame");
            Assert.Contains("window WelcomeMenuWindow", PlayerRun.Before(output, "> press StartGame"));
            Assert.DoesNotContain("WelcomeMenuWindow", afterStart);
            Assert.Contains("Fabric: museum/door_close", afterStart);
            Assert.Contains("mansion room Lobby", afterStart);
            Assert.Contains("hint Drag", afterStart);
            // A new game starts with the sound on.
            Assert.Contains("AudioMixer: snapshot On", afterStart);
            Assert.Contains("\"AudioToggledOn\":true", player.SavedText());

            // The same PlayerRun keeps its save between runs, so this run loads what the first one
            // wrote.
            output = player.Run("wait 6\nscreen\nquit\n");
            Assert.DoesNotContain("WelcomeMenuWindow", output);
            Assert.Contains("mansion room Lobby", output);
        }
    }
}
