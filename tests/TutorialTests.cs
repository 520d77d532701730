using Xunit;

public class TutorialTests
{
    [Fact]
    public void GuidedTutorialFollowsTheStoryStepsToResultsAndSavesCompletion()
    {
        using (var player = new PlayerRun())
        {
            StoryRun.Save(player, "");
            var output = player.Run("wait 5\ntap 292 439\nwait 5\nscreen\n"
                // The swipe only continues the slate: the board is locked.
                + "swipe 560 432 -150 0\nwait 0.6\ntap 500 400\nwait 2\nscreen\n"
                + StoryRun.Swipes("0.6", "272 528 -150 0", "560 432 -150 0", "176 240 0 -150", "176 144 150 0") + "screen\n"
                + StoryRun.Swipes("4", "752 624 0 -150") + "screen\ntap 500 400\nwait 2\nscreen\n"
                + StoryRun.Swipes("0.6", "464 240 150 0", "656 240 0 150", "176 432 150 0", "368 144 150 0", "560 336 0 -150", "752 240 0 -150") + "screen\n"
                + StoryRun.Swipes("1", "752 144 -150 0") + "screen\ntap 500 400\nwait 4\n"
                + StoryRun.Swipes("0.6", "560 240 150 0", "560 144 0 150", "560 240 -150 0") + "screen\n"
                + StoryRun.Swipes("0.6", "272 432 0 -150", "176 432 0 -150", "656 432 -150 0") + StoryRun.Swipes("1", "176 432 0 150") + "screen\n"
                + "tap 500 400\nwait 2\nscreen\n"
                + StoryRun.Swipes("0.7", "656 240 0 -150", "656 144 -150 0", "848 432 0 -150", "848 528 0 -150", "848 432 -150 0", "848 336 -150 0",
                    "560 336 0 150", "560 240 0 150", "560 432 -150 0", "464 432 -150 0", "752 336 -150 0", "560 336 0 150", "560 432 -150 0",
                    "176 432 0 150", "368 240 150 0", "272 336 0 -150", "272 240 150 0", "656 240 0 -150", "656 144 150 0")
                + "wait 3\nscreen\nwait 4\nscreen\nquit\n");
            var screens = StoryRun.Screens(output);
            Assert.Contains("\"Hello! I am Lux, a little ray of light.\"", screens[0]);
            Assert.Contains("puzzle Guided phase Exposure timer -\n  ........\n  ........\n  ....l...\n", screens[0]);
            Assert.Contains("\"Swipe a light into a spot to expose it. Expose them all.\"", screens[1]);
            Assert.Contains("  ......l.\n  El......\n  ..E.l...\n  ........\n  l.......\n  ...E..E.\n", screens[1]);
            // The guides' steps wait: three of four exposed, four of five combined, one of two demo spots triggered.
            Assert.Contains("phase Exposure timer -\n  ......l.\n  ........\n  ........\n  ........\n  ........\n  ......E.\n", screens[2]);
            Assert.Contains("\"Now the print goes into the developer bath.\"", screens[3]);
            Assert.Contains("\"Swipe two alike drops into each other to combine them. Make five.\"", screens[4] + screens[5]);
            Assert.Contains("\"Well done. Here are two exposed spots.\"", screens[6]);
            Assert.Contains("\"Push a drop with the right number onto each spot.\"", screens[7]);
            Assert.Contains("  D (0,4) v1 w3\n", screens[7]);
            Assert.Contains("\"Develop every spot to finish your print.\"", screens[9]);
            Assert.Contains("  D (0,4) v1 w2, (2,3) v0 w2, (3,0) v1 w1, (6,0) v0 w1\n", screens[9]);
            Assert.Contains("window PuzzleResultsMenuWindow\n  text \"Results\"\n  stars 3/3\npuzzle Guided phase Results timer -", screens[10]);
            Assert.Contains("Artwork dar_0 stars 3 at", screens[11]);
            Assert.DoesNotContain("PuzzleGameplayMenuWindow", output);
            var saved = StoryRun.Saved(player);
            Assert.True((bool)saved["TutorialCompleted"]);
            Assert.Equal(1f, (float)saved["ArtworkStates"]["dar_0"]["Completion"]);
        }
    }

    [Fact]
    public void ReplayedTutorialShowsThePauseButtonOnceDar0HasCompletion()
    {
        using (var player = new PlayerRun())
        {
            StoryRun.Save(player, "\"dar_0\":{\"Completion\":0.5}");
            var output = player.Run("wait 3\ntap 292 439\nwait 2\npress Replay\nwait 5\nscreen\nquit\n");
            Assert.Contains("window PuzzleGameplayMenuWindow\n  button Pause\nwindow StorySlateMenuWindow\n  text \"Hello! I am Lux", output);
        }
    }
}
