using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// A save past the enlarger plot (Lux freed), written before a run; the screens a run printed.
static class LuxFreedSave
{
    public static void Write(PlayerRun player, string cameraPos, string dar0, string collected = "null", string artworks = "")
    {
        Directory.CreateDirectory(player.SaveFile(""));
        File.WriteAllText(player.SaveFile("GameState.json"), "{\"IsNew\":false,\"AudioToggledOn\":true,\"TutorialCompleted\":true,"
            + "\"MansionState\":{\"LastCameraPos\":[" + cameraPos + "],\"WasEnlargerAccessed\":true,\"WasLuxFreed\":true,\"CollectedItems\":" + collected + "},"
            + "\"RoomStates\":{\"Lobby\":{\"HasBeenAccessed\":true},\"Darkroom\":{\"HasBeenAccessed\":true,\"HasBeenPassed\":true},\"Adventure\":{\"HasBeenAccessed\":true,\"HasBeenPassed\":true}},"
            + "\"ArtworkStates\":{\"dar_0\":{\"Completion\":" + dar0 + ",\"WasNarrated\":true}" + artworks + "}}");
    }

    public static string Script(params string[] lines)
    {
        return string.Join("\n", lines) + "\nquit\n";
    }

    public static List<string> Screens(string output)
    {
        var screens = new List<string>();
        foreach (Match m in Regex.Matches(output, @"> screen\n(.*?)(?=\n> |$)", RegexOptions.Singleline))
            screens.Add(m.Groups[1].Value);
        return screens;
    }

    // Ten quick taps on the settings' hidden corner open the developer window.
    public static readonly string DevModeOn = "press ShowSettings\nwait 1\n" + string.Concat(Enumerable.Repeat("press DevModeTrigger\n", 10)) + "wait 1\npress Close\nwait 2";
}

public class CollectableTests
{
    [Fact]
    public void CameraIsInspectedCollectedSavedAndShownOnItsStandInALaterRun()
    {
        using (var player = new PlayerRun())
        {
            LuxFreedSave.Write(player, "4,2", "1");
            var output = player.Run(LuxFreedSave.Script("wait 4", "tap 630 177", "wait 3", "screen", "tap 500 400", "wait 4", "screen",
                "tap 500 400", "wait 2", "tap 500 400", "wait 3", "screen"));
            var screens = LuxFreedSave.Screens(output);
            Assert.Contains("text \"You found a camera!\"", screens[0]);
            Assert.Contains("mansion room Adventure (locked)", screens[0]);
            Assert.Contains("text \"A new find! Collected items wait for you on their stands.\"", screens[1]);
            Assert.Contains("Collectable camera placeholder (collected)", screens[1]);
            Assert.Contains("Fabric: museum/unlock", output);
            Assert.DoesNotContain("(locked)", screens[2]);
            Assert.Contains("\"CollectedItems\":{\"camera\":true}", File.ReadAllText(player.SaveFile("GameState.json")));

            output = player.Run(LuxFreedSave.Script("wait 4", "tap 512 384", "wait 3", "screen", "press Close", "wait 3", "screen"));
            screens = LuxFreedSave.Screens(output);
            Assert.Contains("window ItemDetailsMenuWindow\n  text \"Camera\"\n  text \"A small folding camera.", screens[0]);
            Assert.DoesNotContain("ItemDetailsMenuWindow", screens[1]);
            Assert.DoesNotContain("(locked)", screens[1]);
            Assert.Contains("Collectable camera placeholder (collected)", screens[1]);

            // Back in the Adventure, the camera is no longer on its table.
            var save = player.SaveFile("GameState.json");
            File.WriteAllText(save, Regex.Replace(File.ReadAllText(save), "\"LastCameraPos\":\\[[^\\]]*\\]", "\"LastCameraPos\":[4,2]"));
            screens = LuxFreedSave.Screens(player.Run(LuxFreedSave.Script("wait 4", "screen")));
            Assert.Contains("mansion room Adventure", screens[0]);
            Assert.DoesNotContain("Collectable camera", screens[0]);
        }
    }

    [Fact]
    public void EmptyStandIgnoresTapsUntilDevModeWhichAlsoOpensAnUnplayedArtworksMenu()
    {
        using (var player = new PlayerRun())
        {
            LuxFreedSave.Write(player, "2,2", "0");
            var screens = LuxFreedSave.Screens(player.Run(LuxFreedSave.Script("wait 4", "tap 768 185", "wait 3", "screen", LuxFreedSave.DevModeOn,
                "tap 768 185", "wait 3", "screen", "press Close", "wait 3", "tap 292 439", "wait 3", "screen")));
            Assert.DoesNotContain("ItemDetailsMenuWindow", screens[0]);
            Assert.Contains("mansion room Darkroom\n", screens[0]);
            Assert.Contains("window ItemDetailsMenuWindow\n  text \"Camera\"", screens[1]);
            Assert.Contains("window ArtworkMenuWindow\n  text \"? ? ?\"\n  stars 0/3\n  button Replay\n  button Close", screens[2]);
        }
    }
}
