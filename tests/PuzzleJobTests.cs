/*
 * Plays adv_0's artwork puzzle through the player process from a fixed save. Run writes that save,
 * taps the artwork at 622 439, waits for the puzzle and captures a first screen before the test's
 * own script, so screens[0] is always the opening board. The tests read the printed phases, menus
 * and audio cues, then the GameState the player saved.
 */
using Xunit;

public class PuzzleJobTests
{
    // The camera before adv_0 (Adventure), the Darkroom passed and Lux freed; the Adventure not passed yet.
    const string Save = "{\"IsNew\":false,\"AudioToggledOn\":true,\"TutorialCompleted\":true,"
        + "\"MansionState\":{\"LastCameraPos\":[3.0,2.0],\"WasEnlargerAccessed\":true,\"WasLuxFreed\":true},"
        + "\"RoomStates\":{\"Lobby\":{\"HasBeenAccessed\":true},\"Darkroom\":{\"HasBeenAccessed\":true,\"HasBeenPassed\":true},\"Adventure\":{\"HasBeenAccessed\":true}},"
        + "\"ArtworkStates\":{\"dar_0\":{\"Completion\":1.0,\"WasNarrated\":true}}}";

    // adv_0's seeded board: all six spots exposed, then four of its six zones developed.
    const string Exposure = "13U 23L 21L 43R 73U 12D 10R 41R";
    /// <summary>
    /// PlayerRun.Moves decodes each token as column, row, direction; 13U, for instance, swipes the
    /// tile at pixel (272, 432) up by 150.
    /// </summary>
    const string Development = "22U 23L 65L 53L 52U 55L 15D 30R 03R 53D 60U 50R 70U 72D 70L";

    static string[] Run(PlayerRun player, string script, out string output)
    {
        // The save is rewritten on every call, so each run starts from this state whatever the
        // previous run saved.
        player.WriteSave(Save);
        output = player.Run("wait 4\ntap 622 439\nwait 5\nscreen\n" + script + "quit\n");
        return PlayerRun.Screens(output);
    }

    [Fact]
    public void ArtworkPuzzlePlaysThroughPhasesToResultsAndUnlocksTheNextPassage()
    {
        using (var player = new PlayerRun())
        {
            string play = PlayerRun.Moves(Exposure) + "wait 4\nscreen\n" + PlayerRun.Moves(Development) + "wait 80\nscreen\n";
            // play captures two screens, so screens 1 and 2 come from the first pass, 3 and 4 from
            // the replay after Restart, and 5 from the artwork menu after Continue.
            var screens = Run(player, play + "press Restart\nwait 5\n" + play + "press Continue\nwait 8\nscreen\n", out string output);

            Assert.Contains("puzzle Default phase Exposure timer 0:24\n  ........\n  .E.....E\n  Ell.l...\n  .l......\n  E.l.l..E\n  ..E.....\n", screens[0]);
            Assert.Contains("puzzle Default phase Development timer 1:25\n  .d....d.\n  .D..d..D\n  D.d..d..\n  .dddbd.d\n  D......D\n  .dDd.dd.\n", screens[1]);
            Assert.Contains("  D (1,4) v2 w3, (7,4) v0 w3, (0,3) v1 w2, (0,1) v1 w2, (7,1) v0 w3, (2,0) v2 w1\n", screens[1]);
            Assert.Contains("window PuzzleResultsMenuWindow\n  text \"Results\"\n  stars 2/3\n  button Restart\n  button Continue\npuzzle Default phase Results timer -", screens[2]);
            // The results' Restart replays the same seeded boards to the same results.
            Assert.Equal(screens[1], screens[3]);
            Assert.Equal(screens[2], screens[4]);
            // Two of six spots left untreated gives 4 / 6 = 0.6666667.
            Assert.Contains("Player performance: 0.6666667 (unprocessed: 2, total: 6)", output);

            // Only the output after Continue is searched, so the unlock cues must come from
            // leaving the results.
            var unlock = output.Substring(output.LastIndexOf("> press Continue"));
            Assert.Contains("Fabric: museum/door_open", unlock);
            Assert.Contains("Fabric: museum/unlock", unlock);
            Assert.Contains("window ArtworkMenuWindow\n  text \"Open Road – Unknown\"\n  stars 2/3\n  button Replay\n  button Close \"Continue\"", screens[5]);
            Assert.Contains("light saturation 0.63", screens[5]);
            Assert.Contains("Artwork adv_0 stars 2 ", screens[5]);
            Assert.Contains("art overlay 8x6", screens[5]);

            var save = player.SavedText();
            Assert.Contains("\"adv_0\":{\"Completion\":0.6666667,\"Mask\":[2,2,0,0,0,0,0,0,2,2,0,0,0,0,0,0,0,0,0,2,2,2,2,2,0,0,0,2,2,2,2,2,", save);
            Assert.Contains("\"WidthInBoard\":8", save);
            // Continue opens SummerEntrance and passes the Adventure; the failed run in the next
            // test must leave SummerEntrance out of the save.
            Assert.Contains("\"SummerEntrance\":1", save);
            Assert.Contains("\"Adventure\":{\"HasBeenPassed\":true", save);
        }
    }

    [Fact]
    public void PauseResumeRestartTimeUpRetryAndExit()
    {
        using (var player = new PlayerRun())
        {
            // The pause comes 0.4 s after the first move, and the timer holding at 0:23 across the
            // 3 s wait shows the paused countdown is frozen.
            var screens = Run(player, PlayerRun.Moves("13U") + "wait 0.4\npress Pause\nwait 0.5\nscreen\nwait 3\nscreen\npress Resume\nwait 1.2\nscreen\n"
                + "press Pause\nwait 0.5\npress Restart\nwait 5.5\nscreen\nwait 30\nscreen\npress Retry\nwait 4.5\nscreen\npress Pause\nwait 0.5\npress Exit\nwait 6\nscreen\n", out string output);

            // This is the opening board one second in; Restart from the pause menu and Retry after
            // failing must both return to it.
            const string fresh = "phase Exposure timer 0:23\n  ........\n  .E.....E\n  Ell.l...\n";
            Assert.Contains("window PuzzlePauseMenuWindow\n  text \"Paused\"\n  button Back\n  button Resume\n  button Restart\n  button Exit\npuzzle Default phase Exposure timer 0:23\n  ........\n  .......E\n  E.l.l...", screens[1]);
            Assert.Contains("timer 0:23", screens[2]);
            Assert.DoesNotContain("PuzzlePauseMenuWindow", screens[3]);
            Assert.Contains("timer 0:22", screens[3]);
            Assert.Contains(fresh, screens[4]);
            // Thirty seconds outlasts the exposure's 0:24, so time runs out inside this wait.
            var timeUp = PlayerRun.After(output, "> wait 30");
            Assert.Contains("Fabric: puzzle/end_countdown\n", timeUp);
            Assert.Contains("window PuzzleFailMenuWindow\n  text \"The photograph is lost\"\n  button Retry", screens[5]);
            Assert.Contains(fresh, screens[6]);
            Assert.Contains("mansion room Adventure\n", screens[7]);
            Assert.Contains("Artwork adv_0 stars 0 at 622 439", screens[7]);

            var save = player.SavedText();
            // Exiting after the failure saves zero completion and no mask.
            Assert.Contains("\"adv_0\":{\"Completion\":0.0,\"Mask\":null", save);
            Assert.DoesNotContain("SummerEntrance", save);
        }
    }
}
