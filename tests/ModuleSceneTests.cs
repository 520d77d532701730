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
            var before = PlayerRun.Before(output, "> swipe");
            Assert.Contains("puzzle Default phase Exposure", before);
            Assert.Contains("  .l.El.E.\n", before);
            Assert.Contains("Fabric: puzzle/light_match", PlayerRun.After(output, "> swipe"));
            Assert.Contains("  .l.E....\n", PlayerRun.After(output, "> swipe"));

            // Mansion: a save in the Darkroom with the Lobby seen is ignored outside the Game scene and left as it was.
            var save = "{\"IsNew\":false,\"MansionState\":{\"LastCameraPos\":[2.0,1.0],\"AccessStates\":{\"DarkroomEntrance\":1}},"
                + "\"RoomStates\":{\"Lobby\":{\"HasBeenPassed\":false,\"HasBeenAccessed\":true},\"Darkroom\":{\"HasBeenPassed\":false,\"HasBeenAccessed\":true}}}";
            player.WriteSave(save);
            output = player.Run("wait 2\nscreen\ndrag 600 400 -600 0 1\nwait 2\nscreen\nquit\n", "Mansion");
            before = PlayerRun.Before(output, "> drag");
            Assert.Contains("Fabric: museum/door_close", before);
            Assert.Contains("[Room] Accessed first-time: Lobby", before);
            Assert.Contains("hint Drag", before);
            Assert.Contains("mansion room Lobby\ncamera (16, 18, -24)", before);
            Assert.Contains("[Room] Accessed first-time: Darkroom", PlayerRun.After(output, "> drag"));
            Assert.Contains("mansion room Darkroom\n", PlayerRun.After(output, "> drag"));
            Assert.Equal(save, player.SavedText());

            // Slideshow: the first slide is shown.
            output = player.Run("wait 1\nscreen\nquit\n", "Slideshow");
            Assert.Contains("slideshow slide_0", output);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
