/*
 * Plays the opening plot through the player from an empty data folder: the start menu, the walk to
 * the enlarger, the Plotted puzzle where Lux is swiped onto each marker in turn, and the return to
 * the mansion. The first run's screens and saved GameState show the plot flags set. The second run
 * uses the same PlayerRun, and so the same save folder, and checks what was restored from it.
 */
using Xunit;

public class PlotTests
{
    [Fact]
    public void EnlargerPlotFreesLuxOpensTheSecondFloorAndTheLobbyArt()
    {
        using (var player = new PlayerRun())
        {
            // Each screen line is a capture point, and screens[i] is the i-th one, so adding or
            // dropping one shifts every index asserted below.
            var output = player.Run("wait 6\npress StartGame\nwait 4\ndrag 800 400 -700 0 1\nwait 3\ntap 276 236\nwait 6\nscreen\n"
                + "tap 500 400\nwait 1\ntap 500 400\nwait 1\nscreen\nswipe 512 384 -200 0\nwait 0.6\nscreen\n"
                + "swipe 320 384 0 -200\nwait 1\ntap 500 400\nwait 1\nscreen\nswipe 320 192 400 0\nwait 1\ntap 500 400\nwait 1\nscreen\n"
                + "swipe 704 192 -400 0\nwait 0.6\nswipe 320 192 0 400\nwait 1\nscreen\n"
                + "tap 500 400\nwait 4.5\nscreen\ntap 500 400\nwait 2\nscreen\ntap 500 400\nwait 3\nscreen\ntap 500 400\nwait 2\ntap 292 439\nwait 1\nquit\n");
            var screens = PlayerRun.Screens(output);
            Assert.Contains("Fabric: vox/sad\n> screen", output);
            Assert.Contains("\"I am stuck in the enlarger. Help me get out!\"", screens[0]);
            // Before any move, the 5x5 Plotted board holds only Lux, at its center.
            Assert.Contains("puzzle Plotted phase Exposure timer -\n  .....\n  .....\n  ..X..\n  .....\n  .....\n", screens[0]);
            // Each marker comes in the next corner; the orb's arrows point to it from where it is.
            Assert.Contains("\"Swipe me onto the marker.\"", screens[1]);
            Assert.Contains("  ..X..\n  .....\n  E....\n  key E=ExposingHalide X=Lux\n  arrows down left\n", screens[1]);
            Assert.Contains("  X....\n  .....\n  E....\n  key E=ExposingHalide X=Lux\n  arrows down\n", screens[2]);
            Assert.Contains("  X...E\n  key E=ExposingHalide X=Lux\n  arrows right\n", screens[3]);
            Assert.Contains("  E....\n  .....\n  .....\n  .....\n  ....X\n  key E=ExposingHalide X=Lux\n  arrows up left\n", screens[4]);
            // After the last marker, the key lists Lux alone: no ExposingHalide is left on the
            // board.
            Assert.Contains("  X....\n  .....\n  .....\n  .....\n  .....\n  key X=Lux\n", screens[5]);
            // Back in the mansion with the safe light on: lux_freed, then intro_frame from the second floor; then taps enter dar_0.
            Assert.Contains("\"Free at last!\"", screens[6]);
            Assert.Contains("tint (0.96, 0.26, 0.3) bulb bulb_safe", screens[6]);
            Assert.Contains("teller Lux at 512 384", screens[6]);
            Assert.Contains("\"This frame is empty. Tap it and we will make a print together.\"", screens[8]);
            Assert.Contains("camera (40, 30, -24)", screens[8]);
            Assert.Contains("teller Lux at 768 384", screens[8]);
            // The fade-out cue has to come directly after the final tap at 292 439 and its wait.
            Assert.Contains("> tap 292 439\n> wait 1\nFabric: music/eccentric_fade_out", output);
            Assert.DoesNotContain("Exception", output);
            var mansion = player.Saved()["MansionState"];
            Assert.True((bool)mansion["WasLuxFreed"]);
            Assert.True((bool)mansion["WasEnlargerAccessed"]);
            Assert.Equal(1, (int)mansion["AccessStates"]["DarkroomSecondFloor"]);

            // Restored: the lobby's art is unlocked.
            output = player.Run("wait 4\ndrag 500 200 0 400 1\nwait 2\ndrag 200 400 700 0 1\nwait 2\nscreen\nquit\n");
            Assert.Contains("mansion room Lobby\n", output);
            Assert.Contains("Artwork lob_0 stars 0 at ", output);
        }
    }
}
