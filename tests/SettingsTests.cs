/*
 * End-to-end tests of the settings window run the game through PlayerRun with a script of
 * commands, then cut the output log into slices with PlayerRun.Before and After to check what each
 * press produced. Each test first writes a starting save with Saves, so the run loads a known
 * state, and PlayerRun is disposed when its using block ends. One test checks the window content,
 * music cutoff and saved toggle, one the reset popup and deleted files, and one the tap count that
 * toggles dev mode.
 */
using System.IO;
using System.Linq;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SettingsShowStarsAndMapLowerTheMusicAndSaveTheSoundToggle()
    {
        using (var player = new PlayerRun())
        {
            // audio: false makes the loaded game start muted, so the snapshot Off logged before
            // the settings press comes from loading, and SoundToggle then turns it On.
            player.WriteSave(Saves.AdventureOpen(audio: false));
            var output = player.Run("wait 3\npress ShowSettings\nwait 1\nscreen\npress SoundToggle\npress Facebook\npress Close\nwait 1\nscreen\nquit\n");
            // After keeps the output from the press onward, so the StartsWith check below needs
            // the cutoff line to be the first thing logged after the press.
            var settings = PlayerRun.After(output, "> press ShowSettings");
            Assert.Contains("AudioMixer: snapshot Off", PlayerRun.Before(output, "> press ShowSettings"));
            Assert.StartsWith("> press ShowSettings\nAudioMixer: MusicCutoff 700", settings);
            // The window lists its rows in this order, while the mansion dumped after it is shown
            // as locked for as long as the window is open.
            Assert.Contains("window SettingsMenuWindow\n  text \"Settings\"\n  text \"4/27\"\n  map Lobby stars 0\n  map Darkroom stars 3 (pulsing)\n  map Adventure stars 1\n  button SoundToggle \"Sound off\"", settings);
            Assert.Contains("mansion room Darkroom (locked)", settings);
            Assert.Contains("AudioMixer: snapshot On", PlayerRun.After(output, "> press SoundToggle"));
            Assert.Contains("OpenURL: https://www.facebook.com/examplegamepage/", PlayerRun.After(output, "> press Facebook"));
            var closed = PlayerRun.After(output, "> press Close");
            // Closing sets the cutoff back to 22000 from the 700 set on opening, and the room is
            // no longer shown as locked.
            Assert.Contains("AudioMixer: MusicCutoff 22000", closed);
            Assert.DoesNotContain("SettingsMenuWindow", closed);
            Assert.Contains("window MansionGameplayMenuWindow", closed);
            Assert.Contains("mansion room Darkroom\n", closed);
            Assert.Contains("\"AudioToggledOn\":true", player.SavedText());
        }
    }

    [Fact]
    public void ResetAsksFirstThenDeletesTheSaveAndPhotosForANewGame()
    {
        using (var player = new PlayerRun())
        {
            // With dar0 and adv0 at zero there is no artwork progress, which the checks below see
            // as no star total and Darkroom at 0 stars.
            player.WriteSave(Saves.AdventureOpen(dar0: 0f, adv0: 0f));
            Directory.CreateDirectory(player.SaveFile("UserCollection"));
            // A one-byte photo lets the test check that the reset removes the whole UserCollection
            // directory as well as the save file.
            File.WriteAllBytes(player.SaveFile("UserCollection/dar_u.jpg"), new byte[] { 1 });
            // No quit at the end: quitting would save the new game.
            var output = player.Run("wait 3\npress ShowSettings\nwait 1\nscreen\npress ResetGame\nwait 1\nscreen\npress No\nwait 1\nscreen\npress ResetGame\nwait 1\npress Yes\nwait 6\nscreen\n");
            Assert.DoesNotContain("/27", output);
            Assert.Contains("map Darkroom stars 0 (pulsing)", output);
            Assert.Contains("window GenericChoicePopupMenuWindow\n  text \"Are you sure you want to delete all saved progress and start a new game?\"\n  button ChoiceButton(Clone) \"Yes\"\n  button ChoiceButton(Clone) \"No\"", PlayerRun.After(output, "> press ResetGame"));
            // The slice between No and the second ResetGame shows that declining only closes the
            // popup and leaves settings open.
            var no = PlayerRun.Before(PlayerRun.After(output, "> press No"), "> press ResetGame");
            Assert.DoesNotContain("GenericChoicePopupMenuWindow", no);
            Assert.Contains("window SettingsMenuWindow", no);
            Assert.Contains("mansion room Darkroom (locked)", no);
            var yes = PlayerRun.After(output, "> press Yes");
            Assert.Contains("window WelcomeMenuWindow", yes);
            Assert.DoesNotContain("SettingsMenuWindow", yes);
            // These checks run with no quit sent, so the new game has not been written back.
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
            player.WriteSave(Saves.AdventureOpen(camera: 3f));
            // Each tap is a press followed by 0.3 s.
            const string tap = "press DevModeTrigger\nwait 0.3";
            string quick = PlayerRun.Times(10, tap);
            // Five taps, an extra 0.3 s, then five more leave dev mode off; ten taps in a row turn
            // it on; after closing, two leftward drags reach the Summer room past its locked
            // entrance; ten more taps turn dev mode off again.
            var output = player.Run("wait 3\npress ShowSettings\nwait 0.5\n" + PlayerRun.Times(5, tap) + "wait 0.3\n"
                + PlayerRun.Times(5, tap) + "screen\n" + quick + "screen\npress Close\nwait 1\n"
                + PlayerRun.Times(2, "drag 900 400 -600 0 1\nwait 1") + "screen\npress ShowSettings\nwait 0.5\n" + quick + "screen\n");
            // Skip(1) drops the text before the first screen command, so screens[i] holds the i-th
            // dump and what follows it.
            var screens = output.Split("> screen").Skip(1).ToArray();
            Assert.DoesNotContain("DevModeMenuWindow", screens[0]);
            Assert.Contains("window DevModeMenuWindow", screens[1]);
            Assert.Contains("mansion room SummerOfLove", screens[2]);
            Assert.DoesNotContain("DevModeMenuWindow", screens[3]);
        }
    }
}
