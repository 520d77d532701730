/*
 * Plays the guided tutorial on dar_0 through scripted swipes and taps and checks the dumped board,
 * slate line and results at each step. Moves turns move codes into swipe commands, and taps on the
 * slate advance the story between phases. The second test starts with dar_0 already partly
 * complete and checks that replaying shows the pause button alongside the slate.
 */
using Xunit;

public class TutorialTests
{
    [Fact]
    public void GuidedTutorialFollowsTheStoryStepsToResultsAndSavesCompletion()
    {
        using (var player = new PlayerRun())
        {
            // An empty artwork list leaves dar_0 with no completion, so opening it runs the guided
            // tutorial rather than its menu.
            player.WriteSave(Saves.SecondFloor(""));
            // Each group of moves ends with a screen command, so each entry of screens lines up
            // with one tutorial step.
            var output = player.Run("wait 5\ntap 292 439\nwait 5\nscreen\n"
                // The swipe only continues the slate: the board is locked.
                + PlayerRun.Moves("43L") + "tap 500 400\nwait 2\nscreen\n"
                + PlayerRun.Moves("14L 43L 01D 00R") + "screen\n"
                + PlayerRun.Moves("65D", "4") + "screen\ntap 500 400\nwait 2\nscreen\n"
                + PlayerRun.Moves("31R 51U 03R 20R 42D 61D") + "screen\n"
                + PlayerRun.Moves("60L", "1") + "screen\ntap 500 400\nwait 4\n"
                + PlayerRun.Moves("41R 40U 41L") + "screen\n"
                + PlayerRun.Moves("13D 03D 53L") + PlayerRun.Moves("03U", "1") + "screen\n"
                + "tap 500 400\nwait 2\nscreen\n"
                + PlayerRun.Moves("51D 50L 73D 74D 73L 72L 42U 41U 43L 33L 62L 42U 43L 03U 21R 12D 11R 51D 50R", "0.7")
                + "wait 3\nscreen\nwait 4\nscreen\nquit\n");
            var screens = PlayerRun.Screens(output);
            Assert.Contains("\"Hello! I am Lux, a little ray of light.\"", screens[0]);
            Assert.Contains("puzzle Guided phase Exposure timer -\n  ........\n  ........\n  ....l...\n", screens[0]);
            Assert.Contains("\"Swipe a light into a spot to expose it. Expose them all.\"", screens[1]);
            Assert.Contains("  ......l.\n  El......\n  ..E.l...\n  ........\n  l.......\n  ...E..E.\n", screens[1]);
            // The guides' steps wait: three of four exposed, four of five combined, one of two demo spots triggered.
            Assert.Contains("phase Exposure timer -\n  ......l.\n  ........\n  ........\n  ........\n  ........\n  ......E.\n", screens[2]);
            Assert.Contains("\"Now the print goes into the developer bath.\"", screens[3]);
            // The combine line can land in either of two dumps, so both are searched together.
            Assert.Contains("\"Swipe two alike drops into each other to combine them. Make five.\"", screens[4] + screens[5]);
            Assert.Contains("\"Well done. Here are two exposed spots.\"", screens[6]);
            Assert.Contains("\"Push a drop with the right number onto each spot.\"", screens[7]);
            // Between screens 7 and 9 the spot at (0,4) goes from w3 to w2 and three more spots
            // are listed as drops are pushed onto them.
            Assert.Contains("  D (0,4) v1 w3\n", screens[7]);
            Assert.Contains("\"Develop every spot to finish your print.\"", screens[9]);
            Assert.Contains("  D (0,4) v1 w2, (2,3) v0 w2, (3,0) v1 w1, (6,0) v0 w1\n", screens[9]);
            Assert.Contains("window PuzzleResultsMenuWindow\n  text \"Results\"\n  stars 3/3\npuzzle Guided phase Results timer -", screens[10]);
            Assert.Contains("Artwork dar_0 stars 3 at", screens[11]);
            // No gameplay window with a pause button appears at any point of the guided run,
            // unlike the replay below.
            Assert.DoesNotContain("PuzzleGameplayMenuWindow", output);
            var saved = player.Saved();
            Assert.True((bool)saved["TutorialCompleted"]);
            Assert.Equal(1f, (float)saved["ArtworkStates"]["dar_0"]["Completion"]);
        }
    }

    [Fact]
    public void ReplayedTutorialShowsThePauseButtonOnceDar0HasCompletion()
    {
        using (var player = new PlayerRun())
        {
            // Completion 0.5 on dar_0 makes the frame open its menu, whose Replay starts the
            // tutorial again.
            player.WriteSave(Saves.SecondFloor("\"dar_0\":{\"Completion\":0.5}"));
            var output = player.Run("wait 3\ntap 292 439\nwait 2\npress Replay\nwait 5\nscreen\nquit\n");
            // The gameplay window with its pause button is dumped just before the slate, so both
            // are up together.
            Assert.Contains("window PuzzleGameplayMenuWindow\n  button Pause\nwindow StorySlateMenuWindow\n  text \"Hello! I am Lux", output);
        }
    }
}
