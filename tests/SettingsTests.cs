using System.IO;
using System.Linq;
using Xunit;

public class SettingsTests
{
    // Lobby, Darkroom and Adventure accessed; dar_0 done (3 stars), adv_0 at 0.4 (1 star); the camera in the darkroom.
    internal const string SavedGame = "{\"IsNew\":false,\"TutorialCompleted\":true,\"AudioToggledOn\":AUDIO,"
        + "\"MansionState\":{\"LastCameraPos\":[CAMERA,2.0],\"AccessStates\":{\"DarkroomEntrance\":1,\"DarkroomSecondFloor\":1,\"AdventureEntrance\":1},\"WasEnlargerAccessed\":true,\"WasLuxFreed\":true},"
        + "\"RoomStates\":{\"Lobby\":{\"HasBeenAccessed\":true,\"HasBeenPassed\":true},\"Darkroom\":{\"HasBeenAccessed\":true,\"HasBeenPassed\":true},\"Adventure\":{\"HasBeenAccessed\":true}},"
        + "\"ArtworkStates\":{\"dar_0\":{\"Completion\":DAR0,\"HasBeenAccessed\":true,\"WasNarrated\":true},\"adv_0\":{\"Completion\":ADV0,\"HasBeenAccessed\":true,\"WasNarrated\":true}}}";

    internal static void WriteSave(PlayerRun player, bool audio = true, float camera = 2f, float dar0 = 1f, float adv0 = 0.4f)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(player.SaveFile("GameState.json")));
        File.WriteAllText(player.SaveFile("GameState.json"), SavedGame.Replace("AUDIO", audio ? "true" : "false")
            .Replace("CAMERA", camera.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture))
            .Replace("DAR0", dar0.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture))
            .Replace("ADV0", adv0.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)));
    }

    static string After(string output, string command)
    {
        return output.Substring(output.IndexOf("> " + command));
    }

    static string Times(int count, string line)
    {
        return string.Concat(Enumerable.Repeat(line + "\n", count));
    }

    [Fact]
    public void SettingsShowStarsAndMapLowerTheMusicAndSaveTheSoundToggle()
    {
        using (var player = new PlayerRun())
        {
            WriteSave(player, audio: false);
            var output = player.Run("wait 3\npress ShowSettings\nwait 1\nscreen\npress SoundToggle\npress Facebook\npress Close\nwait 1\nscreen\nquit\n");
            var settings = After(output, "press ShowSettings");
            Assert.Contains("AudioMixer: snapshot Off", output.Substring(0, output.IndexOf("> press ShowSettings")));
            Assert.StartsWith("> press ShowSettings\nAudioMixer: MusicCutoff 700", settings);
            Assert.Contains("window SettingsMenuWindow\n  text \"Settings\"\n  text \"4/27\"\n  map Lobby stars 0\n  map Darkroom stars 3 (pulsing)\n  map Adventure stars 1\n  button SoundToggle \"Sound off\"", settings);
            Assert.Contains("mansion room Darkroom (locked)", settings);
            Assert.Contains("AudioMixer: snapshot On", After(output, "press SoundToggle"));
            Assert.Contains("OpenURL: https://www.facebook.com/examplegamepage/", After(output, "press Facebook"));
            var closed = After(output, "press Close");
            Assert.Contains("AudioMixer: MusicCutoff 22000", closed);
            Assert.DoesNotContain("SettingsMenuWindow", closed);
            Assert.Contains("window MansionGameplayMenuWindow", closed);
            Assert.Contains("mansion room Darkroom\n", closed);
            Assert.Contains("\"AudioToggledOn\":true", File.ReadAllText(player.SaveFile("GameState.json")));
        }
    }

    [Fact]
    public void ResetAsksFirstThenDeletesTheSaveAndPhotosForANewGame()
    {
        using (var player = new PlayerRun())
        {
            WriteSave(player, dar0: 0f, adv0: 0f);
            Directory.CreateDirectory(player.SaveFile("UserCollection"));
            File.WriteAllBytes(player.SaveFile("UserCollection/dar_u.jpg"), new byte[] { 1 });
            // No quit at the end: quitting would save the new game.
            var output = player.Run("wait 3\npress ShowSettings\nwait 1\nscreen\npress ResetGame\nwait 1\nscreen\npress No\nwait 1\nscreen\npress ResetGame\nwait 1\npress Yes\nwait 6\nscreen\n");
            Assert.DoesNotContain("/27", output);
            Assert.Contains("map Darkroom stars 0 (pulsing)", output);
            Assert.Contains("window GenericChoicePopupMenuWindow\n  text \"Are you sure you want to delete all saved progress and start a new game?\"\n  button ChoiceButton(Clone) \"Yes\"\n  button ChoiceButton(Clone) \"No\"", After(output, "press ResetGame"));
            var no = After(output, "press No");
            no = no.Substring(0, no.IndexOf("> press ResetGame"));
            Assert.DoesNotContain("GenericChoicePopupMenuWindow", no);
            Assert.Contains("window SettingsMenuWindow", no);
            Assert.Contains("mansion room Darkroom (locked)", no);
            var yes = After(output, "press Yes");
            Assert.Contains("window WelcomeMenuWindow", yes);
            Assert.DoesNotContain("SettingsMenuWindow", yes);
            Assert.False(File.Exists(player.SaveFile("GameState.json")));
            Assert.False(Directory.Exists(player.SaveFile("UserCollection")));
        }
    }

    [Fact]
    public void TenQuickTapsToggleDevModeWhichOpensLockedPassages()
    {
        using (var player = new PlayerRun())
        {
            // In the Adventure's left half, the Summer's entrance locked.
            WriteSave(player, camera: 3f);
            string quick = Times(10, "press DevModeTrigger\nwait 0.3");
            var output = player.Run("wait 3\npress ShowSettings\nwait 0.5\n" + Times(5, "press DevModeTrigger\nwait 0.3") + "wait 0.3\n"
                + Times(5, "press DevModeTrigger\nwait 0.3") + "screen\n" + quick + "screen\npress Close\nwait 1\n"
                + Times(2, "drag 900 400 -600 0 1\nwait 1") + "screen\npress ShowSettings\nwait 0.5\n" + quick + "screen\n");
            var screens = output.Split("> screen").Skip(1).ToArray();
            Assert.DoesNotContain("DevModeMenuWindow", screens[0]);
            Assert.Contains("window DevModeMenuWindow", screens[1]);
            Assert.Contains("mansion room SummerOfLove", screens[2]);
            Assert.DoesNotContain("DevModeMenuWindow", screens[3]);
        }
    }
}
