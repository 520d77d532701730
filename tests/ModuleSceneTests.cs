using System.IO;
using Xunit;

public class ModuleSceneTests
{
    [Fact]
    public void PuzzleMansionAndSlideshowScenesRunAlone()
    {
        using (var player = new PlayerRun())
        {
            // Puzzle: the debugger begins a round on a test image; a light swiped right into a halide matches.
            var output = player.Run("wait 1.5\nscreen\nswipe 560 528 150 0\nwait 0.6\nscreen\nquit\n", "Puzzle");
            var swipe = output.IndexOf("> swipe");
            Assert.Contains("puzzle Default phase Exposure", output.Substring(0, swipe));
            Assert.Contains("  .l.El.E.\n", output.Substring(0, swipe));
            Assert.Contains("Fabric: puzzle/light_match", output.Substring(swipe));
            Assert.Contains("  .l.E....\n", output.Substring(swipe));

            // Mansion: a save in the Darkroom with the Lobby seen is ignored outside the Game scene and left as it was.
            var save = "{\"IsNew\":false,\"MansionState\":{\"LastCameraPos\":[2.0,1.0],\"AccessStates\":{\"DarkroomEntrance\":1}},"
                + "\"RoomStates\":{\"Lobby\":{\"HasBeenPassed\":false,\"HasBeenAccessed\":true},\"Darkroom\":{\"HasBeenPassed\":false,\"HasBeenAccessed\":true}}}";
            Directory.CreateDirectory(Path.GetDirectoryName(player.SaveFile("GameState.json")));
            File.WriteAllText(player.SaveFile("GameState.json"), save);
            output = player.Run("wait 2\nscreen\ndrag 600 400 -600 0 1\nwait 2\nscreen\nquit\n", "Mansion");
            var drag = output.IndexOf("> drag");
            var before = output.Substring(0, drag);
            Assert.Contains("Fabric: museum/door_close", before);
            Assert.Contains("[Room] Accessed first-time: Lobby", before);
            Assert.Contains("hint Drag", before);
            Assert.Contains("mansion room Lobby\ncamera (16, 18, -24)", before);
            Assert.Contains("[Room] Accessed first-time: Darkroom", output.Substring(drag));
            Assert.Contains("mansion room Darkroom\n", output.Substring(drag));
            Assert.Equal(save, File.ReadAllText(player.SaveFile("GameState.json")));

            // Slideshow: the first slide is shown.
            output = player.Run("wait 1\nscreen\nquit\n", "Slideshow");
            Assert.Contains("slideshow slide_0", output);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
